/*
 * Runs the main window. One toolbar button loads an Excel file through worker 1 and another loads
 * an image folder through worker 2; their results go to worker 3 as Data and Images, and the combo
 * box lists Data's keys to set SelectedKey. Start runs worker 3 from startIndex, and each Json it
 * reports is added to the picture check box. Stop cancels the run and keeps the index worker 3
 * returns, so the next Start resumes there. A failure in any worker only shows its message in the
 * status label.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SelmeLia
{
    public class MainForm : Form
    {
        private IContainer components = null;
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripButton1;
        private ToolStripButton toolStripButton2;
        private ToolStripComboBox toolStripComboBox1;
        private ToolStripButton toolStripButton3;
        private ToolStripButton toolStripButton4;
        private ToolStripButton toolStripButton5;
        private OpenFileDialog openFileDialog1;
        private FolderBrowserDialog folderBrowserDialog1;
        internal BRADATOPictureCheckBox bradatoPictureCheckBox1;
        internal BRADATOBackgroundWorker1 bradatoBackgroundWorker1;
        internal BRADATOBackgroundWorker2 bradatoBackgroundWorker2;
        internal BRADATOBackgroundWorker3 bradatoBackgroundWorker3;

        /// <summary>
        /// 下次「開始」的起始筆數：停止後由中斷處續行，處理完畢或更換資料、影像後從 0 開始。
        /// </summary>
        private int startIndex = 0;
        /// <summary>
        /// Set by Stop and cleared by Start. On completion it decides whether startIndex keeps
        /// worker 3's result or goes back to 0.
        /// </summary>
        private bool stopped = false;

        /// <summary>
        /// The logged-in account reaches the picture control before the control is made visible.
        /// </summary>
        public MainForm(string id)
        {
            InitializeComponent();
            bradatoPictureCheckBox1.UsingID = id;
            bradatoPictureCheckBox1.Visible = true;
        }

        /// <summary>
        /// Shows the error message and returns true, so handlers skip e.Result. Reading e.Result
        /// would rethrow the worker's error.
        /// </summary>
        private bool Failed(RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                bradatoPictureCheckBox1.ToolStripStatusLabel1 = e.Error.Message;
            }
            return e.Error != null;
        }

        private void ToolStripButton1_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                bradatoBackgroundWorker1.RunWorkerAsync(openFileDialog1.FileName);
            }
        }

        private void ToolStripButton2_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                bradatoBackgroundWorker2.RunWorkerAsync(folderBrowserDialog1.SelectedPath);
            }
        }

        private void ToolStripButton3_Click(object sender, EventArgs e)
        {
            // A Start while worker 3 is still running is ignored, since RunWorkerAsync on a busy
            // BackgroundWorker throws.
            if (!bradatoBackgroundWorker3.IsBusy)
            {
                // Only a run from the first record clears earlier results; a resumed run appends
                // to them.
                if (startIndex == 0)
                {
                    bradatoPictureCheckBox1.Clear();
                }
                stopped = false;
                bradatoBackgroundWorker3.RunWorkerAsync(startIndex);
            }
        }

        private void ToolStripButton4_Click(object sender, EventArgs e)
        {
            stopped = true;
            // CancelAsync only requests a stop. The worker ends when it checks the request, and
            // completion then sees stopped set.
            bradatoBackgroundWorker3.CancelAsync();
        }

        private void ToolStripButton5_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                // The logs and the Excel file are written to the same chosen folder, in that
                // order.
                bradatoPictureCheckBox1.SaveLogs(folderBrowserDialog1.SelectedPath);
                bradatoPictureCheckBox1.SaveExcel(folderBrowserDialog1.SelectedPath);
            }
        }

        private void ToolStripComboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A new key restarts the next run from the first record.
            bradatoBackgroundWorker3.SelectedKey = toolStripComboBox1.SelectedItem as string;
            startIndex = 0;
        }

        /// <summary>
        /// 工作者 1、2 的百分比是耗時或錯誤代碼，只顯示文字。
        /// </summary>
        private void BradatoBackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            bradatoPictureCheckBox1.ToolStripStatusLabel1 = e.UserState as string;
        }

        private void BradatoBackgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (Failed(e)) return;

            // Worker 1's result maps each key to a list of rows, and each row maps names to
            // values.
            bradatoBackgroundWorker3.Data = (Dictionary<string, List<Dictionary<string, string>>>)e.Result;
            toolStripComboBox1.Items.Clear();
            toolStripComboBox1.Items.AddRange(bradatoBackgroundWorker3.Data.Keys.ToArray());
            if (toolStripComboBox1.Items.Count > 0)
            {
                // Setting the index raises SelectedIndexChanged, which hands the first key to
                // worker 3.
                toolStripComboBox1.SelectedIndex = 0;
            }
            // Also reset here because, with no keys, no selection change runs the reset in the
            // combo handler.
            startIndex = 0;
        }

        private void BradatoBackgroundWorker2_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (Failed(e)) return;

            bradatoBackgroundWorker3.Images = (Dictionary<string, string>)e.Result;
            startIndex = 0;
        }

        private void BradatoBackgroundWorker3_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Worker 3 reports either a Json result to add or plain status text. Both carry the
            // percentage shown on the progress bar.
            if (e.UserState is Json)
            {
                bradatoPictureCheckBox1.Add((Json)e.UserState);
            }
            else
            {
                bradatoPictureCheckBox1.ToolStripStatusLabel1 = e.UserState as string;
            }
            bradatoPictureCheckBox1.ToolStripProgressBar = e.ProgressPercentage;
        }

        private void BradatoBackgroundWorker3_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!Failed(e))
            {
                // After a stop, a result of 12 makes the next Start pass 12 to worker 3 and keep
                // the list; a null result keeps startIndex. After a normal finish the next run
                // starts at 0. On failure startIndex is left unchanged.
                startIndex = stopped ? Convert.ToInt32(e.Result ?? startIndex) : 0;
            }
            // Focus returns to the list whether the run failed or not.
            bradatoPictureCheckBox1.Listbox1_Focus();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            toolStrip1 = new ToolStrip();
            toolStripButton1 = new ToolStripButton();
            toolStripButton2 = new ToolStripButton();
            toolStripComboBox1 = new ToolStripComboBox();
            toolStripButton3 = new ToolStripButton();
            toolStripButton4 = new ToolStripButton();
            toolStripButton5 = new ToolStripButton();
            openFileDialog1 = new OpenFileDialog();
            folderBrowserDialog1 = new FolderBrowserDialog();
            bradatoPictureCheckBox1 = new BRADATOPictureCheckBox();
            bradatoBackgroundWorker1 = new BRADATOBackgroundWorker1();
            bradatoBackgroundWorker2 = new BRADATOBackgroundWorker2();
            bradatoBackgroundWorker3 = new BRADATOBackgroundWorker3();
            toolStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // toolStrip1
            // 
            toolStrip1.Items.AddRange(new ToolStripItem[] {
                toolStripButton1,
                toolStripButton2,
                toolStripComboBox1,
                toolStripButton3,
                toolStripButton4,
                toolStripButton5});
            toolStrip1.Location = new Point(0, 0);
            toolStrip1.Name = "toolStrip1";
            toolStrip1.TabIndex = 0;
            // 
            // toolStripButton1
            // 
            toolStripButton1.DisplayStyle = ToolStripItemDisplayStyle.Text;
            toolStripButton1.Name = "toolStripButton1";
            toolStripButton1.Text = "開啟Excel";
            toolStripButton1.Click += new EventHandler(ToolStripButton1_Click);
            // 
            // toolStripButton2
            // 
            toolStripButton2.DisplayStyle = ToolStripItemDisplayStyle.Text;
            toolStripButton2.Name = "toolStripButton2";
            toolStripButton2.Text = "開啟影像";
            toolStripButton2.Click += new EventHandler(ToolStripButton2_Click);
            // 
            // toolStripComboBox1
            // 
            toolStripComboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            toolStripComboBox1.Name = "toolStripComboBox1";
            toolStripComboBox1.Size = new Size(160, 27);
            toolStripComboBox1.SelectedIndexChanged += new EventHandler(ToolStripComboBox1_SelectedIndexChanged);
            // 
            // toolStripButton3
            // 
            toolStripButton3.DisplayStyle = ToolStripItemDisplayStyle.Text;
            toolStripButton3.Name = "toolStripButton3";
            toolStripButton3.Text = "開始";
            toolStripButton3.Click += new EventHandler(ToolStripButton3_Click);
            // 
            // toolStripButton4
            // 
            toolStripButton4.DisplayStyle = ToolStripItemDisplayStyle.Text;
            toolStripButton4.Name = "toolStripButton4";
            toolStripButton4.Text = "停止";
            toolStripButton4.Click += new EventHandler(ToolStripButton4_Click);
            // 
            // toolStripButton5
            // 
            toolStripButton5.DisplayStyle = ToolStripItemDisplayStyle.Text;
            toolStripButton5.Name = "toolStripButton5";
            toolStripButton5.Text = "儲存";
            toolStripButton5.Click += new EventHandler(ToolStripButton5_Click);
            // 
            // openFileDialog1
            // 
            openFileDialog1.Filter = "Excel|*.xls;*.xlsx";
            // 
            // bradatoPictureCheckBox1
            // 
            bradatoPictureCheckBox1.Dock = DockStyle.Fill;
            bradatoPictureCheckBox1.ErrorColor = Color.Red;
            bradatoPictureCheckBox1.WarningColor = Color.DarkOrange;
            bradatoPictureCheckBox1.Location = new Point(0, 27);
            bradatoPictureCheckBox1.Name = "bradatoPictureCheckBox1";
            bradatoPictureCheckBox1.Size = new Size(1014, 600);
            bradatoPictureCheckBox1.TabIndex = 1;
            // 
            // bradatoBackgroundWorker1
            // 
            bradatoBackgroundWorker1.ProgressChanged += new ProgressChangedEventHandler(BradatoBackgroundWorker_ProgressChanged);
            bradatoBackgroundWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BradatoBackgroundWorker1_RunWorkerCompleted);
            // 
            // bradatoBackgroundWorker2
            // 
            bradatoBackgroundWorker2.ProgressChanged += new ProgressChangedEventHandler(BradatoBackgroundWorker_ProgressChanged);
            bradatoBackgroundWorker2.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BradatoBackgroundWorker2_RunWorkerCompleted);
            // 
            // bradatoBackgroundWorker3
            // 
            bradatoBackgroundWorker3.ProgressChanged += new ProgressChangedEventHandler(BradatoBackgroundWorker3_ProgressChanged);
            bradatoBackgroundWorker3.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BradatoBackgroundWorker3_RunWorkerCompleted);
            // 
            // MainForm
            // 
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1014, 627);
            Controls.Add(bradatoPictureCheckBox1);
            Controls.Add(toolStrip1);
            Name = "MainForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "SelmeLia";
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}

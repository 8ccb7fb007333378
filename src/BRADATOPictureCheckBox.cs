/*
 * Lets a user review image-check records one by one. Add appends a Json record to Data and a row
 * to each of two list boxes, keeping all three aligned by index. Selecting a row in either list
 * mirrors it into the other and loads the record's picture, a close-up cut from its roi, its note
 * and a status button. That button accepts a flagged record by clearing tickoff and tagging its
 * note with UsingID, then jumps to the next record with tickoff, content and failed set, as the
 * second button does without accepting. SaveLogs writes one line per record and the tallies to
 * log.txt.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Text;

using NPOI.SS.UserModel;
using NPOI.HSSF.UserModel;
using NPOI.XSSF.UserModel;
using BorderStyle = System.Windows.Forms.BorderStyle;

namespace SelmeLia
{
    public class BRADATOPictureCheckBox : UserControl
    {
        /// <summary>
        /// Records in the order Add received them. Position i here is item i in both list boxes,
        /// and the selection, draw and button handlers rely on that by indexing Data with a list
        /// position.
        /// </summary>
        public List<Json> Data = new List<Json>();
        /// <summary>
        /// Both placeholder pictures load when the control is constructed, from paths relative to
        /// the working directory. Image.FromFile throws if a file is missing, so construction
        /// fails; it also keeps the file locked while the image lives.
        /// </summary>
        private Image LostImage = Image.FromFile("SELMELIA/NoPicture.bmp");
        private Image BrokeImage = Image.FromFile("SELMELIA/BadPicture.bmp");

        private IContainer components;
        private SplitContainer splitContainer1;
        private SplitContainer splitContainer2;
        private SplitContainer splitContainer3;
        private GroupBox groupBox1;
        private BRADATOPictureBox bradatoPictureBox1;
        private GroupBox groupBox2;
        private ListBox listBox1;
        private GroupBox groupBox3;
        private ListBox listBox2;
        private GroupBox groupBox4;
        private BRADATOPictureBox bradatoPictureBox2;
        private BRADATOStatusStrip bradatoStatusStrip1;
        private ToolStripProgressBar toolStripProgressBar1;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private ToolStripStatusLabel toolStripStatusLabel2;
        private ToolStripStatusLabel toolStripStatusLabel3;
        private Button button1;
        private Button button2;
        private ToolStripStatusLabel toolStripStatusLabel4;
        private TextBox textBox1;
        
        public BRADATOPictureCheckBox() : base()
        {
            InitializeComponent();
        }

        public string UsingID { get; set; }
        /// <summary>
        /// Until set, both colors are Color.Empty, whose ARGB value is 0, so list text that
        /// ListBox1_DrawItem draws with them is fully transparent.
        /// </summary>
        public Color ErrorColor { get; set; }
        public Color WarningColor { get; set; }
        /// <summary>
        /// Add increments exactly one of Success, Noplate, Nodata or Noimg per record. Clear leaves
        /// them all unchanged, and SaveLogs recounts from Data instead of reading them.
        /// </summary>
        public long Success { get; set; }
        public long Noplate { get; set; }
        public long Noimg { get; set; }
        public long Nodata { get; set; }
        public long Tickoff { get; set; }
        /// <summary>
        /// This hides the base member rather than overriding it, so the label-clearing setter runs
        /// only through this class's type; setting Visible through a Control reference skips it.
        /// </summary>
        public new bool Visible
        {
            get { return base.Visible; }
            set 
            { 
                base.Visible = value;
                toolStripStatusLabel1.Text = toolStripStatusLabel2.Text = toolStripStatusLabel3.Text = toolStripStatusLabel4.Text = string.Empty;
            }
        }
        private int StatusStripWidth
        {
            set
            {
                // The progress bar takes a tenth of the strip and the first label nine tenths, by
                // integer division: a 1014-pixel strip gives 101 and 912. Labels 2 to 4 keep their
                // own widths.
                toolStripProgressBar1.Size = new Size(value / 10, toolStripProgressBar1.Size.Height);
                toolStripStatusLabel1.Size = new Size(value * 9 / 10, toolStripStatusLabel1.Size.Height);
            }
        }
        public string ToolStripStatusLabel1
        {
            get { return toolStripStatusLabel1.Text; }
            set { toolStripStatusLabel1.Text = value; }
        }
        public string ToolStripStatusLabel2
        {
            get { return toolStripStatusLabel2.Text; }
            set { toolStripStatusLabel2.Text = value; }
        }
        public string ToolStripStatusLabel3
        {
            get { return toolStripStatusLabel3.Text; }
            set { toolStripStatusLabel3.Text = value; }
        }
        public string ToolStripStatusLabel4
        {
            get { return toolStripStatusLabel4.Text; }
            set { toolStripStatusLabel4.Text = value; }
        }
        public int ToolStripProgressBar
        {
            get { return toolStripProgressBar1.Value; }
            // ProgressBar.Value throws ArgumentOutOfRangeException outside Minimum to Maximum,
            // which default to 0 and 100.
            set { toolStripProgressBar1.Value = value; }
        }
        public int SelectedIndex
        {
            get { return listBox1.SelectedIndex; }
            // Setting this raises ListBox1_SelectedIndexChanged, which loads the record and
            // mirrors the index into listBox2; -1 clears the selection.
            set { listBox1.SelectedIndex = value; }
        }
        public System.Drawing.Image Image1
        {
            get { return bradatoPictureBox1.Image; }
            set { bradatoPictureBox1.Image = value; }
        }
        public System.Drawing.Image Image2
        {
            get { return bradatoPictureBox2.Image; }
            set { bradatoPictureBox2.Image = value; }
        }

        /// <summary>
        /// Adding or removing items through Item1 or Item2 bypasses Data and breaks the index
        /// alignment that the handlers depend on.
        /// </summary>
        public ListBox.ObjectCollection Item1
        {
            get { return listBox1.Items; }
        }
        public ListBox.ObjectCollection Item2
        {
            get { return listBox2.Items; }
        }

        public void Add(Json json)
        {
            // Data grows before the list rows, so the handlers fired by the selection at the end
            // already find the record.
            Data.Add(json);

            // A record without tickoff counts as Success. With tickoff and content it counts as
            // Nodata when lost2 is set and as Noplate otherwise. With tickoff but no content it
            // counts as Noimg. Example: tickoff true, content true, lost2 false goes to Noplate.
            if (!json.tickoff)
            {
                Success++;
            }
            else if (json.content)
            {
                if (json.lost2)
                {
                    Nodata++;
                }
                else
                {
                    Noplate++;
                }
            }
            else
            {
                Noimg++;
            }

            // A lost2 record gets no number prefix. A ticked-off record shows message2 only when
            // content and failed are both set, otherwise the fixed 資料異常 text; any other record
            // shows message1. Example: index 7, no tickoff, message1 "OK" gives "7. OK".
            listBox1.Items.Add((json.lost2 ? "" : (json.index + ". ")) + (json.tickoff ? ((json.content && json.failed) ? json.message2 : "資料異常") : json.message1));
            // listBox2 uses the file name and a full-width comma as prefix when lost2 is set. For
            // ticked-off records with content it shows message1 when failed and message2
            // otherwise; ticked-off records without content show the file name.
            listBox2.Items.Add((json.lost2 ? (json.filename + "，") : (json.index + ". ")) + (json.tickoff ? (json.content ? (json.failed ? json.message1 : json.message2) : json.filename) : json.message1));
            // Selecting the new last row raises ListBox2_SelectedIndexChanged, which copies the
            // index to listBox1 and so displays the new record.
            listBox2.SelectedIndex = listBox2.Items.Count - 1;
        }
        public void Clear()
        {
            listBox1.Items.Clear();
            listBox2.Items.Clear();
            // Only the lists and Data are emptied; the counters, pictures, button text and note
            // box keep their last values.
            Data.Clear();
        }

        private void BradatoStatusStrip1_Resize(object sender, EventArgs e)
        {
            StatusStripWidth = bradatoStatusStrip1.Size.Width;
        }

        private void ListBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Loading the note into textBox1 raises TextBox1_TextChanged, which writes the same
            // text back to message1.
            if (listBox1.SelectedIndex > -1)
            {
                // 原先歷史處理中有書寫過的訊息
                textBox1.Text = Data[listBox1.SelectedIndex].message1;

                // 影像解碼後更新畫面
                if ( (Data[listBox1.SelectedIndex].success || Data[listBox1.SelectedIndex].failed || Data[listBox1.SelectedIndex].lost2) && Data[listBox1.SelectedIndex].content && File.Exists(Data[listBox1.SelectedIndex].filename) )
                {
                    // filename可讀
                    MemoryStream ms = new MemoryStream();
                    // The file is opened with FileShare.ReadWrite, so the open does not demand
                    // exclusive access, and it is released once its bytes are copied into memory.
                    using (FileStream file = new FileStream(Data[listBox1.SelectedIndex].filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        file.CopyTo(ms);
                        file.Close();
                        ms.Flush();
                    }
                    // GDI+ needs the source stream to stay open for the bitmap's lifetime, so the
                    // memory stream is not disposed here.
                    Bitmap bmp = new Bitmap(ms);
                    if (Data[listBox1.SelectedIndex].roi != null)
                    {
                        // Example: roi 50, 40, 100, 30 on a 120 by 60 image intersects to 50, 40,
                        // 70, 20.
                        Rectangle roi = new Rectangle(Data[listBox1.SelectedIndex].roi.x, Data[listBox1.SelectedIndex].roi.y, Data[listBox1.SelectedIndex].roi.w, Data[listBox1.SelectedIndex].roi.h);
                        // A ROI reaching past the image is cut to the image; one wholly outside it leaves the close-up empty.
                        roi.Intersect(new Rectangle(Point.Empty, bmp.Size));
                        // Cleared first so that an empty roi leaves no close-up from a previous
                        // record.
                        bradatoPictureBox2.Image = null;
                        
                        // 大內大意外讀取處理
                        bool readOk = false;
                        // An empty roi skips the loop entirely. A Clone that throws is tried
                        // again, and readOk ends the loop on the first success.
                        while (!readOk && !roi.IsEmpty)
                        {
                            try
                            {
                                bradatoPictureBox2.Image = bmp.Clone(roi, bmp.PixelFormat);
                                bradatoPictureBox2.Refresh();
                                readOk = true;
                            }
                            catch
                            {
                                readOk = false;
                                continue;
                            }
                        }
                    }
                    else
                    {
                        bradatoPictureBox2.Image = null;
                        bradatoPictureBox2.Refresh();
                    }
                    bradatoPictureBox1.Image = bmp;
                    bradatoPictureBox1.Refresh();
                }
                else if (Data[listBox1.SelectedIndex].lost1)
                {
                    // This branch runs only when the picture test above fails. A record with a
                    // missing file, content set and lost1 clear matches neither branch, so the
                    // previous record's pictures stay on screen.
                    bradatoPictureBox1.Image = LostImage;
                    bradatoPictureBox2.Image = null;
                }
                else if (!Data[listBox1.SelectedIndex].content)
                {
                    bradatoPictureBox1.Image = BrokeImage;
                    bradatoPictureBox2.Image = null;
                }

                // 訊息與Button初始化
                button1.Text = Data[listBox1.SelectedIndex].success ? ("第 " + Data[listBox1.SelectedIndex].index + " 筆資料檢查正確。") : button1.Text;
                // Each pair of lines overrides the ones before it, so the last matching flag wins,
                // in the order success, failed, no content, lost1, lost2, then the accept case. A
                // record with tickoff, content and failed set ends with the text 正確, which
                // Button1_Click tests for, and keeps the color set above it; success restores
                // green at the end. When no flag matches, text and color stay from the previously
                // shown record.
                button1.ForeColor = Data[listBox1.SelectedIndex].success ? Color.Green : button1.ForeColor;
                button1.Text = Data[listBox1.SelectedIndex].failed ? ("第 " + Data[listBox1.SelectedIndex].index + " 筆資料檢查異常！") : button1.Text;
                button1.ForeColor = Data[listBox1.SelectedIndex].failed ? WarningColor : button1.ForeColor;
                button1.Text = !Data[listBox1.SelectedIndex].content ? ("第 " + Data[listBox1.SelectedIndex].index + " 筆影像損毀！") : button1.Text;
                button1.ForeColor = !Data[listBox1.SelectedIndex].content ? ErrorColor : button1.ForeColor;
                button1.Text = Data[listBox1.SelectedIndex].lost1 ? ("第 " + Data[listBox1.SelectedIndex].index + " 筆影像遺失！") : button1.Text;
                button1.ForeColor = Data[listBox1.SelectedIndex].lost1 ? ErrorColor : button1.ForeColor;
                button1.Text = Data[listBox1.SelectedIndex].lost2 ? "缺少比對資料！" : button1.Text;
                button1.ForeColor = Data[listBox1.SelectedIndex].lost2 ? ErrorColor : button1.ForeColor;
                button1.Text = (Data[listBox1.SelectedIndex].tickoff && Data[listBox1.SelectedIndex].content && Data[listBox1.SelectedIndex].failed) ? "正確" : button1.Text;
                button1.ForeColor = Data[listBox1.SelectedIndex].success ? Color.Green : button1.ForeColor;
            }
            // Keeps listBox2 on the same row, including -1 when the selection is cleared.
            listBox2.SelectedIndex = listBox1.SelectedIndex;
        }
        private void ListBox1_DrawItem(object sender, DrawItemEventArgs e)
        {
            // listBox1 is owner-drawn. Ticked-off rows use WarningColor and a strike-through font,
            // and lost1 or lost2 overrides the color with ErrorColor. Calls with index -1 have no
            // item and draw nothing.
            if (e.Index > -1)
            {
                string itemText = listBox1.Items[e.Index] as string;
                var font = listBox1.Font;
                var brush = new SolidBrush(listBox1.ForeColor);
                brush = Data[e.Index].tickoff ? new SolidBrush(WarningColor) : brush;
                brush = (Data[e.Index].lost1 || Data[e.Index].lost2) ? new SolidBrush(ErrorColor) : brush;
                font = Data[e.Index].tickoff ? new Font(font.FontFamily, font.Size, FontStyle.Strikeout) : font;
                e.DrawBackground();
                e.Graphics.DrawString(itemText, font, brush, e.Bounds);
            }
        }
        private void ListBox2_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the index is copied; listBox1's handler does the loading.
            listBox1.SelectedIndex = listBox2.SelectedIndex;
        }

        private void Button1_Click(object sender, EventArgs e)
        {
            // Accepting clears tickoff, appends UsingID in brackets to message1 and rewrites both
            // rows as index, a dot with no space, and message1, e.g. 7.OK[ID]. The counters are
            // not touched.
            if (button1.Text == "正確" && listBox1.SelectedIndex > -1)
            {
                Data[listBox1.SelectedIndex].tickoff = false;
                Data[listBox1.SelectedIndex].message1 = Data[listBox1.SelectedIndex].message1 + "[" + UsingID + "]";
                listBox1.Items[listBox1.SelectedIndex] = Data[listBox1.SelectedIndex].index + "." + Data[listBox1.SelectedIndex].message1;
                listBox2.Items[listBox1.SelectedIndex] = Data[listBox1.SelectedIndex].index + "." + Data[listBox1.SelectedIndex].message1;
            }
            if (listBox1.SelectedIndex < listBox1.Items.Count - 1)
            {
                // The search starts at the row after the selection and stops at the next record
                // with tickoff, content and failed set. With nothing selected, -1 makes it start
                // at row 0; if nothing matches, the selection stays where it is.
                for (int i = listBox1.SelectedIndex + 1; i < listBox1.Items.Count; i++)
                {
                    if (Data[i].tickoff && Data[i].content && Data[i].failed)
                    {
                        listBox1.SelectedIndex = i;
                        break;
                    }
                }
            }
        }
        private void Button2_Click(object sender, EventArgs e)
        {
            // Uses the same forward search as Button1_Click, without accepting anything first.
            if (listBox1.SelectedIndex < listBox1.Items.Count - 1)
            {
                for (int i = listBox1.SelectedIndex + 1; i < listBox1.Items.Count; i++)
                {
                    if (Data[i].tickoff && Data[i].content && Data[i].failed)
                    {
                        listBox1.SelectedIndex = i;
                        break;
                    }
                }
            }
        }
        public void Listbox1_Focus()
        {
            // Selects the first matching record from the top, or leaves the selection unchanged
            // when there is none.
            for (int i = 0; i < listBox1.Items.Count; i++)
            {
                if (Data[i].tickoff && Data[i].content && Data[i].failed)
                {
                    listBox1.SelectedIndex = i;
                    break;
                }
            }
        }
        public void SaveLogs(string save_path)
        {
            // FileMode.Create replaces any earlier log.txt under save_path.
            string fileName = save_path + "/log.txt";
            FileStream file = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite);
            StreamWriter writeLog = new StreamWriter(file, Encoding.Default);

            int ok = 0, noImg = 0, lostData=0, err=0;
            // Tallies are recounted from Data, so a record accepted through Button1_Click, whose
            // tickoff is now false, is written and counted as correct.
            for (int i = 0; i < Data.Count; i++)
            {
                string output = "";
                // The branches match Add: ok goes with Success, err with Noplate, lostData with
                // Nodata and noImg with Noimg. Lines for lost2 records start with the file name
                // instead of the number.
                if (!Data[i].tickoff)
                {
                    output += Data[i].index + ". " + Data[i].message1;
                    ok++;
                }
                else if (Data[i].content)
                {
                    if (Data[i].lost2)
                    {
                        lostData++;
                        output += Data[i].filename + ". " + Data[i].message2;
                    }
                    else
                    {
                        err++;
                        output += Data[i].index + ". " + Data[i].message2;
                    }
                }
                else
                {
                    output += Data[i].index + ". " + Data[i].filename;
                    noImg++;
                }
                writeLog.WriteLine(output);
            }
            // Every record takes exactly one branch, so the four tallies add up to Data.Count.
            writeLog.WriteLine("完全正確:" + ok + " 車牌定位無結果:" + err + " 找不到圖片:" + noImg + " 缺少比對資料:" + lostData);
            writeLog.Close();
            file.Close();
        }
        public void SaveExcel(string save_path)
        {
            // 生成 workbook(Excel 檔案)

            HSSFWorkbook workbook = new HSSFWorkbook();
            // HSSF classes write the binary .xls format.
            workbook.CreateSheet("Sheet1");
            // 生成 1 個 worksheet(工作表)
            HSSFSheet sheet1 = (HSSFSheet)workbook.GetSheet("Sheet1");

            // 添加12行和20列
            for (int i = 1; i < 13; i++)
            {
                // Rows 1 to 12 are created, row 0 stays absent, and each row gets cells 0 to 19,
                // each holding the number 1.
                IRow row = sheet1.CreateRow(i);
                for (int j = 0; j < 20; j++)
                {
                    row.CreateCell(j).SetCellValue(1);
                }
            }

            // FileMode.Create replaces any existing eee.xls. The workbook is fully written before
            // the stream and the workbook are closed.
            FileStream excel = new FileStream(save_path + "/eee.xls", FileMode.Create);
            workbook.Write(excel);
            excel.Close();
            workbook.Close();
        }

        /// <summary>
        /// This keeps the current record's note in sync with every keystroke. With no record
        /// selected, for example after Clear, there is no note to keep.
        /// </summary>
        private void TextBox1_TextChanged(object sender, EventArgs e)
        {
            if (SelectedIndex > -1)
            {
                // This also runs when the selection handler loads a note, writing the unchanged
                // text back.
                Data[SelectedIndex].message1 = textBox1.Text;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a vertical split. Its left side stacks the full picture over the listBox2
        /// history; its right side stacks listBox1, the note box and both buttons over the
        /// close-up, with the status strip below everything. Layout is suspended while properties
        /// are set and resumed once at the end, and every event handler is wired here.
        /// </summary>
        private void InitializeComponent()
        {
            splitContainer1 = new SplitContainer();
            splitContainer2 = new SplitContainer();
            groupBox1 = new GroupBox();
            bradatoPictureBox1 = new BRADATOPictureBox();
            groupBox3 = new GroupBox();
            listBox2 = new ListBox();
            splitContainer3 = new SplitContainer();
            groupBox2 = new GroupBox();
            listBox1 = new ListBox();
            button1 = new Button();
            button2 = new Button();
            groupBox4 = new GroupBox();
            bradatoPictureBox2 = new BRADATOPictureBox();
            bradatoStatusStrip1 = new BRADATOStatusStrip();
            toolStripProgressBar1 = new ToolStripProgressBar();
            toolStripStatusLabel1 = new ToolStripStatusLabel();
            toolStripStatusLabel2 = new ToolStripStatusLabel();
            toolStripStatusLabel3 = new ToolStripStatusLabel();
            toolStripStatusLabel4 = new ToolStripStatusLabel();
            textBox1 = new TextBox();
            ((ISupportInitialize)splitContainer1).BeginInit();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            ((ISupportInitialize)splitContainer2).BeginInit();
            splitContainer2.Panel1.SuspendLayout();
            splitContainer2.Panel2.SuspendLayout();
            splitContainer2.SuspendLayout();
            groupBox1.SuspendLayout();
            ((ISupportInitialize)bradatoPictureBox1).BeginInit();
            groupBox3.SuspendLayout();
            ((ISupportInitialize)splitContainer3).BeginInit();
            splitContainer3.Panel1.SuspendLayout();
            splitContainer3.Panel2.SuspendLayout();
            splitContainer3.SuspendLayout();
            groupBox2.SuspendLayout();
            groupBox4.SuspendLayout();
            ((ISupportInitialize)bradatoPictureBox2).BeginInit();
            bradatoStatusStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // splitContainer1
            // 
            splitContainer1.BackColor = Color.Transparent;
            splitContainer1.Dock = DockStyle.Fill;
            splitContainer1.Location = new Point(0, 0);
            splitContainer1.Margin = new Padding(0);
            splitContainer1.Name = "splitContainer1";
            splitContainer1.Panel1.Controls.Add(splitContainer2);
            splitContainer1.Panel2.Controls.Add(splitContainer3);
            splitContainer1.Size = new Size(1014, 574);
            splitContainer1.SplitterDistance = 756;
            splitContainer1.TabIndex = 0;
            // 
            // splitContainer2
            // 
            splitContainer2.BackColor = Color.Transparent;
            splitContainer2.Dock = DockStyle.Fill;
            splitContainer2.Location = new Point(0, 0);
            splitContainer2.Margin = new Padding(0);
            splitContainer2.Name = "splitContainer2";
            splitContainer2.Orientation = Orientation.Horizontal;
            splitContainer2.Panel1.Controls.Add(groupBox1);
            splitContainer2.Panel1.Padding = new Padding(4, 0, 0, 0);
            splitContainer2.Panel2.Controls.Add(groupBox3);
            splitContainer2.Size = new Size(756, 574);
            splitContainer2.SplitterDistance = 427;
            splitContainer2.TabIndex = 1;
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(bradatoPictureBox1);
            groupBox1.Dock = DockStyle.Fill;
            groupBox1.Font = new Font("標楷體", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            groupBox1.Location = new Point(4, 0);
            groupBox1.Margin = new Padding(0);
            groupBox1.Name = "groupBox1";
            groupBox1.Padding = new Padding(8, 0, 8, 8);
            groupBox1.Size = new Size(752, 427);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "瀏覽影像";
            // 
            // bradatoPictureBox1
            // 
            bradatoPictureBox1.BackColor = Color.Transparent;
            bradatoPictureBox1.BackgroundImageLayout = ImageLayout.Stretch;
            bradatoPictureBox1.Dock = DockStyle.Fill;
            bradatoPictureBox1.Location = new Point(8, 20);
            bradatoPictureBox1.Margin = new Padding(0);
            bradatoPictureBox1.Name = "bradatoPictureBox1";
            bradatoPictureBox1.Size = new Size(736, 399);
            bradatoPictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            bradatoPictureBox1.TabIndex = 0;
            bradatoPictureBox1.TabStop = false;
            // 
            // groupBox3
            // 
            groupBox3.Controls.Add(listBox2);
            groupBox3.Dock = DockStyle.Fill;
            groupBox3.Font = new Font("標楷體", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            groupBox3.Location = new Point(0, 0);
            groupBox3.Margin = new Padding(0);
            groupBox3.Name = "groupBox3";
            groupBox3.Padding = new Padding(8, 0, 8, 8);
            groupBox3.Size = new Size(756, 143);
            groupBox3.TabIndex = 2;
            groupBox3.TabStop = false;
            groupBox3.Text = "處理紀錄";
            // 
            // listBox2
            // 
            listBox2.BackColor = SystemColors.ControlLightLight;
            listBox2.BorderStyle = BorderStyle.None;
            listBox2.Dock = DockStyle.Fill;
            listBox2.Font = new Font("標楷體", 24F, FontStyle.Regular, GraphicsUnit.Point, 136);
            listBox2.ForeColor = SystemColors.ControlText;
            listBox2.FormattingEnabled = true;
            listBox2.IntegralHeight = false;
            listBox2.ItemHeight = 32;
            listBox2.Location = new Point(8, 20);
            listBox2.Margin = new Padding(0);
            listBox2.Name = "listBox2";
            listBox2.Size = new Size(740, 115);
            listBox2.TabIndex = 0;
            listBox2.SelectedIndexChanged += new EventHandler(ListBox2_SelectedIndexChanged);
            // 
            // splitContainer3
            // 
            splitContainer3.BackColor = Color.Transparent;
            splitContainer3.Dock = DockStyle.Fill;
            splitContainer3.Location = new Point(0, 0);
            splitContainer3.Margin = new Padding(0);
            splitContainer3.Name = "splitContainer3";
            splitContainer3.Orientation = Orientation.Horizontal;
            splitContainer3.Panel1.Controls.Add(groupBox2);
            splitContainer3.Panel2.Controls.Add(groupBox4);
            splitContainer3.Size = new Size(254, 574);
            splitContainer3.SplitterDistance = 427;
            splitContainer3.TabIndex = 2;
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(listBox1);
            groupBox2.Controls.Add(textBox1);
            groupBox2.Controls.Add(button1);
            groupBox2.Controls.Add(button2);
            groupBox2.Dock = DockStyle.Fill;
            groupBox2.Font = new Font("標楷體", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            groupBox2.Location = new Point(0, 0);
            groupBox2.Margin = new Padding(0);
            groupBox2.Name = "groupBox2";
            groupBox2.Padding = new Padding(8, 0, 8, 8);
            groupBox2.Size = new Size(254, 427);
            groupBox2.TabIndex = 1;
            groupBox2.TabStop = false;
            groupBox2.Text = "影像清單";
            // 
            // listBox1
            // 
            listBox1.BackColor = SystemColors.ControlLightLight;
            listBox1.BorderStyle = BorderStyle.None;
            listBox1.Dock = DockStyle.Fill;
            listBox1.DrawMode = DrawMode.OwnerDrawFixed;
            listBox1.Font = new Font("標楷體", 36F, FontStyle.Regular, GraphicsUnit.Point, 136);
            listBox1.ForeColor = SystemColors.ControlText;
            listBox1.FormattingEnabled = true;
            listBox1.IntegralHeight = false;
            listBox1.ItemHeight = 48;
            listBox1.Location = new Point(8, 20);
            listBox1.Margin = new Padding(0);
            listBox1.Name = "listBox1";
            listBox1.Size = new Size(238, 286);
            listBox1.TabIndex = 0;
            listBox1.DrawItem += new DrawItemEventHandler(ListBox1_DrawItem);
            listBox1.SelectedIndexChanged += new EventHandler(ListBox1_SelectedIndexChanged);
            // 
            // button1
            // 
            button1.AutoSize = true;
            button1.Dock = DockStyle.Bottom;
            button1.Font = new Font("標楷體", 18F, FontStyle.Regular, GraphicsUnit.Point, 136);
            button1.Location = new Point(8, 339);
            button1.Margin = new Padding(0);
            button1.Name = "button1";
            button1.Size = new Size(238, 40);
            button1.TabIndex = 1;
            button1.Text = "車牌";
            button1.UseVisualStyleBackColor = true;
            button1.Click += new EventHandler(Button1_Click);
            // 
            // button2
            // 
            button2.AutoSize = true;
            button2.Dock = DockStyle.Bottom;
            button2.Font = new Font("標楷體", 18F, FontStyle.Regular, GraphicsUnit.Point, 136);
            button2.Location = new Point(8, 379);
            button2.Margin = new Padding(0);
            button2.Name = "button2";
            button2.Size = new Size(238, 40);
            button2.TabIndex = 2;
            button2.Text = "下一筆";
            button2.UseVisualStyleBackColor = true;
            button2.Click += new EventHandler(Button2_Click);
            // 
            // groupBox4
            // 
            groupBox4.Controls.Add(bradatoPictureBox2);
            groupBox4.Dock = DockStyle.Fill;
            groupBox4.Font = new Font("標楷體", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            groupBox4.Location = new Point(0, 0);
            groupBox4.Margin = new Padding(0);
            groupBox4.Name = "groupBox4";
            groupBox4.Padding = new Padding(8, 0, 8, 8);
            groupBox4.Size = new Size(254, 143);
            groupBox4.TabIndex = 1;
            groupBox4.TabStop = false;
            groupBox4.Text = "影像特照";
            // 
            // bradatoPictureBox2
            // 
            bradatoPictureBox2.BackColor = Color.Transparent;
            bradatoPictureBox2.BackgroundImageLayout = ImageLayout.Stretch;
            bradatoPictureBox2.Dock = DockStyle.Fill;
            bradatoPictureBox2.Location = new Point(8, 20);
            bradatoPictureBox2.Margin = new Padding(0);
            bradatoPictureBox2.Name = "bradatoPictureBox2";
            bradatoPictureBox2.Size = new Size(238, 115);
            bradatoPictureBox2.SizeMode = PictureBoxSizeMode.StretchImage;
            bradatoPictureBox2.TabIndex = 0;
            bradatoPictureBox2.TabStop = false;
            // 
            // bradatoStatusStrip1
            // 
            bradatoStatusStrip1.AllowMerge = false;
            bradatoStatusStrip1.BackColor = Color.Transparent;
            bradatoStatusStrip1.Font = new Font("Consolas", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            bradatoStatusStrip1.GripMargin = new Padding(0);
            bradatoStatusStrip1.ImageScalingSize = new Size(20, 20);
            bradatoStatusStrip1.Items.AddRange(new ToolStripItem[] {
                toolStripProgressBar1,
                toolStripStatusLabel1,
                toolStripStatusLabel2,
                toolStripStatusLabel3,
                toolStripStatusLabel4});
            bradatoStatusStrip1.Location = new Point(0, 574);
            bradatoStatusStrip1.Name = "bradatoStatusStrip1";
            bradatoStatusStrip1.Size = new Size(1014, 26);
            bradatoStatusStrip1.TabIndex = 2;
            bradatoStatusStrip1.Text = "bradatoStatusStrip1";
            bradatoStatusStrip1.Resize += new EventHandler(BradatoStatusStrip1_Resize);
            // 
            // toolStripProgressBar1
            // 
            toolStripProgressBar1.Margin = new Padding(0, 3, 0, 3);
            toolStripProgressBar1.Name = "toolStripProgressBar1";
            toolStripProgressBar1.Size = new Size(100, 20);
            // 
            // toolStripStatusLabel1
            // 
            toolStripStatusLabel1.Font = new Font("標楷體", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            toolStripStatusLabel1.Margin = new Padding(0, 3, 0, 3);
            toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            toolStripStatusLabel1.Size = new Size(176, 20);
            toolStripStatusLabel1.Text = "toolStripStatusLabel1";
            toolStripStatusLabel1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // toolStripStatusLabel2
            // 
            toolStripStatusLabel2.Font = new Font("標楷體", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            toolStripStatusLabel2.Margin = new Padding(0, 3, 0, 3);
            toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            toolStripStatusLabel2.Size = new Size(176, 20);
            toolStripStatusLabel2.Text = "toolStripStatusLabel2";
            toolStripStatusLabel2.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // toolStripStatusLabel3
            // 
            toolStripStatusLabel3.Font = new Font("標楷體", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            toolStripStatusLabel3.Margin = new Padding(0, 3, 0, 3);
            toolStripStatusLabel3.Name = "toolStripStatusLabel3";
            toolStripStatusLabel3.Size = new Size(176, 20);
            toolStripStatusLabel3.Text = "toolStripStatusLabel3";
            toolStripStatusLabel3.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // toolStripStatusLabel4
            // 
            toolStripStatusLabel4.Font = new Font("標楷體", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            toolStripStatusLabel4.Margin = new Padding(0, 3, 0, 3);
            toolStripStatusLabel4.Name = "toolStripStatusLabel4";
            toolStripStatusLabel4.Size = new Size(176, 20);
            toolStripStatusLabel4.Text = "toolStripStatusLabel4";
            toolStripStatusLabel4.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // textBox1
            // 
            textBox1.BackColor = SystemColors.ControlLightLight;
            textBox1.BorderStyle = BorderStyle.None;
            textBox1.Dock = DockStyle.Bottom;
            textBox1.Font = new Font("標楷體", 20.25F, FontStyle.Regular, GraphicsUnit.Point, 136);
            textBox1.Location = new Point(8, 306);
            textBox1.Name = "textBox1";
            textBox1.Size = new Size(238, 33);
            textBox1.TabIndex = 3;
            textBox1.TextChanged += new EventHandler(TextBox1_TextChanged);
            // 
            // BRADATOPictureCheckBox
            // 
            AutoScaleDimensions = new SizeF(9F, 19F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.ControlLightLight;
            Controls.Add(splitContainer1);
            Controls.Add(bradatoStatusStrip1);
            DoubleBuffered = true;
            Font = new Font("Consolas", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Margin = new Padding(0);
            Name = "BRADATOPictureCheckBox";
            Size = new Size(1014, 600);
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitContainer1).EndInit();
            splitContainer1.ResumeLayout(false);
            splitContainer2.Panel1.ResumeLayout(false);
            splitContainer2.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitContainer2).EndInit();
            splitContainer2.ResumeLayout(false);
            groupBox1.ResumeLayout(false);
            ((ISupportInitialize)bradatoPictureBox1).EndInit();
            groupBox3.ResumeLayout(false);
            splitContainer3.Panel1.ResumeLayout(false);
            splitContainer3.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitContainer3).EndInit();
            splitContainer3.ResumeLayout(false);
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            groupBox4.ResumeLayout(false);
            ((ISupportInitialize)bradatoPictureBox2).EndInit();
            bradatoStatusStrip1.ResumeLayout(false);
            bradatoStatusStrip1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}

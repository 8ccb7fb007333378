/*
 * Shows a fixed-size login dialog with account and password boxes. The button, which Enter also
 * presses, passes both to Authentication.Authentication_1 and closes the dialog with OK only when
 * that returns true. After that the caller reads the account from ID.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelmeLia
{
    public class LoginForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private Label label2;
        private TextBox textBox1;
        private TextBox textBox2;
        private Button button1;

        public LoginForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Read after ShowDialog returns. A modal form is hidden rather than disposed on close, so
        /// its text is still there.
        /// </summary>
        public string ID
        {
            get { return textBox1.Text; }
        }

        private void Button1_Click(object sender, EventArgs e)
        {
            // 帳號密碼錯誤時 Authentication 自行顯示訊息，對話框保持開啟
            if (Authentication.Authentication_1(textBox1.Text, textBox2.Text))
            {
                // Setting DialogResult on a modal form closes it.
                DialogResult = DialogResult.OK;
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

        private void InitializeComponent()
        {
            label1 = new Label();
            label2 = new Label();
            textBox1 = new TextBox();
            textBox2 = new TextBox();
            button1 = new Button();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(24, 27);
            label1.Name = "label1";
            label1.Text = "帳號";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(24, 67);
            label2.Name = "label2";
            label2.Text = "密碼";
            // 
            // textBox1
            // 
            textBox1.Location = new Point(88, 24);
            textBox1.Name = "textBox1";
            textBox1.Size = new Size(180, 27);
            textBox1.TabIndex = 0;
            // 
            // textBox2
            // 
            textBox2.Location = new Point(88, 64);
            textBox2.Name = "textBox2";
            textBox2.PasswordChar = '*';
            textBox2.Size = new Size(180, 27);
            textBox2.TabIndex = 1;
            // 
            // button1
            // 
            button1.Location = new Point(88, 104);
            button1.Name = "button1";
            button1.Size = new Size(180, 36);
            button1.TabIndex = 2;
            button1.Text = "登入";
            button1.UseVisualStyleBackColor = true;
            button1.Click += new EventHandler(Button1_Click);
            // 
            // LoginForm
            // 
            AcceptButton = button1;
            AutoScaleDimensions = new SizeF(9F, 19F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(300, 160);
            Controls.Add(label1);
            Controls.Add(label2);
            Controls.Add(textBox1);
            Controls.Add(textBox2);
            Controls.Add(button1);
            Font = new Font("標楷體", 12F, FontStyle.Regular, GraphicsUnit.Point, 136);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "LoginForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "登入";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}

/*
 * Configures a PictureBox that fills its parent with no margin and a transparent background, and
 * stretches its image to the control's size.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SelmeLia
{
    public class BRADATOPictureBox : PictureBox
    {
        private System.ComponentModel.IContainer components = null;

        public BRADATOPictureBox() : base()
        {
            InitializeComponent();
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
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // BRADATOPictureBox
            // 
            this.BackColor = Color.Transparent;
            this.BackgroundImageLayout = ImageLayout.Stretch;
            this.Dock = DockStyle.Fill;
            this.Margin = new Padding(0);
            this.SizeMode = PictureBoxSizeMode.StretchImage;
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

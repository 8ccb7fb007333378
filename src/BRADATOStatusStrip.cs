using System.Drawing;
using System.Windows.Forms;

namespace SelmeLia
{
    public class BRADATOStatusStrip : StatusStrip
    {
        private System.ComponentModel.IContainer components = null;

        public BRADATOStatusStrip() : base()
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
            this.SuspendLayout();
            // 
            // BRADATOStatusStrip
            // 
            this.BackColor = Color.Transparent;
            this.Dock = DockStyle.Bottom;
            this.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.SizingGrip = false;
            this.ResumeLayout(false);
        }
    }
}

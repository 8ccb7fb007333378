/*
 * Provides a status strip that docks at the bottom with no sizing grip. When its back colour is
 * transparent it fills its background with the parent's back colour; otherwise it uses the normal
 * painting.
 */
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

        /// <summary>
        /// 透明背景改以父控制項的底色繪製（Mono 將透明的 StatusStrip 畫成黑色）。
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // With no parent there is no colour to copy, so a transparent strip falls back to the
            // base painting.
            if (BackColor == Color.Transparent && Parent != null)
            {
                e.Graphics.Clear(Parent.BackColor);
            }
            else
            {
                base.OnPaintBackground(e);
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
            this.SuspendLayout();
            // 
            // BRADATOStatusStrip
            // 
            this.Dock = DockStyle.Bottom;
            this.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.SizingGrip = false;
            this.ResumeLayout(false);
        }
    }
}

/*
 * A movable, resizable rectangle drawn over a parent PictureBox, with a coloured outline and four
 * square handles at its corners. MouseDown records where the left button was pressed, and
 * MouseMove uses that point to decide whether to resize from a handle or drag the whole box.
 * Movement stays inside the parent's width and between black_top_height from the parent's top and
 * black_top_height from its bottom. Clicking brings the box in front of its siblings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SelmeLia
{
    public class BndBox : Panel
    {
        /// <summary>
        /// Side length in pixels of each corner handle. It also sets the outline inset and the
        /// minimum size of three handles, 18 pixels.
        /// </summary>
        int dotSize = 6;
        List<Color> colors = new List<Color>()
        {
            Color.Red,
            Color.Orange,
            Color.Yellow,
            Color.Green,
            Color.Blue,
            Color.Brown,
            Color.Purple,
        };
      
        private int Color_ind;
        /// <summary>
        /// Keeps the colour index passed to the constructor, even when the drawn colour was
        /// replaced by a random one.
        /// </summary>
        public int Num;
        public int black_left_width;
        public int black_top_height;

        public BndBox(Point location, Size size, int color)
        {
            InitializeComponent();
            this.DoubleBuffered = true;
          
            this.Location = location;
            this.Size = size;
            Num = color;

            // An index within the seven fixed colours picks that colour. Any larger index appends
            // one random light colour, with each channel from 100 to 254, at position 7 of this
            // instance's list and uses it.
            if (colors.Count <= color)
            {
                Random rd = new Random();
                colors.Add(Color.FromArgb(255, rd.Next(100,255), rd.Next(100, 255), rd.Next(100, 255)));
                Color_ind = 7;
            }
            else
                Color_ind = color;
        }

        private void BndBox_Paint(object sender, PaintEventArgs e)
        {
            Panel p = (Panel)sender; 
            // The outline is inset by half a handle so the 2-pixel pen stays inside the panel.
            using (Pen pen = new Pen(colors[Color_ind], 2))
                e.Graphics.DrawRectangle(pen,
                    dotSize / 2,
                    dotSize / 2,
                    p.Width - dotSize,
                    p.Height - dotSize);

            Rectangle rect1 = new Rectangle(0, 0, dotSize, dotSize);
            Rectangle rect2 = new Rectangle(0, p.Height - dotSize, dotSize, dotSize);
            Rectangle rect3 = new Rectangle(p.Width - dotSize, 0, dotSize, dotSize);
            Rectangle rect4 = new Rectangle(p.Width - dotSize, p.Height - dotSize, dotSize, dotSize);

            e.Graphics.FillRectangle(Brushes.GreenYellow, rect1);
            e.Graphics.FillRectangle(Brushes.GreenYellow, rect2);
            e.Graphics.FillRectangle(Brushes.GreenYellow, rect3);
            e.Graphics.FillRectangle(Brushes.GreenYellow, rect4);
        }

        /// <summary>
        /// The press point in the box's own coordinates; MouseMove reads it to tell which handle
        /// was grabbed and how far the mouse has moved.
        /// </summary>
        Point MouseDownLocation;

        private void BndBox_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                MouseDownLocation = e.Location;
            }
        }

        private void BndBox_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                PictureBox parent = this.Parent as PictureBox;
                // Top-left handle, e.g. a press at (4,3). The top and left edges follow the mouse
                // while Height and Width shrink by the same amount, keeping the bottom-right
                // corner fixed. The press point is not updated because the box moves along with
                // the cursor.
                if (MouseDownLocation.X <= dotSize && MouseDownLocation.Y <= dotSize)
                {
                    if (this.Top + e.Y - MouseDownLocation.Y - black_top_height > 0)
                    {
                        this.Height -= e.Y - MouseDownLocation.Y;
                        this.Top += e.Y - MouseDownLocation.Y;
                    }
                    else
                        this.Top = black_top_height;
                    if (this.Left + e.X - MouseDownLocation.X > 0)
                    {
                        this.Left += e.X - MouseDownLocation.X;
                        this.Width -= e.X - MouseDownLocation.X;
                    }
                    else
                        this.Left = 0;
                    // Below three handles a dimension grows by one handle, so a drag can never
                    // collapse the box.
                    if (this.Width < dotSize * 3)
                        this.Width += dotSize;
                    if (this.Height < dotSize * 3)
                        this.Height += dotSize;
                }
                else if (MouseDownLocation.X <= dotSize && MouseDownLocation.Y >= this.Height - dotSize)
                {
                    // Bottom-left handle: the left edge follows the mouse as in the top-left case,
                    // and the bottom edge is stretched.
                    if (this.Left + e.X - MouseDownLocation.X > 0)
                    {
                        this.Left += e.X - MouseDownLocation.X;
                        this.Width -= e.X - MouseDownLocation.X;
                    }
                    else
                        this.Left = 0;

                    // The bottom edge is clamped at black_top_height above the parent's bottom.
                    if (this.Top + this.Height + e.Y - MouseDownLocation.Y > parent.Height - black_top_height)
                        this.Height = parent.Height - black_top_height - this.Top;
                    else
                    {
                        this.Height += e.Y - MouseDownLocation.Y;
                        // The bottom edge moves relative to the box's origin, so the press point
                        // follows it and the next delta counts from here.
                        MouseDownLocation.Y = e.Y;
                    }
                    if (this.Width < dotSize * 3)
                        this.Width += dotSize;
                    if (this.Height < dotSize * 3)
                        this.Height += dotSize;
                }
                else if (MouseDownLocation.X >= this.Width - dotSize && MouseDownLocation.Y <= dotSize)
                {
                    // Top-right handle, e.g. a press at (46,2) on a 50x40 box; the right edge is
                    // clamped to the parent's width.
                    if (this.Left + this.Width + e.X - MouseDownLocation.X > parent.Width)
                        this.Width = parent.Width - this.Left;
                    else
                    {
                        this.Width += e.X - MouseDownLocation.X;
                        MouseDownLocation.X = e.X;
                    }
                    if (this.Top + e.Y - MouseDownLocation.Y > black_top_height)
                    {
                        this.Top += e.Y - MouseDownLocation.Y;
                        this.Height -= e.Y - MouseDownLocation.Y;
                    }
                    else
                        this.Top = black_top_height;
                    if (this.Width < dotSize * 3)
                        this.Width += dotSize;
                    if (this.Height < dotSize * 3)
                        this.Height += dotSize;
                }
                else if (MouseDownLocation.X >= this.Width - dotSize && MouseDownLocation.Y >= this.Height - dotSize &&
                    this.Width >= dotSize * 3 && this.Height >= dotSize*3)
                {
                    // Bottom-right handle, taken only when the box is at least 18 by 18; on a
                    // 50x40 box, a press at (47,37) qualifies.
                    if (this.Left + this.Width + e.X - MouseDownLocation.X > parent.Width)
                        this.Width = parent.Width - this.Left;
                    else
                    {
                        this.Width += e.X - MouseDownLocation.X;
                        MouseDownLocation.X = e.X;
                    }

                    if (this.Top + this.Height + e.Y - MouseDownLocation.Y > parent.Height - black_top_height)
                        this.Height = parent.Height - black_top_height - this.Top;
                    else
                    {
                        this.Height += e.Y - MouseDownLocation.Y;
                        MouseDownLocation.Y = e.Y;
                    }
                    if (this.Width < dotSize * 3)
                        this.Width += dotSize;
                    if (this.Height < dotSize * 3)
                        this.Height += dotSize;
                }
                else
                {
                    // Whole-box drag. A step past the left or top limit pins that edge, while a
                    // step that would cross the right or bottom limit leaves that coordinate
                    // unchanged.
                    if (e.X + this.Left - MouseDownLocation.X < 0)
                        this.Left = 0;
                    else if (e.X + this.Left + this.Width - MouseDownLocation.X <= parent.Width)
                        this.Left = e.X + this.Left - MouseDownLocation.X;
                    if (e.Y + this.Top - MouseDownLocation.Y < black_top_height)
                        this.Top = black_top_height;
                    else if (e.Y + this.Top + this.Height - MouseDownLocation.Y <= parent.Height - black_top_height)
                        this.Top = e.Y + this.Top - MouseDownLocation.Y;
                }

                // The net position is unchanged, but each assignment sets the location again.
                this.Left += 1; this.Left -= 1;
                this.Top += 1; this.Top -= 1;
            }
        }

        
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // BndBox
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.BndBox_Paint);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.BndBox_MouseClick);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.BndBox_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.BndBox_MouseMove);
            this.ResumeLayout(false);

        }

        private void BndBox_MouseClick(object sender, MouseEventArgs e)
        {
            // Puts the clicked box above overlapping siblings so its handles can be grabbed.
            this.BringToFront();
        }
    }
}

/*
 * A vertical scrollbar control that paints a rounded thumb and lets the user drag it. A mouse
 * press inside the thumb starts a drag and records where it was grabbed. Each mouse move during
 * the drag clamps the thumb's top edge, maps it linearly into Minimum..Maximum as Value, raises
 * ValueChanged and repaints. Releasing the mouse ends the drag.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace agentui
{
    public class CustomScrollBar : Control
    {
        private int thumbHeight = 40;
        private int thumbY = 0;
        private bool dragging = false;
        private int dragOffsetY = 0;

        public int Minimum { get; set; } = 0;
        public int Maximum { get; set; } = 100;
        public int Value { get; private set; } = 0;

        public event EventHandler ValueChanged;

        public CustomScrollBar()
        {
            this.Width = 20;
            this.Height = 60;
            this.DoubleBuffered = true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            // Thumb – Calculate the thumb's position based on thumbY and thumbHeight
            using (SolidBrush thumbBrush = new SolidBrush(Color.FromArgb(58, 64, 74)))
            {
                // Draw the thumb at the calculated position
                int radius = this.Width / 2;
                GraphicsPath path = new GraphicsPath();
                // The top cap is a half circle swept from 180 to 360 degrees inside a Width-sized
                // square whose top sits at thumbY.
                path.AddArc(0, thumbY, this.Width - 1, this.Width, 180, 180);
                path.AddLine(new Point(this.Width - 1, radius + thumbY), new Point(this.Width - 1, thumbHeight - radius + thumbY));
                // The bottom cap's square ends at the thumb's bottom edge, and its half circle is
                // swept from 0 to 180 degrees.
                path.AddArc(0, thumbHeight - this.Width + thumbY, this.Width - 1, this.Width, 0, 180);
                path.AddLine(new Point(0, thumbHeight - radius + thumbY), new Point(0, radius + thumbY));
                path.CloseFigure();
                g.FillPath(thumbBrush, path);
                path.Dispose();
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Rectangle thumbRect = new Rectangle(0, thumbY, this.Width, thumbHeight);
            if (thumbRect.Contains(e.Location))
            {
                dragging = true;
                // Keeping the grab offset holds the same point of the thumb under the cursor, so
                // the thumb does not jump to the cursor.
                dragOffsetY = e.Y - thumbY;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (dragging)
            {
                int newY = e.Y - dragOffsetY;
                if (newY < 0)
                    newY = 0;
                if (newY > this.Height - thumbHeight)
                    newY = this.Height - thumbHeight;
                thumbY = newY;
                int scrollableRange = this.Height - thumbHeight;
                // With Height 60 and thumbHeight 40 the range is 20, so thumbY 10 gives 0.5 and
                // Value 0 + (int)(0.5 * 100) = 50. A zero range yields Minimum instead of dividing
                // by zero.
                float pct = scrollableRange != 0 ? (float)thumbY / scrollableRange : 0f;
                Value = Minimum + (int)(pct * (Maximum - Minimum));
                ValueChanged?.Invoke(this, EventArgs.Empty);
                // Invalidate triggers a repaint so the thumb is drawn at the new thumbY.
                Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            dragging = false;
        }
    }
}

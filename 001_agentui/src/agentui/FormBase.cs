/*
 * Shared base for the borderless notice forms, which derived forms start by calling
 * InitializeBaseForm. That call sets exactly one brand flag from the executable path, shows the
 * matching logo, and applies the light, rounded IsSelsarex style when that flag is set. It also
 * wires the three mouse handlers to the form and to every non-Button direct child, so a drag on
 * any of them moves the window. Those handlers share mouseDown and lastLocation: MouseDown records
 * the grab point, MouseMove moves the form by the cursor delta clamped to the working area, and
 * MouseUp ends the drag. OnPaint and GetBorderPath draw the rounded border only for the IsSelsarex
 * style.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace agentui
{
    /// <summary>
    /// Brand detection, corner placement and click-drag moving for the notices. A derived form must
    /// already contain controls named selsarexLogo, velrarenLogo and midalinLogo when
    /// InitializeBaseForm runs.
    /// </summary>
    public class FormBase : Form
    {
        /// <summary>
        /// Public so derived forms can tell a user drag from other moves; it is true from a
        /// single-click MouseDown until the next MouseUp.
        /// </summary>
        public bool mouseDown = false;
        public bool IsSelsarex = false;
        public bool IsVelraren = false;
        public bool IsMidalin = false;

        /// <summary>
        /// Grab point in the coordinates of the control that raised MouseDown, not the form, so the
        /// delta in MouseMove is right only while moves come from that same control.
        /// </summary>
        private Point lastLocation = Point.Empty;

        /// <summary>
        /// IsSelsarex keeps the text as given; every other brand gets it upper-cased with the
        /// current culture, e.g. "Restart now" becomes "RESTART NOW".
        /// </summary>
        public String FormatString(String key)
        {
            return IsSelsarex ? key : key.ToUpper();
        }

        /// <summary>
        /// Before InitializeBaseForm no flag is set, so the VelrarenBusiness name is returned then
        /// as well.
        /// </summary>
        public string GetProductName()
        {
            if (IsSelsarex) return Properties.strings.SelsarexBusiness;
            if (IsMidalin) return Properties.strings.MIDALINBusiness;
            return Properties.strings.VelrarenBusiness;
        }

        public void InitializeBaseForm()
        {
            string ExePath = Application.ExecutablePath;

            // The checks run in this order, so exactly one flag is set. A path naming neither
            // brand falls to Midalin.
            if (ExePath.ToLower().Contains("velraren"))
            {
                IsVelraren = true;
            }
            else if (ExePath.ToLower().Contains("selsarex"))
            {
                IsSelsarex = true;
            }
            else
            {
                IsMidalin = true;
            }

            // The string indexer searches only direct children, unlike the Find calls below, which
            // also search nested containers.
            this.Controls["selsarexLogo"].Visible = this.IsSelsarex;
            this.Controls["velrarenLogo"].Visible = this.IsVelraren;
            this.Controls["midalinLogo"].Visible = this.IsMidalin;

            if (IsSelsarex)
            {
                this.BackColor = Color.FromArgb(250, 249, 247);

                // Only direct children are restyled; Labels and Buttons get a transparent
                // background so the new light form colour shows through.
                foreach (Control control in this.Controls)
                {
                    if (control is Label || control is Button)
                    {
                        control.BackColor = Color.Transparent;
                        control.ForeColor = Color.Black;
                    }
                }

                // A missing control is skipped, but a found one is cast to PictureBox, so the
                // control with this name must be a PictureBox.
                Control[] src = this.Controls.Find("warningImg", true);

                if(src.Length != 0)
                {
                    ((PictureBox)src[0]).Image = Properties.Resources.selsarexWarningImg_image;
                }

                Control[] hideBtn = this.Controls.Find("hideBtn", true);

                if (hideBtn.Length != 0)
                {
                    ((PictureBox)hideBtn[0]).Image = Properties.Resources.selsarexHideBtn_Image;
                }

                // Clips the window to the rounded outline; it is computed once from the size at
                // this moment.
                this.Region = new Region(GetBorderPath(new Rectangle(0, 0, this.Width, this.Height), 20));
            }

            // Buttons are skipped so a press on them clicks rather than starts a drag.
            foreach (Control c in this.Controls)
            {
                if (c is Button) continue;
                c.MouseDown += new MouseEventHandler(handler_MouseDown);
                c.MouseUp += new MouseEventHandler(handler_MouseUp);
                c.MouseMove += new MouseEventHandler(handler_MouseMove);
            }

            this.MouseDown += new MouseEventHandler(handler_MouseDown);
            this.MouseMove += new MouseEventHandler(handler_MouseMove);
            this.MouseUp += new MouseEventHandler(handler_MouseUp);
        }

        public void handler_MouseDown(object sender, MouseEventArgs e)
        {
            // The second press of a double-click has Clicks == 2 and does not start a drag.
            if (e.Clicks != 1) return;
            mouseDown = true;
            lastLocation = e.Location;
        }

        public void handler_MouseUp(object sender, MouseEventArgs e)
        {
            mouseDown = false;
        }

        public void handler_MouseMove(object sender, MouseEventArgs e)
        {
            if (!mouseDown) return;

            var workingArea = SystemInformation.WorkingArea;
            // Example: form at (100,200), grabbed at (30,10), cursor now at (45,12) in the same
            // control gives (115,202).
            var newLoc = new System.Drawing.Point(this.Location.X - lastLocation.X + e.X, this.Location.Y - lastLocation.Y + e.Y);
            newLoc.X = Math.Max(0, newLoc.X);
            newLoc.Y = Math.Max(0, newLoc.Y);
            // The Max lower bounds are applied first, so when the form is larger than the working
            // area these Min bounds win.
            newLoc.X = Math.Min(workingArea.Left + workingArea.Width - this.Width, newLoc.X);
            newLoc.Y = Math.Min(workingArea.Top + workingArea.Height - this.Height, newLoc.Y);

            this.Location = newLoc;
            // Processes pending paint messages immediately, so the form redraws during the drag.
            this.Update();
        }

        public void SetTrayPosition()
        {
            // Manual makes the Location below take effect instead of the designer's CenterScreen.
            this.StartPosition = FormStartPosition.Manual;

            // Form right down position
            var workingArea = SystemInformation.WorkingArea;
            // Example: working area 0,0,1920x1040 and a 445x255 form give (1463,773), 12 px from
            // the bottom-right corner.
            this.Location = new Point(workingArea.Left + workingArea.Width - this.Width - 12, workingArea.Top + workingArea.Height - this.Height - 12);
            this.TopMost = true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (!this.IsSelsarex)
            {
                return;
            }
            // Width-1 and Height-1 keep the path's right and bottom edges on pixels inside the
            // form.
            var clr = Color.FromArgb(36, 36, 36);
            using (var pen = new Pen(clr))
            using (var path = GetBorderPath(new Rectangle(0, 0, this.Width - 1, this.Height - 1), 20))
            {
                pen.Width = 6;
                pen.LineJoin = LineJoin.Round;
                e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                e.Graphics.DrawPath(pen, path);
            }
        }

        /// <summary>
        /// Four 90-degree arcs run clockwise from the top-left, and CloseAllFigures joins them with
        /// straight edges; CornerRadius is the arc's bounding width and height, so 20 gives corners
        /// of a 10 px radius.
        /// </summary>
        GraphicsPath GetBorderPath(Rectangle Bounds, int CornerRadius = 20)
        {
            GraphicsPath path = new GraphicsPath();
            path.AddArc(Bounds.X, Bounds.Y, CornerRadius, CornerRadius, 180, 90);
            path.AddArc(Bounds.X + Bounds.Width - CornerRadius, Bounds.Y, CornerRadius, CornerRadius, 270, 90);
            path.AddArc(Bounds.X + Bounds.Width - CornerRadius, Bounds.Y + Bounds.Height - CornerRadius, CornerRadius, CornerRadius, 0, 90);
            path.AddArc(Bounds.X, Bounds.Y + Bounds.Height - CornerRadius, CornerRadius, CornerRadius, 90, 90);
            path.CloseAllFigures();
            return path;
        }

    }
}

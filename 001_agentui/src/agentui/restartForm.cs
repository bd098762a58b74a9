/*
 * Notice window for a restart, shutdown or logoff whose result is reported only as the process
 * exit code taken from UiResponse. The caller configures the form through the setters before it
 * loads, because restartForm_Load reads dialogType, requestor, timeout, cancelEnabled and
 * postponed to build the texts, the postpone menu and the countdown. Each one-second tick lowers
 * timeout and rebuilds the texts, and reaching zero exits with Ok. The restart button, menu items,
 * hide button and session-ending handler each exit with a code of their own. Closing by the user
 * is cancelled, and closeBtn only hides the window.
 */
using System;
using System.Windows.Forms;

namespace agentui
{
    public partial class restartForm : FormBase
    {
        /// <summary>
        /// Read only in Load, where it decides whether the "forever" menu item is added.
        /// </summary>
        private bool cancelEnabled = false;
        private string dialogType;
        private string requestor;
        /// <summary>
        /// Seconds left before an automatic Ok exit. Zero starts no timer, and a negative value
        /// exits on the first tick, since it fails the &gt; 0 test and passes the &lt;= 0 test.
        /// </summary>
        private int timeout = 90;
        /// <summary>
        /// Picks the Postponed variant of the description templates.
        /// </summary>
        private bool postponed = false;

        public restartForm()
        {
            // InitializeComponent must run first because InitializeBaseForm looks up the logo
            // controls it creates by name; SetTrayPosition follows so it uses the designer size.
            this.InitializeComponent();
            InitializeBaseForm();
            SetTrayPosition();

            // Replaces the two button images that InitializeBaseForm leaves unchanged.
            if (IsSelsarex)
            {
                ((Button)this.Controls["postponeBtn"]).BackgroundImage = Properties.Resources.selsarexPostponeBtn_BackgroundImage;
                ((Button)this.Controls["restartBtn"]).BackgroundImage = Properties.Resources.selsarexRestartBtn_BackgroundImage;
            }
        }

        /// <summary>
        /// Hiding this button also removes the only way to open the postpone menu.
        /// </summary>
        public void SetPostponeEnabled(bool enabled)
        {
            postponeBtn.Visible = enabled;
        }
        public void SetPostponed(bool enabled)
        {
            postponed = enabled;
        }

        public void SetCancelEnabled(bool enabled)
        {
            cancelEnabled = enabled;
        }

        public void SetTimeout(int timeout)
        {
            this.timeout = timeout;
        }

        public void SetDialogType(string dialogType)
        {
            this.dialogType = dialogType;
        }

        public void SetRequestor(string requestor)
        {
            this.requestor = requestor;
        }

        public void SetTitle(string title)
        {
            this.title.Text = title;
        }

        public void SetDescription(string description)
        {
            this.description.Text = description;
        }

        public void SetButtonText(string text)
        {
            this.restartBtn.Text = text;
        }

        /// <summary>
        /// In the designer layout closeBtn sits on the same spot as postponeBtn.
        /// </summary>
        public void SetCloseBtnEnabled(bool enabled)
        {
            this.closeBtn.Visible = enabled;
        }

        public void SetHideBtnEnabled(bool enabled)
        {
            this.hideBtn.Visible = enabled;
        }

        /// <summary>
        /// Only UserClosing is cancelled, e.g. Alt+F4, so the user cannot dismiss the notice that
        /// way; other close reasons pass through.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
            }
            base.OnFormClosing(e);
        }

        /// <summary>
        /// A transparent MenuBorder leaves the postpone menu without a border line.
        /// </summary>
        public class LeftMenuColorTable : ProfessionalColorTable
        {
            public override System.Drawing.Color MenuBorder
            {
                get
                {
                    return System.Drawing.Color.Transparent;
                }
            }
        }

        class CustomStyleRenderer : ToolStripProfessionalRenderer
        {
            private bool IsSelsarex;
            public CustomStyleRenderer(bool IsSelsarex) : base(new LeftMenuColorTable())
            {
                this.IsSelsarex = IsSelsarex;
                this.RoundedEdges = true;
            }

            /// <summary>
            /// Base is not called, so every item, hovered or not, is filled with one flat colour
            /// chosen by IsSelsarex.
            /// </summary>
            protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
            {
                var rc = new System.Drawing.Rectangle(System.Drawing.Point.Empty, e.Item.Size);
                using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(IsSelsarex ? System.Drawing.Color.FromArgb(27, 27, 27) : System.Drawing.Color.FromArgb(7, 29, 43)))
                    e.Graphics.FillRectangle(brush, rc);
            }

            protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
            {
                System.Drawing.Rectangle r = e.TextRectangle;
                // Shrinking the rectangle by 4 px and centring vertically places the white text in
                // the 40 px items set in Load.
                r.Height = e.Item.Height - 4;
                e.TextRectangle = r;
                e.TextColor = System.Drawing.Color.White;
                e.TextFormat = TextFormatFlags.VerticalCenter;

                base.OnRenderItemText(e);
            }
        }

        /// <summary>
        /// Values passed to Environment.Exit. Postpone60, 240, 360 and 480 belong to the 1, 4, 6
        /// and 8 hour menu items built in Load.
        /// </summary>
        public static class UiResponse
        {
            public const int Ok = 10;
            public const int Cancel = 11;
            public const int Postpone60 = 16;
            public const int Postpone240 = 64;
            public const int Postpone360 = 96;
            public const int Postpone480 = 128;
            public const int PostponeForever = 255;
        }
        #region Events
        private void restartBtn_Click(object sender, EventArgs e)
        {
            Environment.Exit(UiResponse.Ok);
        }

        private void OnTimedEvent(Object source, EventArgs e)
        {
            // Example: at timeout 1 this tick sets it to 0 and exits with Ok, so 1 is the last
            // count shown.
            if (timeout > 0)
            {
                timeout = timeout - 1;
            }

            if (timeout <= 0)
            {
                Environment.Exit(UiResponse.Ok);
                return;
            }

            // Rebuilt each tick so the description shows the current count.
            SetFormTexts();
        }

        private void SetFormTexts()
        {
            // Only a dialogType of "shutdown" in any case gets the shutdown wording, and
            // dialogType must be set before Load.
            this.postponeBtn.Text = FormatString(this.dialogType.ToLower() == "shutdown" ? Properties.strings.ShutdownLater : Properties.strings.RestartLater);
            this.closeBtn.Text = FormatString(Properties.strings.Close);
            string restrictedActionText = Properties.strings.TimerMinutes;
            // Example: 125 s is over 60, so it shows ceil(125/60) = 3 with the minutes unit;
            // exactly 60 shows 60 with the seconds unit, and 1 or less uses the singular.
            double timeLeft = this.timeout;
            if (timeLeft > 60)
            {
                timeLeft = Math.Ceiling(this.timeout / 60d);
            }
            else if (timeLeft > 1)
            {
                restrictedActionText = Properties.strings.TimerSeconds;
            }
            else
            {
                restrictedActionText = Properties.strings.TimerSecond;
            }
            // Unknown types fall to the default branch, which shares its text with
            // "servicereboot".
            switch (this.dialogType.ToLower())
            {
                case "shutdown":
                    this.SetTitle(Properties.strings.ShutdownNeeded);
                    this.SetDescription(string.Format(!this.postponed ? Properties.strings.ShutdownDescription : Properties.strings.ShutdownDescriptionPostponed, timeLeft, restrictedActionText));
                    this.SetButtonText(FormatString(Properties.strings.ShutdownNow));
                    break;
                case "reboot":
                    this.SetTitle(Properties.strings.RestartNeeded);
                    this.SetDescription(string.Format(!this.postponed ? Properties.strings.RestartDescription : Properties.strings.RestartDescriptionPostponed, timeLeft, restrictedActionText));
                    this.SetButtonText(FormatString(Properties.strings.RestartNow));
                    break;
                // The logoff text has no countdown, and the close button is shown.
                case "logoff":
                    this.SetTitle(Properties.strings.RestartNeeded);
                    this.SetCloseBtnEnabled(true);
                    // requestor must be set for this branch and the default branch; "antivirus"
                    // matches in any case.
                    if (this.requestor.ToLower() == "antivirus")
                    {
                        this.SetDescription(string.Format(Properties.strings.ServiceRestartAntivirusLogOffDescription, GetProductName()));
                    }
                    else
                    {
                        this.SetDescription(string.Format(Properties.strings.ServiceRestartOtherLogOffDescription, GetProductName()));
                    }
                    this.SetButtonText(FormatString(Properties.strings.RestartNow));
                    break;
                case "servicereboot":
                default:
                    this.SetTitle(Properties.strings.RestartNeeded);
                    if (this.requestor.ToLower() == "antivirus")
                    {
                        this.SetDescription(string.Format(!this.postponed ? Properties.strings.ServiceRestartAntivirusDescription : Properties.strings.ServiceRestartAntivirusDescriptionPostponed, GetProductName(), timeLeft, restrictedActionText));
                    }
                    else
                    {
                        this.SetDescription(string.Format(!this.postponed ? Properties.strings.ServiceRestartOtherDescription : Properties.strings.ServiceRestartOtherDescriptionPostponed, GetProductName(), timeLeft, restrictedActionText));
                    }
                    this.SetButtonText(FormatString(Properties.strings.RestartNow));
                    break;
            }
        }

        /// <summary>
        /// Moves not made by a drag snap the form back to the corner. Setting the same Location
        /// again raises no further LocationChanged, so this does not loop.
        /// </summary>
        private void restartForm_LocationChanged(object sender, EventArgs e)
        {
            if (mouseDown) return; //do not rearange window position when moving form on demand
            SetTrayPosition();
        }

        private void postponeBtn_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            // Opens the menu built in Load above and to the right of the button's top-left corner.
            this.postponeBtn.ContextMenuStrip.Show(this.postponeBtn, System.Drawing.Point.Empty, ToolStripDropDownDirection.AboveRight);
        }

        private void restartForm_Load(object sender, EventArgs e)
        {
            // Set form texts
            SetFormTexts();

            // Timer
            if (timeout != 0)
            {
                // A Windows Forms timer ticks on the UI thread, so OnTimedEvent can change
                // controls directly.
                var timer = new System.Windows.Forms.Timer();
                timer.Tick += new EventHandler(OnTimedEvent);
                timer.Interval = 1000; // Verzögerung in Millisekunden 
                timer.Start();
            }

            // Postpone contextmenu
            this.postponeBtn.ContextMenuStrip = new ContextMenuStrip();
            // Choosing an item ends the process at once with its code; the number fills the hour
            // placeholder.
            this.postponeBtn.ContextMenuStrip.Items.Add(string.Format(Properties.strings.PostponeHour, 1), null, (object o, EventArgs a) => { Environment.Exit(UiResponse.Postpone60); });
            this.postponeBtn.ContextMenuStrip.Items.Add(string.Format(Properties.strings.PostponeHours, 4), null, (object o, EventArgs a) => { Environment.Exit(UiResponse.Postpone240); });
            this.postponeBtn.ContextMenuStrip.Items.Add(string.Format(Properties.strings.PostponeHours, 6), null, (object o, EventArgs a) => { Environment.Exit(UiResponse.Postpone360); });
            this.postponeBtn.ContextMenuStrip.Items.Add(string.Format(Properties.strings.PostponeHours, 8), null, (object o, EventArgs a) => { Environment.Exit(UiResponse.Postpone480); });
            if (this.cancelEnabled)
            {
                // Added only when cancelEnabled was set before Load, with shutdown-specific text
                // for "shutdown".
                this.postponeBtn.ContextMenuStrip.Items.Add(this.dialogType.ToLower() == "shutdown" ? Properties.strings.PostponeShutdownForever : Properties.strings.PostponeForever, null, (object o, EventArgs a) => { Environment.Exit(UiResponse.PostponeForever); });
            }
            this.postponeBtn.ContextMenuStrip.BackColor = System.Drawing.Color.FromArgb(7, 29, 43);
            this.postponeBtn.ContextMenuStrip.ForeColor = System.Drawing.Color.White;
            // The strip colours set above are overridden per item by the renderer, which takes
            // IsSelsarex for its fill.
            this.postponeBtn.ContextMenuStrip.Renderer = new CustomStyleRenderer(this.IsSelsarex);
            this.postponeBtn.ContextMenuStrip.Font = new System.Drawing.Font("Arial", 10f);
            foreach (ToolStripItem item in this.postponeBtn.ContextMenuStrip.Items)
            {
                // AutoSize must be off, or the fixed 40x300 size is recomputed.
                item.AutoSize = false;
                item.Height = 40;
                item.Width = 300;
                item.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            }

            // Logoff detection
            Microsoft.Win32.SystemEvents.SessionEnding += new Microsoft.Win32.SessionEndingEventHandler(SystemEvents_SessionEnding);

        }

        void SystemEvents_SessionEnding(object sender, Microsoft.Win32.SessionEndingEventArgs e)
        {
            // A logoff dialog exits with Cancel only when the system is shutting down; a plain
            // logoff reaches the final branch and exits with Ok.
            if (this.dialogType.ToLower() == "logoff" && e.Reason == Microsoft.Win32.SessionEndReasons.SystemShutdown)
            {
                Environment.Exit(UiResponse.Cancel);
            }
            else if (this.dialogType.ToLower() == "servicereboot")
            {
                Environment.Exit(UiResponse.Postpone60);
                return;
            }
            else
            {
                Environment.Exit(UiResponse.Ok);
            }

        }

        private void closeBtn_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            // Only hides the window; a running countdown keeps ticking and can still exit with Ok.
            this.Hide();
        }

        private void restartForm_Deactivate(object sender, EventArgs e)
        {
            setFocusToTitleControl();
        }
        private void setFocusToTitleControl()
        {
            // Focus is moved to the title label on both activation and deactivation, keeping it
            // off the buttons.
            this.ActiveControl = this.title;
        }
        
        private void restartForm_Activate(object sender, EventArgs e)
        {
            setFocusToTitleControl();
        }

        private void hideBtn_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            // Hiding ends the process with the same code as the one-hour postpone.
            Environment.Exit(UiResponse.Postpone60);
        }
        #endregion
    }
}

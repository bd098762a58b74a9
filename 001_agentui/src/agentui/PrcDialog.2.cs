using System;
using System.Windows.Forms;
using agentui.Properties;

namespace agentui
{
    public partial class PrcDialog : FormBase
    {

        /// <summary>
        /// Exit codes passed to Environment.Exit as the user's answer.
        /// </summary>
        public static class UiResponse
        {
            public const int Error = 101;
            public const int Timeout = 116;
            public const int Allow = 97;
            public const int Deny = 100;
        }

        
        private int timeout;
        private string email;

        public void SetMessage(string message)
        {
            // Null or empty keeps the designer's blank label.
            if (string.IsNullOrEmpty(message))
            {
                return;
            }

            messageLbn.Text = "\"" + message + "\"";
        }

        public void SetTimeout(int timeout)
        {
            this.timeout = timeout;
        }

        public void SetEmail(string email)
        {
            this.email = email;
        }

        public PrcDialog()
        {
            InitializeComponent();
            InitializeBaseForm();

            // Lookup is by designer name: renaming a control makes this return null and throw.
            if (IsSelsarex)
            {
                ((PictureBox)Controls["prcLogo"]).Image = Resources.selsarexPrcLogo_Image;

                ((Button)Controls["acceptBtn"]).BackgroundImage = Resources.selsarexRejectBtn_BackgroundImage;
                ((Button)Controls["rejectBtn"]).BackgroundImage = Resources.selsarexRejectBtn_BackgroundImage;
            }
        }

        private void PrcDialog_Load(object sender, EventArgs e)
        {
            // Runs once before the timer so the label shows the real count. A timeout of 0 or less
            // exits with Timeout right here.
            OnTimedEvent(null, null);
            if (timeout != 0)
            {
                var timer = new Timer();
                timer.Tick += OnTimedEvent;
                timer.Interval = 1000;
                timer.Start();
            }


            if (string.IsNullOrEmpty(email))
            {
                title.Text = strings.RemoteConnectWithoutEmail;
            }
            else
            {
                title.Text = string.Format(strings.RemoteConnectWithEmail, email);
            }

            hideBtn.Visible = false;

            acceptBtn.Text = FormatString(strings.Allow);
            rejectBtn.Text = FormatString(strings.Reject);
        }

        /// <summary>
        /// Shows the count, then decrements, and exits in the call that reaches zero. With -timeout
        /// 3 it shows 3 at load, then 2 and 1 on one-second ticks, then exits.
        /// </summary>
        private void OnTimedEvent(Object source, EventArgs e)
        {
            countdown.Text = string.Format(strings.RemoteConnectAllowTimeout, timeout);
            if (timeout > 0)
            {
                --timeout;
            }

            if (timeout <= 0)
            {
                Environment.Exit(UiResponse.Timeout);
                return;
            }
        }

        private void acceptBtn_Click(object sender, EventArgs e)
        {
            Environment.Exit(UiResponse.Allow);
        }

        private void rejectBtn_Click(object sender, EventArgs e)
        {
            Environment.Exit(UiResponse.Deny);
        }

        private void closeBtn_MouseClick(object sender, MouseEventArgs e)
        {
            // Only a left click rejects.
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            
            Environment.Exit(UiResponse.Deny);
        }
    }
}

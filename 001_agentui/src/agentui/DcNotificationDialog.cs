/*
 * Shows a borderless notice that a removable device was blocked, after running the shared
 * base-form setup. It closes on a left click of the hide image or, when a nonzero timeout in
 * seconds was set before loading, once that time passes. The title and description are set from
 * localized resources at load, replacing the designer text.
 */
using System.Windows.Forms;
using System;

namespace agentui
{
    public partial class DcNotificationDialog : FormBase
    {
        private int timeout;

        /// <summary>
        /// Must be called before the form loads, because the timer is only created in the Load
        /// handler; for example, 5 gives a 5000 ms interval.
        /// </summary>
        public void SetTimeout(int timeout)
        {
            this.timeout = timeout;
        }

        public DcNotificationDialog()
        {
            InitializeComponent();
            InitializeBaseForm();
            SetTrayPosition();
        }

        private void closeBtn_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) { return; };
            Close();
        }

        private void DcNotificationDialog_Load(object sender, EventArgs e)
        {
            if(timeout != 0)
            {
                Timer timer = new Timer();
                timer.Tick += new EventHandler(OnTimedEvent);
                timer.Interval = timeout * 1000;
                timer.Start();
                // Disposing the timer on close keeps it from firing against a closed form.
                FormClosed += (s, a) => timer.Dispose();
            }
            title.Text = agentui.Properties.strings.DeviceBlocked;
            description.Text = agentui.Properties.strings.DeviceBlockedDescription;
        }

        private void OnTimedEvent(object source, EventArgs e)
        {
            Close();
        }
    }
}

/*
 * Shows a borderless, always-on-top prompt that asks the user to allow or reject a remote
 * connection, and reports the choice only through the process exit code. The caller sets the
 * message, timeout and email before the form loads, and Load reads them to build the title and
 * start a once-a-second countdown. OnTimedEvent redraws the countdown, decrements the shared
 * timeout field and ends the process with the Timeout code when it reaches zero. The allow and
 * reject buttons end the process at once with Allow or Deny.
 */
using agentui.Properties;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace agentui
{
    public class PrcDialog : FormBase
    {
        /// <summary>
        /// Exit codes passed to Environment.Exit; the user's choice reaches the launching process
        /// only as one of these codes.
        /// </summary>
        public static class UiResponse
        {
            public const int Error = 101;
            public const int Timeout = 116;
            public const int Allow = 97;
            public const int Deny = 100;
        }

        /// <summary>
        /// Seconds left on the countdown; when positive, OnTimedEvent decrements it, so after Load
        /// it is one less than the value that was set.
        /// </summary>
        private int timeout;
        private string email;

        public void SetMessage(string message)
        {
            if (string.IsNullOrEmpty(message))
            {
                return;
            }
            // Null or empty leaves the label blank, as the designer left it; any other text is
            // shown wrapped in double quotes, so hi becomes "hi".
            messageLbl.Text = "\"" + message + "\"";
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

            // Controls are looked up by their designer Name, so InitializeComponent must run first
            // or the lookups come back null.
            if (IsSelsarex)
            {
                ((PictureBox)Controls["prcLogo"]).Image = Resources.selsarexPrcLogo_Image;
                ((Button)Controls["acceptBtn"]).BackgroundImage = Resources.selsarexAcceptBtn_BackgroundImage;
                ((Button)Controls["rejectBtn"]).BackgroundImage = Resources.selsarexRejectBtn_BackgroundImage;
            }
        }

        private void PrcDialog_Load(object sender, EventArgs e)
        {
            // trigger the event once manualy to initialize countdown text label
            // with initial timeout value
            OnTimedEvent(null, null);

            // A timeout of 1 never reaches this point, because the manual call above counts it to
            // 0 and exits during Load. A negative value starts the timer, but each tick only
            // redraws the same text and never exits.
            if (timeout != 0)
            {
                // The Windows Forms timer ticks on the UI thread, so the handler can update labels
                // directly; the timer is never stopped because the countdown ends by exiting the
                // process.
                var timer = new Timer();
                timer.Tick += new EventHandler(OnTimedEvent);
                timer.Interval = 1000;
                timer.Start();
            }

            // use the title without email address if it is empty
            if (string.IsNullOrEmpty(email))
            {
                title.Text = strings.RemoteConnectWithoutEmail;
            }
            else
            {
                title.Text = string.Format(strings.RemoteConnectWithEmail, email);
            }

            // disable the hide button, user must confirm access request
            hideBtn.Visible = false;

            // make sure button labels are properly formated
            acceptBtn.Text = FormatString(strings.Allow);
            rejectBtn.Text = FormatString(strings.Reject);
        }

        /// <summary>
        /// With timeout 3: load shows 3, ticks show 2 then 1, and the process exits with Timeout on
        /// the tick showing 1. A timeout of 0 has no countdown and never exits here.
        /// </summary>
        private void OnTimedEvent(Object source, EventArgs e)
        {
            countdown.Text = string.Format(strings.RemoteConnectAllowTimeout, timeout);

            if (timeout > 0)
            {
                timeout--;

                // Time is out, return UiResponse.Timeout exit code
                if (timeout <= 0)
                {
                    Environment.Exit(UiResponse.Timeout);
                    return;
                }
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
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            Environment.Exit(UiResponse.Deny);
        }

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            title = new Label();
            messageLbl = new Label();
            countdown = new Label();
            selsarexLogo = new PictureBox();
            velrarenLogo = new PictureBox();
            hideBtn = new PictureBox();
            prcLogo = new PictureBox();
            midalinLogo = new PictureBox();
            rejectBtn = new Button();
            acceptBtn = new Button();
            ((System.ComponentModel.ISupportInitialize)selsarexLogo).BeginInit();
            ((System.ComponentModel.ISupportInitialize)velrarenLogo).BeginInit();
            ((System.ComponentModel.ISupportInitialize)hideBtn).BeginInit();
            ((System.ComponentModel.ISupportInitialize)prcLogo).BeginInit();
            ((System.ComponentModel.ISupportInitialize)midalinLogo).BeginInit();
            SuspendLayout();
            // 
            // title
            // 
            title.Font = new Font("Arial", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            title.ForeColor = Color.Gainsboro;
            title.Location = new Point(30, 108);
            title.Margin = new Padding(2, 0, 2, 0);
            title.Name = "title";
            title.Size = new Size(616, 72);
            title.TabIndex = 3;
            title.Text = "Your IT administrator (it.admin@corp.example)\r\n wants to remotely access your device";
            title.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // messageLbl
            // 
            messageLbl.Font = new Font("Arial", 10F);
            messageLbl.ForeColor = Color.Gainsboro;
            messageLbl.Location = new Point(11, 180);
            messageLbl.Margin = new Padding(2, 0, 2, 0);
            messageLbl.Name = "messageLbl";
            messageLbl.Size = new Size(665, 97);
            messageLbl.TabIndex = 10;
            messageLbl.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // countdown
            // 
            countdown.Font = new Font("Arial", 10F);
            countdown.ForeColor = Color.Gainsboro;
            countdown.Location = new Point(11, 305);
            countdown.Margin = new Padding(2, 0, 2, 0);
            countdown.Name = "countdown";
            countdown.Size = new Size(665, 39);
            countdown.TabIndex = 11;
            countdown.Text = "Automatically allow in 57 seconds";
            countdown.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // selsarexLogo
            // 
            selsarexLogo.Image = Resources.selsarexLogo_Image;
            selsarexLogo.Location = new Point(11, 11);
            selsarexLogo.Margin = new Padding(2);
            selsarexLogo.Name = "selsarexLogo";
            selsarexLogo.Size = new Size(106, 27);
            selsarexLogo.SizeMode = PictureBoxSizeMode.Zoom;
            selsarexLogo.TabIndex = 16;
            selsarexLogo.TabStop = false;
            // 
            // velrarenLogo
            // 
            velrarenLogo.Image = Resources.velrarenLogo_Image;
            velrarenLogo.Location = new Point(13, 11);
            velrarenLogo.Margin = new Padding(2);
            velrarenLogo.Name = "velrarenLogo";
            velrarenLogo.Size = new Size(134, 35);
            velrarenLogo.SizeMode = PictureBoxSizeMode.Zoom;
            velrarenLogo.TabIndex = 14;
            velrarenLogo.TabStop = false;
            // 
            // hideBtn
            // 
            hideBtn.Image = Resources.hideBtn_Image;
            hideBtn.Location = new Point(654, 11);
            hideBtn.Name = "hideBtn";
            hideBtn.Size = new Size(14, 14);
            hideBtn.SizeMode = PictureBoxSizeMode.Zoom;
            hideBtn.TabIndex = 13;
            hideBtn.TabStop = false;
            hideBtn.MouseClick += new MouseEventHandler(closeBtn_MouseClick);
            // 
            // prcLogo
            // 
            prcLogo.Image = Resources.prcLogo_Image;
            prcLogo.Location = new Point(316, 46);
            prcLogo.Name = "prcLogo";
            prcLogo.Size = new Size(59, 59);
            prcLogo.SizeMode = PictureBoxSizeMode.Zoom;
            prcLogo.TabIndex = 12;
            prcLogo.TabStop = false;
            // 
            // midalinLogo
            // 
            midalinLogo.Image = Resources.midalinLogo_Image;
            midalinLogo.Location = new Point(13, 11);
            midalinLogo.Margin = new Padding(2);
            midalinLogo.Name = "midalinLogo";
            midalinLogo.Size = new Size(134, 35);
            midalinLogo.SizeMode = PictureBoxSizeMode.Zoom;
            midalinLogo.TabIndex = 9;
            midalinLogo.TabStop = false;
            // 
            // rejectBtn
            // 
            rejectBtn.BackColor = Color.FromArgb(4, 18, 26);
            rejectBtn.BackgroundImage = Resources.rejectBtn_BackgroundImage;
            rejectBtn.BackgroundImageLayout = ImageLayout.Stretch;
            rejectBtn.FlatAppearance.BorderSize = 0;
            rejectBtn.FlatAppearance.MouseDownBackColor = Color.Transparent;
            rejectBtn.FlatAppearance.MouseOverBackColor = Color.Transparent;
            rejectBtn.FlatStyle = FlatStyle.Flat;
            rejectBtn.Font = new Font("Arial", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            rejectBtn.ForeColor = Color.Transparent;
            rejectBtn.Location = new Point(358, 358);
            rejectBtn.Margin = new Padding(2);
            rejectBtn.Name = "rejectBtn";
            rejectBtn.Size = new Size(155, 38);
            rejectBtn.TabIndex = 2;
            rejectBtn.TabStop = false;
            rejectBtn.Text = "REJECT";
            rejectBtn.UseVisualStyleBackColor = false;
            rejectBtn.Click += new EventHandler(rejectBtn_Click);
            // 
            // acceptBtn
            // 
            acceptBtn.BackColor = Color.FromArgb(4, 18, 26);
            acceptBtn.BackgroundImage = Resources.acceptBtn_BackgroundImage;
            acceptBtn.BackgroundImageLayout = ImageLayout.Stretch;
            acceptBtn.FlatAppearance.BorderSize = 0;
            acceptBtn.FlatAppearance.MouseDownBackColor = Color.Transparent;
            acceptBtn.FlatAppearance.MouseOverBackColor = Color.Transparent;
            acceptBtn.FlatStyle = FlatStyle.Flat;
            acceptBtn.Font = new Font("Arial", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            acceptBtn.ForeColor = Color.Transparent;
            acceptBtn.Location = new Point(194, 358);
            acceptBtn.Margin = new Padding(2);
            acceptBtn.Name = "acceptBtn";
            acceptBtn.Size = new Size(151, 38);
            acceptBtn.TabIndex = 1;
            acceptBtn.TabStop = false;
            acceptBtn.Text = "ALLOW";
            acceptBtn.UseVisualStyleBackColor = false;
            acceptBtn.Click += new EventHandler(acceptBtn_Click);
            // 
            // PrcDialog
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(4, 18, 26);
            ClientSize = new Size(680, 420);
            Controls.Add(selsarexLogo);
            Controls.Add(velrarenLogo);
            Controls.Add(hideBtn);
            Controls.Add(prcLogo);
            Controls.Add(countdown);
            Controls.Add(messageLbl);
            Controls.Add(midalinLogo);
            Controls.Add(title);
            Controls.Add(rejectBtn);
            Controls.Add(acceptBtn);
            FormBorderStyle = FormBorderStyle.None;
            Margin = new Padding(1);
            Name = "PrcDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "prcDialog";
            TopMost = true;
            Load += new EventHandler(PrcDialog_Load);
            ((System.ComponentModel.ISupportInitialize)selsarexLogo).EndInit();
            ((System.ComponentModel.ISupportInitialize)velrarenLogo).EndInit();
            ((System.ComponentModel.ISupportInitialize)hideBtn).EndInit();
            ((System.ComponentModel.ISupportInitialize)prcLogo).EndInit();
            ((System.ComponentModel.ISupportInitialize)midalinLogo).EndInit();
            ResumeLayout(false);
        }
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button acceptBtn;
        private System.Windows.Forms.Button rejectBtn;
        private System.Windows.Forms.Label title;
        private System.Windows.Forms.PictureBox midalinLogo;
        private System.Windows.Forms.Label messageLbl;
        private System.Windows.Forms.Label countdown;
        private System.Windows.Forms.PictureBox prcLogo;
        private System.Windows.Forms.PictureBox hideBtn;
        private System.Windows.Forms.PictureBox velrarenLogo;
        private System.Windows.Forms.PictureBox selsarexLogo;

        #endregion
    }
}

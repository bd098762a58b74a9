namespace agentui
{
    partial class PrcDialog
    {
        private System.ComponentModel.IContainer components = null;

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
            this.title = new System.Windows.Forms.Label();
            this.messageLbn = new System.Windows.Forms.Label();
            this.countdown = new System.Windows.Forms.Label();
            this.selsarexLogo = new System.Windows.Forms.PictureBox();
            this.velrarenLogo = new System.Windows.Forms.PictureBox();
            this.hideBtn = new System.Windows.Forms.PictureBox();
            this.prcLogo = new System.Windows.Forms.PictureBox();
            this.midalinLogo = new System.Windows.Forms.PictureBox();
            this.rejectBtn = new System.Windows.Forms.Button();
            this.acceptBtn = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.selsarexLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.velrarenLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.hideBtn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.prcLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.midalinLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // title
            // 
            this.title.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.title.ForeColor = System.Drawing.Color.Gainsboro;
            this.title.Location = new System.Drawing.Point(30, 108);
            this.title.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.title.Name = "title";
            this.title.Size = new System.Drawing.Size(616, 72);
            this.title.TabIndex = 3;
            this.title.Text = "Your IT administrator (it.admin@company.example)\r\n wants to remotely access your device";
            this.title.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // messageLbn
            // 
            this.messageLbn.Font = new System.Drawing.Font("Arial", 10F);
            this.messageLbn.ForeColor = System.Drawing.Color.Gainsboro;
            this.messageLbn.Location = new System.Drawing.Point(11, 180);
            this.messageLbn.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.messageLbn.Name = "messageLbn";
            this.messageLbn.Size = new System.Drawing.Size(665, 97);
            this.messageLbn.TabIndex = 10;
            this.messageLbn.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // countdown
            // 
            this.countdown.Font = new System.Drawing.Font("Arial", 10F);
            this.countdown.ForeColor = System.Drawing.Color.Gainsboro;
            this.countdown.Location = new System.Drawing.Point(11, 305);
            this.countdown.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.countdown.Name = "countdown";
            this.countdown.Size = new System.Drawing.Size(665, 39);
            this.countdown.TabIndex = 11;
            this.countdown.Text = "Automatically allow in 57 seconds";
            this.countdown.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // selsarexLogo
            // 
            this.selsarexLogo.Image = global::agentui.Properties.Resources.selsarexLogo_Image;
            this.selsarexLogo.Location = new System.Drawing.Point(11, 11);
            this.selsarexLogo.Margin = new System.Windows.Forms.Padding(2);
            this.selsarexLogo.Name = "selsarexLogo";
            this.selsarexLogo.Size = new System.Drawing.Size(106, 27);
            this.selsarexLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.selsarexLogo.TabIndex = 16;
            this.selsarexLogo.TabStop = false;
            // 
            // velrarenLogo
            // 
            this.velrarenLogo.Image = global::agentui.Properties.Resources.velrarenLogo_Image;
            this.velrarenLogo.Location = new System.Drawing.Point(13, 11);
            this.velrarenLogo.Margin = new System.Windows.Forms.Padding(2);
            this.velrarenLogo.Name = "velrarenLogo";
            this.velrarenLogo.Size = new System.Drawing.Size(134, 35);
            this.velrarenLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.velrarenLogo.TabIndex = 14;
            this.velrarenLogo.TabStop = false;
            // 
            // hideBtn
            // 
            this.hideBtn.Image = global::agentui.Properties.Resources.hideBtn_Image;
            this.hideBtn.Location = new System.Drawing.Point(654, 11);
            this.hideBtn.Name = "hideBtn";
            this.hideBtn.Size = new System.Drawing.Size(14, 14);
            this.hideBtn.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.hideBtn.TabIndex = 13;
            this.hideBtn.TabStop = false;
            this.hideBtn.MouseClick += new System.Windows.Forms.MouseEventHandler(this.closeBtn_MouseClick);
            // 
            // prcLogo
            // 
            this.prcLogo.Image = global::agentui.Properties.Resources.prcLogo_Image;
            this.prcLogo.Location = new System.Drawing.Point(316, 46);
            this.prcLogo.Name = "prcLogo";
            this.prcLogo.Size = new System.Drawing.Size(59, 59);
            this.prcLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.prcLogo.TabIndex = 12;
            this.prcLogo.TabStop = false;
            // 
            // midalinLogo
            // 
            this.midalinLogo.Image = global::agentui.Properties.Resources.midalinLogo_Image;
            this.midalinLogo.Location = new System.Drawing.Point(13, 11);
            this.midalinLogo.Margin = new System.Windows.Forms.Padding(2);
            this.midalinLogo.Name = "midalinLogo";
            this.midalinLogo.Size = new System.Drawing.Size(134, 35);
            this.midalinLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.midalinLogo.TabIndex = 9;
            this.midalinLogo.TabStop = false;
            // 
            // rejectBtn
            // 
            this.rejectBtn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(18)))), ((int)(((byte)(26)))));
            this.rejectBtn.BackgroundImage = global::agentui.Properties.Resources.rejectBtn_BackgroundImage;
            this.rejectBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.rejectBtn.FlatAppearance.BorderSize = 0;
            this.rejectBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.rejectBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.rejectBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rejectBtn.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rejectBtn.ForeColor = System.Drawing.Color.Transparent;
            this.rejectBtn.Location = new System.Drawing.Point(358, 358);
            this.rejectBtn.Margin = new System.Windows.Forms.Padding(2);
            this.rejectBtn.Name = "rejectBtn";
            this.rejectBtn.Size = new System.Drawing.Size(155, 38);
            this.rejectBtn.TabIndex = 2;
            this.rejectBtn.TabStop = false;
            this.rejectBtn.Text = "REJECT";
            this.rejectBtn.UseVisualStyleBackColor = false;
            this.rejectBtn.Click += new System.EventHandler(this.rejectBtn_Click);
            // 
            // acceptBtn
            // 
            this.acceptBtn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(18)))), ((int)(((byte)(26)))));
            this.acceptBtn.BackgroundImage = global::agentui.Properties.Resources.acceptBtn_BackgroundImage;
            this.acceptBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.acceptBtn.FlatAppearance.BorderSize = 0;
            this.acceptBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.acceptBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.acceptBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.acceptBtn.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.acceptBtn.ForeColor = System.Drawing.Color.Transparent;
            this.acceptBtn.Location = new System.Drawing.Point(194, 358);
            this.acceptBtn.Margin = new System.Windows.Forms.Padding(2);
            this.acceptBtn.Name = "acceptBtn";
            this.acceptBtn.Size = new System.Drawing.Size(151, 38);
            this.acceptBtn.TabIndex = 1;
            this.acceptBtn.TabStop = false;
            this.acceptBtn.Text = "ALLOW";
            this.acceptBtn.UseVisualStyleBackColor = false;
            this.acceptBtn.Click += new System.EventHandler(this.acceptBtn_Click);
            // 
            // PrcDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(18)))), ((int)(((byte)(26)))));
            this.ClientSize = new System.Drawing.Size(680, 420);
            this.Controls.Add(this.selsarexLogo);
            this.Controls.Add(this.velrarenLogo);
            this.Controls.Add(this.hideBtn);
            this.Controls.Add(this.prcLogo);
            this.Controls.Add(this.countdown);
            this.Controls.Add(this.messageLbn);
            this.Controls.Add(this.midalinLogo);
            this.Controls.Add(this.title);
            this.Controls.Add(this.rejectBtn);
            this.Controls.Add(this.acceptBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(1);
            this.Name = "PrcDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "prcDialog";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.PrcDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.selsarexLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.velrarenLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.hideBtn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.prcLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.midalinLogo)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Button acceptBtn;
        private System.Windows.Forms.Button rejectBtn;
        private System.Windows.Forms.Label title;
        private System.Windows.Forms.PictureBox midalinLogo;
        private System.Windows.Forms.Label messageLbn;
        private System.Windows.Forms.Label countdown;
        private System.Windows.Forms.PictureBox prcLogo;
        private System.Windows.Forms.PictureBox hideBtn;
        private System.Windows.Forms.PictureBox velrarenLogo;
        private System.Windows.Forms.PictureBox selsarexLogo;
    }
}

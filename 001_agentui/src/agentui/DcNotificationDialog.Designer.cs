namespace agentui
{
    partial class DcNotificationDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox velrarenLogo;
        private System.Windows.Forms.Label title;
        private System.Windows.Forms.Label description;
        private System.Windows.Forms.PictureBox warningImg;
        private System.Windows.Forms.PictureBox hideBtn;
        private System.Windows.Forms.PictureBox midalinLogo;
        private System.Windows.Forms.PictureBox selsarexLogo;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.description = new System.Windows.Forms.Label();
            this.title = new System.Windows.Forms.Label();
            this.velrarenLogo = new System.Windows.Forms.PictureBox();
            this.warningImg = new System.Windows.Forms.PictureBox();
            this.hideBtn = new System.Windows.Forms.PictureBox();
            this.midalinLogo = new System.Windows.Forms.PictureBox();
            this.selsarexLogo = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.velrarenLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.warningImg)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.hideBtn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.midalinLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.selsarexLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // description
            // 
            this.description.BackColor = System.Drawing.Color.Transparent;
            this.description.Font = new System.Drawing.Font("Arial", 9.75F);
            this.description.ForeColor = System.Drawing.Color.White;
            this.description.Location = new System.Drawing.Point(24, 81);
            this.description.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.description.Name = "description";
            this.description.Size = new System.Drawing.Size(350, 74);
            this.description.TabIndex = 12;
            this.description.Text = "Your connected device has been blocked by your IT administrator. Please contact y" +
    "our administrator for access.";
            // 
            // title
            // 
            this.title.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(18)))), ((int)(((byte)(26)))));
            this.title.Font = new System.Drawing.Font("Arial", 15.75F);
            this.title.ForeColor = System.Drawing.Color.White;
            this.title.Location = new System.Drawing.Point(22, 48);
            this.title.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.title.Name = "title";
            this.title.Size = new System.Drawing.Size(382, 30);
            this.title.TabIndex = 11;
            this.title.Text = "Removable device blocked";
            // 
            // velrarenLogo
            // 
            this.velrarenLogo.Image = global::agentui.Properties.Resources.velrarenLogo_Image;
            this.velrarenLogo.Location = new System.Drawing.Point(11, 11);
            this.velrarenLogo.Margin = new System.Windows.Forms.Padding(2);
            this.velrarenLogo.Name = "velrarenLogo";
            this.velrarenLogo.Size = new System.Drawing.Size(107, 20);
            this.velrarenLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.velrarenLogo.TabIndex = 9;
            this.velrarenLogo.TabStop = false;
            // 
            // warningImg
            // 
            this.warningImg.Image = global::agentui.Properties.Resources.warningImg_Image;
            this.warningImg.Location = new System.Drawing.Point(394, 48);
            this.warningImg.Margin = new System.Windows.Forms.Padding(2);
            this.warningImg.Name = "warningImg";
            this.warningImg.Size = new System.Drawing.Size(50, 53);
            this.warningImg.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.warningImg.TabIndex = 13;
            this.warningImg.TabStop = false;
            // 
            // hideBtn
            // 
            this.hideBtn.Image = global::agentui.Properties.Resources.hideBtn_Image;
            this.hideBtn.Location = new System.Drawing.Point(434, 11);
            this.hideBtn.Name = "hideBtn";
            this.hideBtn.Size = new System.Drawing.Size(14, 14);
            this.hideBtn.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.hideBtn.TabIndex = 15;
            this.hideBtn.TabStop = false;
            this.hideBtn.MouseClick += new System.Windows.Forms.MouseEventHandler(this.closeBtn_MouseClick);
            // 
            // midalinLogo
            // 
            this.midalinLogo.Image = global::agentui.Properties.Resources.midalinLogo_Image;
            this.midalinLogo.Location = new System.Drawing.Point(11, 11);
            this.midalinLogo.Margin = new System.Windows.Forms.Padding(2);
            this.midalinLogo.Name = "midalinLogo";
            this.midalinLogo.Size = new System.Drawing.Size(106, 27);
            this.midalinLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.midalinLogo.TabIndex = 10;
            this.midalinLogo.TabStop = false;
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
            // DcNotificationDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(18)))), ((int)(((byte)(26)))));
            this.ClientSize = new System.Drawing.Size(460, 160);
            this.Controls.Add(this.selsarexLogo);
            this.Controls.Add(this.hideBtn);
            this.Controls.Add(this.warningImg);
            this.Controls.Add(this.description);
            this.Controls.Add(this.title);
            this.Controls.Add(this.midalinLogo);
            this.Controls.Add(this.velrarenLogo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "DcNotificationDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "DcNotificationDialog";
            this.Load += new System.EventHandler(this.DcNotificationDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.velrarenLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.warningImg)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.hideBtn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.midalinLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.selsarexLogo)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}

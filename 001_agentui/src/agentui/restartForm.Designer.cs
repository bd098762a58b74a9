namespace agentui
{
    partial class restartForm
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(restartForm));
            this.description = new System.Windows.Forms.Label();
            this.title = new System.Windows.Forms.Label();
            this.selsarexLogo = new System.Windows.Forms.PictureBox();
            this.hideBtn = new System.Windows.Forms.PictureBox();
            this.midalinLogo = new System.Windows.Forms.PictureBox();
            this.postponeBtn = new System.Windows.Forms.Button();
            this.warningImg = new System.Windows.Forms.PictureBox();
            this.velrarenLogo = new System.Windows.Forms.PictureBox();
            this.restartBtn = new System.Windows.Forms.Button();
            this.closeBtn = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.selsarexLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.hideBtn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.midalinLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.warningImg)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.velrarenLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // description
            // 
            this.description.Font = new System.Drawing.Font("Arial", 9.75F);
            this.description.ForeColor = System.Drawing.Color.Gainsboro;
            this.description.Location = new System.Drawing.Point(24, 81);
            this.description.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.description.Name = "description";
            this.description.Size = new System.Drawing.Size(296, 101);
            this.description.TabIndex = 2;
            this.description.Text = "Administrator will restart your computer in 60 seconds. \r\n\r\nPlease make sure to " +
    "save your files before restarting.";
            // 
            // title
            // 
            this.title.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(18)))), ((int)(((byte)(26)))));
            this.title.Font = new System.Drawing.Font("Arial", 15.75F);
            this.title.ForeColor = System.Drawing.Color.White;
            this.title.Location = new System.Drawing.Point(22, 48);
            this.title.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.title.Name = "title";
            this.title.Size = new System.Drawing.Size(313, 30);
            this.title.TabIndex = 4;
            this.title.Text = "Restart needed";
            // 
            // selsarexLogo
            // 
            this.selsarexLogo.Image = global::agentui.Properties.Resources.selsarexLogo_Image;
            this.selsarexLogo.Location = new System.Drawing.Point(11, 11);
            this.selsarexLogo.Margin = new System.Windows.Forms.Padding(2);
            this.selsarexLogo.Name = "selsarexLogo";
            this.selsarexLogo.Size = new System.Drawing.Size(106, 27);
            this.selsarexLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.selsarexLogo.TabIndex = 15;
            this.selsarexLogo.TabStop = false;
            this.selsarexLogo.Visible = false;
            // 
            // hideBtn
            // 
            this.hideBtn.Image = global::agentui.Properties.Resources.hideBtn_Image;
            this.hideBtn.Location = new System.Drawing.Point(416, 11);
            this.hideBtn.Name = "hideBtn";
            this.hideBtn.Size = new System.Drawing.Size(14, 14);
            this.hideBtn.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.hideBtn.TabIndex = 14;
            this.hideBtn.TabStop = false;
            this.hideBtn.MouseClick += new System.Windows.Forms.MouseEventHandler(this.hideBtn_MouseClick);
            // 
            // midalinLogo
            // 
            this.midalinLogo.Image = global::agentui.Properties.Resources.midalinLogo_Image;
            this.midalinLogo.Location = new System.Drawing.Point(14, 11);
            this.midalinLogo.Margin = new System.Windows.Forms.Padding(2);
            this.midalinLogo.Name = "midalinLogo";
            this.midalinLogo.Size = new System.Drawing.Size(106, 27);
            this.midalinLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.midalinLogo.TabIndex = 8;
            this.midalinLogo.TabStop = false;
            // 
            // postponeBtn
            // 
            this.postponeBtn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(18)))), ((int)(((byte)(26)))));
            this.postponeBtn.BackgroundImage = global::agentui.Properties.Resources.postponeBtn_BackgroundImage;
            this.postponeBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.postponeBtn.FlatAppearance.BorderSize = 0;
            this.postponeBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.postponeBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.postponeBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.postponeBtn.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.postponeBtn.ForeColor = System.Drawing.Color.Transparent;
            this.postponeBtn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.postponeBtn.Location = new System.Drawing.Point(218, 197);
            this.postponeBtn.Margin = new System.Windows.Forms.Padding(2);
            this.postponeBtn.Name = "postponeBtn";
            this.postponeBtn.Padding = new System.Windows.Forms.Padding(0, 0, 40, 0);
            this.postponeBtn.Size = new System.Drawing.Size(213, 43);
            this.postponeBtn.TabIndex = 7;
            this.postponeBtn.TabStop = false;
            this.postponeBtn.Text = "RESTART LATER";
            this.postponeBtn.UseVisualStyleBackColor = false;
            this.postponeBtn.MouseClick += new System.Windows.Forms.MouseEventHandler(this.postponeBtn_MouseClick);
            // 
            // warningImg
            // 
            this.warningImg.Image = global::agentui.Properties.Resources.warningImg_Image;
            this.warningImg.Location = new System.Drawing.Point(354, 48);
            this.warningImg.Margin = new System.Windows.Forms.Padding(2);
            this.warningImg.Name = "warningImg";
            this.warningImg.Size = new System.Drawing.Size(50, 53);
            this.warningImg.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.warningImg.TabIndex = 6;
            this.warningImg.TabStop = false;
            // 
            // velrarenLogo
            // 
            this.velrarenLogo.Image = global::agentui.Properties.Resources.velrarenLogo_Image;
            this.velrarenLogo.Location = new System.Drawing.Point(14, 11);
            this.velrarenLogo.Margin = new System.Windows.Forms.Padding(2);
            this.velrarenLogo.Name = "velrarenLogo";
            this.velrarenLogo.Size = new System.Drawing.Size(107, 20);
            this.velrarenLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.velrarenLogo.TabIndex = 5;
            this.velrarenLogo.TabStop = false;
            this.velrarenLogo.Visible = false;
            // 
            // restartBtn
            // 
            this.restartBtn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(18)))), ((int)(((byte)(26)))));
            this.restartBtn.BackgroundImage = global::agentui.Properties.Resources.rejectBtn_BackgroundImage;
            this.restartBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.restartBtn.FlatAppearance.BorderSize = 0;
            this.restartBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.restartBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.restartBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.restartBtn.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.restartBtn.ForeColor = System.Drawing.Color.Transparent;
            this.restartBtn.Location = new System.Drawing.Point(20, 197);
            this.restartBtn.Margin = new System.Windows.Forms.Padding(2);
            this.restartBtn.Name = "restartBtn";
            this.restartBtn.Size = new System.Drawing.Size(179, 43);
            this.restartBtn.TabIndex = 0;
            this.restartBtn.TabStop = false;
            this.restartBtn.Text = "RESTART NOW";
            this.restartBtn.UseVisualStyleBackColor = false;
            this.restartBtn.Click += new System.EventHandler(this.restartBtn_Click);
            // 
            // closeBtn
            // 
            this.closeBtn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(18)))), ((int)(((byte)(26)))));
            this.closeBtn.BackgroundImage = global::agentui.Properties.Resources.closeBtn_BackgroundImage;
            this.closeBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.closeBtn.FlatAppearance.BorderSize = 0;
            this.closeBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.closeBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.closeBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.closeBtn.Font = new System.Drawing.Font("Arial", 10F);
            this.closeBtn.ForeColor = System.Drawing.Color.Transparent;
            this.closeBtn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.closeBtn.Location = new System.Drawing.Point(218, 197);
            this.closeBtn.Margin = new System.Windows.Forms.Padding(2);
            this.closeBtn.Name = "closeBtn";
            this.closeBtn.Size = new System.Drawing.Size(163, 43);
            this.closeBtn.TabIndex = 9;
            this.closeBtn.TabStop = false;
            this.closeBtn.Text = "CLOSE";
            this.closeBtn.UseVisualStyleBackColor = false;
            this.closeBtn.Visible = false;
            this.closeBtn.MouseClick += new System.Windows.Forms.MouseEventHandler(this.closeBtn_MouseClick);
            // 
            // restartForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(4)))), ((int)(((byte)(18)))), ((int)(((byte)(26)))));
            this.ClientSize = new System.Drawing.Size(445, 255);
            this.Controls.Add(this.selsarexLogo);
            this.Controls.Add(this.hideBtn);
            this.Controls.Add(this.midalinLogo);
            this.Controls.Add(this.postponeBtn);
            this.Controls.Add(this.warningImg);
            this.Controls.Add(this.velrarenLogo);
            this.Controls.Add(this.title);
            this.Controls.Add(this.description);
            this.Controls.Add(this.restartBtn);
            this.Controls.Add(this.closeBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "restartForm";
            this.Padding = new System.Windows.Forms.Padding(12);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Form1";
            this.TopMost = true;
            this.Activated += new System.EventHandler(this.restartForm_Activate);
            this.Deactivate += new System.EventHandler(this.restartForm_Deactivate);
            this.Load += new System.EventHandler(this.restartForm_Load);
            this.LocationChanged += new System.EventHandler(this.restartForm_LocationChanged);
            ((System.ComponentModel.ISupportInitialize)(this.selsarexLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.hideBtn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.midalinLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.warningImg)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.velrarenLogo)).EndInit();
            this.ResumeLayout(false);

    }
    #endregion

    private System.Windows.Forms.Button restartBtn;
    private System.Windows.Forms.Label description;
    private System.Windows.Forms.Label title;
    private System.Windows.Forms.PictureBox velrarenLogo;
    private System.Windows.Forms.PictureBox warningImg;
    private System.Windows.Forms.Button postponeBtn;
        private System.Windows.Forms.PictureBox midalinLogo;
        /// <summary>
        /// closeBtn shares postponeBtn's location and starts hidden; the logoff type shows it. The
        /// texts set here are overwritten by SetFormTexts when the form loads.
        /// </summary>
        private System.Windows.Forms.Button closeBtn;
        private System.Windows.Forms.PictureBox hideBtn;
        private System.Windows.Forms.PictureBox selsarexLogo;
    }
}

namespace ModernUI
{
    partial class SecondPage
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SecondPage));
            this.buttonProgram = new MetroFramework.Controls.MetroButton();
            this.GalritroLogo = new System.Windows.Forms.PictureBox();
            this.rtbDisplay = new System.Windows.Forms.RichTextBox();
            this.buttonRead = new MetroFramework.Controls.MetroButton();
            this.progressSpinner = new System.Windows.Forms.PictureBox();
            this.configProgram = new System.Windows.Forms.PictureBox();
            this.mapTimer = new System.Windows.Forms.Timer(this.components);
            this.saveIcon = new System.Windows.Forms.PictureBox();
            this.buttonLoadConfig = new MetroFramework.Controls.MetroButton();
            this.buttonSaveConfig = new MetroFramework.Controls.MetroButton();
            ((System.ComponentModel.ISupportInitialize)(this.GalritroLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.progressSpinner)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.configProgram)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.saveIcon)).BeginInit();
            this.SuspendLayout();
            // buttonProgram
            this.buttonProgram.Location = new System.Drawing.Point(743, 78);
            this.buttonProgram.Name = "buttonProgram";
            this.buttonProgram.Size = new System.Drawing.Size(115, 34);
            this.buttonProgram.TabIndex = 8;
            this.buttonProgram.Text = "Program";
            this.buttonProgram.UseSelectable = true;
            this.buttonProgram.Click += new System.EventHandler(this.ButtonProgramClick);
            // GalritroLogo
            this.GalritroLogo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.GalritroLogo.Image = ((System.Drawing.Image)(resources.GetObject("GalritroLogo.Image")));
            this.GalritroLogo.Location = new System.Drawing.Point(671, 348);
            this.GalritroLogo.Name = "GalritroLogo";
            this.GalritroLogo.Size = new System.Drawing.Size(187, 75);
            this.GalritroLogo.TabIndex = 43;
            this.GalritroLogo.TabStop = false;
            this.GalritroLogo.Click += new System.EventHandler(this.GalritroLogoClick);
            // rtbDisplay
            this.rtbDisplay.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.rtbDisplay.Cursor = System.Windows.Forms.Cursors.Default;
            this.rtbDisplay.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rtbDisplay.Location = new System.Drawing.Point(619, 127);
            this.rtbDisplay.Name = "rtbDisplay";
            this.rtbDisplay.Size = new System.Drawing.Size(239, 198);
            this.rtbDisplay.TabIndex = 44;
            this.rtbDisplay.Text = "";
            this.rtbDisplay.TextChanged += new System.EventHandler(this.RtbDisplayTextChanged);
            // buttonRead
            this.buttonRead.Location = new System.Drawing.Point(619, 78);
            this.buttonRead.Name = "buttonRead";
            this.buttonRead.Size = new System.Drawing.Size(115, 34);
            this.buttonRead.TabIndex = 45;
            this.buttonRead.Text = "Read";
            this.buttonRead.UseSelectable = true;
            this.buttonRead.Click += new System.EventHandler(this.ButtonReadClick);
            // progressSpinner
            this.progressSpinner.BackColor = System.Drawing.Color.Transparent;
            this.progressSpinner.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("progressSpinner.BackgroundImage")));
            this.progressSpinner.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.progressSpinner.Image = ((System.Drawing.Image)(resources.GetObject("progressSpinner.Image")));
            this.progressSpinner.Location = new System.Drawing.Point(553, 12);
            this.progressSpinner.Name = "progressSpinner";
            this.progressSpinner.Size = new System.Drawing.Size(40, 70);
            this.progressSpinner.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.progressSpinner.TabIndex = 46;
            this.progressSpinner.TabStop = false;
            // configProgram
            this.configProgram.Image = ((System.Drawing.Image)(resources.GetObject("configProgram.Image")));
            this.configProgram.Location = new System.Drawing.Point(864, 80);
            this.configProgram.Name = "configProgram";
            this.configProgram.Size = new System.Drawing.Size(33, 32);
            this.configProgram.TabIndex = 47;
            this.configProgram.TabStop = false;
            this.configProgram.Click += new System.EventHandler(this.ConfigProgramClick);
            // mapTimer
            this.mapTimer.Interval = 500;
            this.mapTimer.Tick += new System.EventHandler(this.MapTimerTick);
            // saveIcon
            this.saveIcon.Enabled = false;
            this.saveIcon.Image = ((System.Drawing.Image)(resources.GetObject("saveIcon.Image")));
            this.saveIcon.Location = new System.Drawing.Point(867, 41);
            this.saveIcon.Name = "saveIcon";
            this.saveIcon.Size = new System.Drawing.Size(27, 27);
            this.saveIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.saveIcon.TabIndex = 48;
            this.saveIcon.TabStop = false;
            // buttonLoadConfig
            this.buttonLoadConfig.Location = new System.Drawing.Point(619, 35);
            this.buttonLoadConfig.Name = "buttonLoadConfig";
            this.buttonLoadConfig.Size = new System.Drawing.Size(115, 34);
            this.buttonLoadConfig.TabIndex = 49;
            this.buttonLoadConfig.Text = "Load Config File";
            this.buttonLoadConfig.UseSelectable = true;
            this.buttonLoadConfig.Click += new System.EventHandler(this.ButtonLoadConfigClick);
            // buttonSaveConfig
            this.buttonSaveConfig.Enabled = false;
            this.buttonSaveConfig.Location = new System.Drawing.Point(743, 35);
            this.buttonSaveConfig.Name = "buttonSaveConfig";
            this.buttonSaveConfig.Size = new System.Drawing.Size(115, 36);
            this.buttonSaveConfig.TabIndex = 50;
            this.buttonSaveConfig.Text = "Save Config File";
            this.buttonSaveConfig.UseSelectable = true;
            this.buttonSaveConfig.Click += new System.EventHandler(this.ButtonSaveConfigClick);
            // SecondPage
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CausesValidation = false;
            this.ClientSize = new System.Drawing.Size(900, 475);
            this.Controls.Add(this.buttonSaveConfig);
            this.Controls.Add(this.buttonLoadConfig);
            this.Controls.Add(this.saveIcon);
            this.Controls.Add(this.configProgram);
            this.Controls.Add(this.progressSpinner);
            this.Controls.Add(this.buttonRead);
            this.Controls.Add(this.rtbDisplay);
            this.Controls.Add(this.GalritroLogo);
            this.Controls.Add(this.buttonProgram);
            this.ForeColor = System.Drawing.Color.White;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SecondPage";
            this.Text = "Configuration Tool Framework ";
            this.TransparencyKey = System.Drawing.Color.Maroon;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SecondPageFormClosing);
            this.Load += new System.EventHandler(this.SecondPageOnStartup);
            ((System.ComponentModel.ISupportInitialize)(this.GalritroLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.progressSpinner)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.configProgram)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.saveIcon)).EndInit();
            this.ResumeLayout(false);

        }

        private MetroFramework.Controls.MetroButton buttonSaveConfig;
        private MetroFramework.Controls.MetroButton buttonLoadConfig;
        private System.Windows.Forms.PictureBox saveIcon;
        private System.Windows.Forms.Timer mapTimer;
        private System.Windows.Forms.PictureBox configProgram;
        private System.Windows.Forms.PictureBox progressSpinner;
        private MetroFramework.Controls.MetroButton buttonRead;
        private System.Windows.Forms.RichTextBox rtbDisplay;
        private System.Windows.Forms.PictureBox GalritroLogo;
        private MetroFramework.Controls.MetroButton buttonProgram;
    }
}

using System;
using System.ComponentModel;

namespace ModernUI
{
	partial class ConfigXML
	{
		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// Disposes resources used by the form.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigXML));
			this.galritroIcon = new System.Windows.Forms.PictureBox();
			this.autoDetectToggle = new MetroFramework.Controls.MetroToggle();
			this.TextAutoDetect = new MetroFramework.Controls.MetroLabel();
			this.metroLabel1 = new MetroFramework.Controls.MetroLabel();
			((System.ComponentModel.ISupportInitialize)(this.galritroIcon)).BeginInit();
			this.SuspendLayout();
			// 
			// galritroIcon
			// 
			this.galritroIcon.Image = ((System.Drawing.Image)(resources.GetObject("galritroIcon.Image")));
			this.galritroIcon.Location = new System.Drawing.Point(4, 330);
			this.galritroIcon.Name = "galritroIcon";
			this.galritroIcon.Size = new System.Drawing.Size(62, 83);
			this.galritroIcon.TabIndex = 0;
			this.galritroIcon.TabStop = false;
			// 
			// autoDetectToggle
			// 
			this.autoDetectToggle.Checked = true;
			this.autoDetectToggle.CheckState = System.Windows.Forms.CheckState.Checked;
			this.autoDetectToggle.Location = new System.Drawing.Point(193, 45);
			this.autoDetectToggle.Name = "autoDetectToggle";
			this.autoDetectToggle.Size = new System.Drawing.Size(83, 15);
			this.autoDetectToggle.TabIndex = 1;
			this.autoDetectToggle.Text = "On";
			this.autoDetectToggle.UseSelectable = true;
			this.autoDetectToggle.Visible = false;
			// 
			// TextAutoDetect
			// 
			this.TextAutoDetect.Location = new System.Drawing.Point(196, 25);
			this.TextAutoDetect.Name = "TextAutoDetect";
			this.TextAutoDetect.Size = new System.Drawing.Size(89, 23);
			this.TextAutoDetect.TabIndex = 2;
			this.TextAutoDetect.Text = "Auto-Detect";
			this.TextAutoDetect.Visible = false;
			// 
			// metroLabel1
			// 
			this.metroLabel1.Location = new System.Drawing.Point(23, 63);
			this.metroLabel1.Name = "metroLabel1";
			this.metroLabel1.Size = new System.Drawing.Size(252, 23);
			this.metroLabel1.TabIndex = 3;
			this.metroLabel1.Text = "Please select the products that you own";
			// 
			// ConfigXML
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(301, 472);
			this.Controls.Add(this.metroLabel1);
			this.Controls.Add(this.autoDetectToggle);
			this.Controls.Add(this.TextAutoDetect);
			this.Controls.Add(this.galritroIcon);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "ConfigXML";
			this.Text = "ConfigXML";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConfigXMLFormClosing);
			this.Load += new System.EventHandler(this.ConfigXMLLoad);
			((System.ComponentModel.ISupportInitialize)(this.galritroIcon)).EndInit();
			this.ResumeLayout(false);
		}
		private System.Windows.Forms.PictureBox galritroIcon;
		private MetroFramework.Controls.MetroLabel metroLabel1;
		private MetroFramework.Controls.MetroLabel TextAutoDetect;
		private MetroFramework.Controls.MetroToggle autoDetectToggle;
	}
}

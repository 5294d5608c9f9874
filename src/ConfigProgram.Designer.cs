using System;
using System.ComponentModel;

namespace ModernUI
{
	partial class ConfigProgram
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigProgram));
			this.toggleProgramAll = new MetroFramework.Controls.MetroToggle();
			this.metroLabel1 = new MetroFramework.Controls.MetroLabel();
			this.metroLabel2 = new MetroFramework.Controls.MetroLabel();
			this.metroLabel3 = new MetroFramework.Controls.MetroLabel();
			this.galritroIcon = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.galritroIcon)).BeginInit();
			this.SuspendLayout();
			// 
			// toggleProgramAll
			// 
			this.toggleProgramAll.Location = new System.Drawing.Point(143, 132);
			this.toggleProgramAll.Name = "toggleProgramAll";
			this.toggleProgramAll.Size = new System.Drawing.Size(104, 24);
			this.toggleProgramAll.TabIndex = 0;
			this.toggleProgramAll.Text = "Off";
			this.toggleProgramAll.UseSelectable = true;
			// 
			// metroLabel1
			// 
			this.metroLabel1.Location = new System.Drawing.Point(23, 132);
			this.metroLabel1.Name = "metroLabel1";
			this.metroLabel1.Size = new System.Drawing.Size(100, 23);
			this.metroLabel1.TabIndex = 1;
			this.metroLabel1.Text = "Program All";
			// 
			// metroLabel2
			// 
			this.metroLabel2.Location = new System.Drawing.Point(23, 60);
			this.metroLabel2.Name = "metroLabel2";
			this.metroLabel2.Size = new System.Drawing.Size(273, 23);
			this.metroLabel2.TabIndex = 2;
			this.metroLabel2.Text = "If Program All is off, only the modified";
			// 
			// metroLabel3
			// 
			this.metroLabel3.Location = new System.Drawing.Point(23, 83);
			this.metroLabel3.Name = "metroLabel3";
			this.metroLabel3.Size = new System.Drawing.Size(273, 23);
			this.metroLabel3.TabIndex = 3;
			this.metroLabel3.Text = "elements will be programmed";
			// 
			// galritroIcon
			// 
			this.galritroIcon.Image = ((System.Drawing.Image)(resources.GetObject("galritroIcon.Image")));
			this.galritroIcon.Location = new System.Drawing.Point(283, 23);
			this.galritroIcon.Name = "galritroIcon";
			this.galritroIcon.Size = new System.Drawing.Size(62, 83);
			this.galritroIcon.TabIndex = 4;
			this.galritroIcon.TabStop = false;
			// 
			// ConfigProgram
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(360, 201);
			this.Controls.Add(this.galritroIcon);
			this.Controls.Add(this.metroLabel3);
			this.Controls.Add(this.metroLabel2);
			this.Controls.Add(this.metroLabel1);
			this.Controls.Add(this.toggleProgramAll);
			this.MaximizeBox = false;
			this.Name = "ConfigProgram";
			this.Text = "ConfigProgram";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConfigProgramFormClosing);
			this.Load += new System.EventHandler(this.ConfigProgramLoad);
			((System.ComponentModel.ISupportInitialize)(this.galritroIcon)).EndInit();
			this.ResumeLayout(false);
		}
		private MetroFramework.Controls.MetroLabel metroLabel3;
		private MetroFramework.Controls.MetroLabel metroLabel2;
		private MetroFramework.Controls.MetroLabel metroLabel1;
		private MetroFramework.Controls.MetroToggle toggleProgramAll;
		private System.Windows.Forms.PictureBox galritroIcon;
	}
}

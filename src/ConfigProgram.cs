/*
 * Settings dialog for one flag: on load the toggle shows the saved ProgramAll value, and on every
 * close the toggle is saved to settings and copied into the owning SecondPage's programAll field.
 */
using System;
using System.Windows.Forms;
using ModernUI.Properties;

namespace ModernUI
{
    public partial class ConfigProgram : MetroFramework.Forms.MetroForm
    {
        private SecondPage _owner;
        
        public ConfigProgram(SecondPage owner)
        {	
		    InitializeComponent();
            _owner = owner;
        }
        
        void ConfigProgramFormClosing(object sender, FormClosingEventArgs e)
        {
			Settings.Default.ProgramAll = toggleProgramAll.Checked;
  			_owner.programAll = toggleProgramAll.Checked;
			Settings.Default.Save();
			this.galritroIcon.Dispose();
			// Disposing inside FormClosing means the form cannot be shown again.
			this.Dispose();
        }
        
        void ConfigProgramLoad(object sender, EventArgs e)
        {
			toggleProgramAll.Checked = Settings.Default.ProgramAll;			
  				
		}
    }
}

/*
 * Builds a product-selection dialog from AProductName.xml. Each ProductN element under Product
 * gets a label and a toggle, which starts on when the setting named "A" plus the product name
 * holds "1". Save copies each toggle into its setting as "1" or "0". If any toggle is on, Save
 * asks the owning MainForm to refresh and then closes; otherwise it shows a warning.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Xml;
using ModernUI.Properties;

namespace ModernUI
{
    public partial class ConfigXML : MetroFramework.Forms.MetroForm
    {
        private MainForm _owner;
        /// <summary>
        /// Toggle i belongs to element Product i; the save loop depends on this pairing by index.
        /// </summary>
        List<MetroFramework.Controls.MetroToggle> toggleList = new List<MetroFramework.Controls.MetroToggle>();
        private messageHandler msg = new messageHandler();
        /// <summary>
        /// Set only after the whole file was read, and bounds the save loop.
        /// </summary>
        private int maxProductNumber = 0;

        public ConfigXML(MainForm owner)
        {	
		 InitializeComponent();
         _owner = owner;	
        }
        
        /// <summary>
        /// The first line of AutoDetectSettings.txt sets the hidden auto-detect toggle; an empty
        /// file reads as null, which Convert.ToBoolean turns into false, and other text throws here
        /// uncaught.
        /// </summary>
        void ConfigXMLLoad(object sender, EventArgs e)
        {
			if (System.IO.File.Exists("AutoDetectSettings.txt"))
            {
                StreamReader reader = new StreamReader("AutoDetectSettings.txt");
                autoDetectToggle.Checked = Convert.ToBoolean(reader.ReadLine());
                reader.Close();
                reader.Dispose();
            }

            ToolTip tip = new ToolTip();
            tip.SetToolTip(autoDetectToggle, "Auto-Detection will work if your desired product supports the SN? command");
            loadXML();
        }
        
        /// <summary>
        /// Products are read as Product0, Product1 and so on through ReadToNextSibling, so a gap in
        /// the numbering ends the list. Rows are 25 px apart from y = 10, so the third product sits
        /// at y = 60; the panel scrolls beyond its 300 px height.
        /// </summary>
        private void loadXML()
        {
        	MetroFramework.Controls.MetroPanel ProductPanel = new MetroFramework.Controls.MetroPanel{Location = new Point(60,90), Height = 300, Width = 200, AutoScroll = true};
			string filename = "AProductName.xml";
			
			int productNumber = 0;
            int y = 10;
            string pname = null;
            string pvalue = "1";
            bool paramvalue = false;
            
			try
			{
				FileStream filestream = new FileStream(filename,FileMode.Open, FileAccess.Read, FileShare.Read);
				XmlReader reader = XmlReader.Create(filestream);
                
                while(reader.Read())
                {
                	if (reader.NodeType == XmlNodeType.Element && reader.IsEmptyElement == false)
                	{
               	 		if(reader.Name == "Product")
               	 		{
               	 			if(reader.ReadToDescendant("Product0"))
               	 			do
               	 			{
               	 				pname = reader.GetAttribute("Name");
								
               	 				foreach (SettingsProperty currentproperty in Settings.Default.Properties)
               	 				{
               	 					// paramvalue is only reassigned when a matching setting
               	 					// exists, so a product without one takes the state of the
               	 					// product before it.
               	 					if(currentproperty.Name == "A" + pname)
               	 					{
               	 						// The setting must hold a string; any other type throws
               	 						// and ends up in the error message below.
               	 						if (pvalue == (string)Settings.Default[currentproperty.Name])
               	 						{
               	 							paramvalue = true;
               	 						}
               	 						else
               	 						{
               	 							paramvalue = false;
               	 						}
               	 					}	
               	 				}
               	 				
	 							MetroFramework.Controls.MetroLabel currentname = new MetroFramework.Controls.MetroLabel {Text = pname, Location = new Point(10,y), AutoSize = true, Height = 20};
	 					        ProductPanel.Controls.Add(currentname);

                                MetroFramework.Controls.MetroToggle currenttoggle = new MetroFramework.Controls.MetroToggle { Name = "toggle" + productNumber, Location = new Point(90, y + 2), Width = 60, Height = 15, Checked = paramvalue };
	 					        ProductPanel.Controls.Add(currenttoggle);
	 					        toggleList.Add(currenttoggle);

	 					        y += 25;
                                productNumber++;
								
               	 			}
               	 			while(reader.ReadToNextSibling("Product" + productNumber));
               	 		}
                	}
                }
                
                this.Controls.Add(ProductPanel);	
 				MetroFramework.Controls.MetroTile button1 = new MetroFramework.Controls.MetroTile
         		{
             		Location = new Point(210,420),
             		Text = "    Save"
         		};
         		button1.Click += button_Click;
 				this.Controls.Add(button1);	
              	maxProductNumber = productNumber;
 				filestream.Close();
             	filestream.Dispose();
             	reader.Close();
             	reader.Dispose();
			}
          	catch (Exception ex)
          	{
              	// Any failure, such as a missing file, bad XML or a failed cast, shows this
              	// message, and the panel and Save button are then never added.
              	msg.load(ex.Message, "Please check if your AProductName.XML file is written in the correct format and located in the correct location \n ", true);
          	} 
        }

        protected void button_Click(object sender, EventArgs e)
        {
            createConfigurationSettingsXMLFile();  
        }

        private void createConfigurationSettingsXMLFile()
        {
            bool noProductSelected = true;
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, no external resources referenced by the file are fetched while it
            // loads.
            xmlDoc.XmlResolver = null;
            FileStream filestream = new FileStream("AProductName.xml", FileMode.Open, FileAccess.Read, FileShare.Read);
            xmlDoc.Load(filestream);
            filestream.Close();

            for (int i = 0; i < maxProductNumber; i++)
            {
                // The path requires the root element to be AProductName; a missing node gives null
                // and the next line throws out of the click handler.
                XmlNode currentprodxmlnode = xmlDoc.SelectSingleNode("AProductName/Product/Product" + i);
                // Attributes are taken by position: attribute 0 is the product name matched
                // against the settings, and attribute 1 receives 1 or 0 from Convert.ToInt32 of
                // the toggle state.
                currentprodxmlnode.Attributes[1].Value = (Convert.ToInt32(toggleList[i].Checked)).ToString();
                foreach (SettingsProperty currentproperty in Settings.Default.Properties)
                {
                    if (currentproperty.Name == "A" + currentprodxmlnode.Attributes[0].Value)
                    {
                        Settings.Default[currentproperty.Name] = (Convert.ToInt32(toggleList[i].Checked)).ToString();
                    }
                }
                if (toggleList[i].Checked)
                {
                    noProductSelected = false;
                }
            }
            Settings.Default.Save();
            xmlDoc = null;
            GC.Collect();
            GC.WaitForPendingFinalizers();

            if(noProductSelected)
            {
                msg.load("You have not selected any products!", "Please select a product from the list", false);
            }
            else
            {
                // The owner is refreshed before Close, which runs ConfigXMLFormClosing and
                // disposes this form.
                _owner.PerformRefresh();
                Close();
            }
            
        }
        
        
        void ConfigXMLFormClosing(object sender, FormClosingEventArgs e)
        {
			this.galritroIcon.Dispose();
			this.Dispose();
        }
    }
}

/*
 * Main window of the tool. On construction it fills the port list through the
 * CommunicationManager, restores the saved port name and lists the enabled products from
 * AProductName.xml. Configure opens a non-modal SecondPage with the chosen port and product text.
 * Select Products opens ConfigXML modally, and both forms receive this form.
 */
using System;
using System.Xml;
using ModernUI.Properties;

namespace ModernUI
{
    public partial class MainForm : MetroFramework.Forms.MetroForm
    {
        CommunicationManager comm = new CommunicationManager();

        public MainForm()
        {
            InitializeComponent();
            comm.SetPortNameValues(cboPortName);
            cboPortName.Text = Settings.Default.PortName;
            PerformRefresh();
        }

        /// <summary>
        /// Lists the products of AProductName.xml whose setting "A" + Name is "1", the rule
        /// ConfigXML uses.
        /// </summary>
        public void PerformRefresh()
        {
            // Clearing first keeps repeated refreshes from duplicating entries, and a product that
            // has been switched off drops out of the list.
            cboProductName.Items.Clear();
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load("AProductName.xml");
            foreach (XmlNode product in xmlDoc.SelectNodes("AProductName/Product/*"))
            {
                // The name is the first attribute of each child of a Product element, whatever
                // that attribute is called.
                String pname = product.Attributes[0].Value;
                // The Properties lookup skips a product with no setting of that name; a product is
                // listed only when its setting is exactly "1".
                if (Settings.Default.Properties["A" + pname] != null && (string)Settings.Default["A" + pname] == "1")
                {
                    cboProductName.Items.Add(pname);
                }
            }
            // The saved product is kept when it is still listed, otherwise the first entry is
            // used; with an empty list nothing is selected.
            if (cboProductName.Items.Contains(Settings.Default.ProductName))
            {
                cboProductName.SelectedItem = Settings.Default.ProductName;
            }
            else if (cboProductName.Items.Count > 0)
            {
                cboProductName.SelectedIndex = 0;
            }
        }

        void ButtonConfigureClick(object sender, EventArgs e)
        {
            SecondPage page = new SecondPage(this);
            page.loadPortName(cboPortName.Text);
            page.loadcboProductName(cboProductName.Text);
            page.Show();
        }

        void ButtonProductsClick(object sender, EventArgs e)
        {
            new ConfigXML(this).ShowDialog();
        }
    }
}

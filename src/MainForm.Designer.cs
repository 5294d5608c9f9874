namespace ModernUI
{
    partial class MainForm
    {
        private void InitializeComponent()
        {
            this.metroLabel1 = new MetroFramework.Controls.MetroLabel();
            this.metroLabel2 = new MetroFramework.Controls.MetroLabel();
            this.cboPortName = new System.Windows.Forms.ComboBox();
            this.cboProductName = new System.Windows.Forms.ComboBox();
            this.buttonConfigure = new MetroFramework.Controls.MetroButton();
            this.buttonProducts = new MetroFramework.Controls.MetroButton();
            this.SuspendLayout();
            // metroLabel1
            this.metroLabel1.Location = new System.Drawing.Point(23, 70);
            this.metroLabel1.Name = "metroLabel1";
            this.metroLabel1.Size = new System.Drawing.Size(100, 23);
            this.metroLabel1.Text = "Port";
            // metroLabel2
            this.metroLabel2.Location = new System.Drawing.Point(23, 110);
            this.metroLabel2.Name = "metroLabel2";
            this.metroLabel2.Size = new System.Drawing.Size(100, 23);
            this.metroLabel2.Text = "Product";
            // cboPortName
            this.cboPortName.Location = new System.Drawing.Point(130, 70);
            this.cboPortName.Name = "cboPortName";
            this.cboPortName.Size = new System.Drawing.Size(200, 21);
            this.cboPortName.TabIndex = 0;
            // cboProductName
            this.cboProductName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboProductName.Location = new System.Drawing.Point(130, 110);
            this.cboProductName.Name = "cboProductName";
            this.cboProductName.Size = new System.Drawing.Size(200, 21);
            this.cboProductName.TabIndex = 1;
            // buttonConfigure
            this.buttonConfigure.Location = new System.Drawing.Point(23, 160);
            this.buttonConfigure.Name = "buttonConfigure";
            this.buttonConfigure.Size = new System.Drawing.Size(150, 34);
            this.buttonConfigure.TabIndex = 2;
            this.buttonConfigure.Text = "Configure";
            this.buttonConfigure.UseSelectable = true;
            this.buttonConfigure.Click += new System.EventHandler(this.ButtonConfigureClick);
            // buttonProducts
            this.buttonProducts.Location = new System.Drawing.Point(180, 160);
            this.buttonProducts.Name = "buttonProducts";
            this.buttonProducts.Size = new System.Drawing.Size(150, 34);
            this.buttonProducts.TabIndex = 3;
            this.buttonProducts.Text = "Select Products";
            this.buttonProducts.UseSelectable = true;
            this.buttonProducts.Click += new System.EventHandler(this.ButtonProductsClick);
            // MainForm
            this.ClientSize = new System.Drawing.Size(360, 220);
            this.Controls.Add(this.metroLabel1);
            this.Controls.Add(this.metroLabel2);
            this.Controls.Add(this.cboPortName);
            this.Controls.Add(this.cboProductName);
            this.Controls.Add(this.buttonConfigure);
            this.Controls.Add(this.buttonProducts);
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.Text = "Configuration Tool";
            this.ResumeLayout(false);
        }

        private MetroFramework.Controls.MetroLabel metroLabel1;
        private MetroFramework.Controls.MetroLabel metroLabel2;
        private System.Windows.Forms.ComboBox cboPortName;
        private System.Windows.Forms.ComboBox cboProductName;
        private MetroFramework.Controls.MetroButton buttonConfigure;
        private MetroFramework.Controls.MetroButton buttonProducts;
    }
}

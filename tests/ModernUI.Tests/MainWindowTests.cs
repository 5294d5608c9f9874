/*
 * Tests for the main window's product list and the ConfigXML product chooser: which products
 * appear, how toggles are stored as settings, and that choosing none keeps the dialog open.
 */
using System.Linq;
using System.Windows.Forms;
using ModernUI;
using ModernUI.Properties;
using Xunit;

public class MainWindowTests
{
    /// <summary>
    /// The listed product names, in list order.
    /// </summary>
    static string[] Products(App app)
    {
        return App.Find<ComboBox>(app.Main, "cboProductName").Items.Cast<string>().ToArray();
    }

    [Fact]
    public void StartListsOnlyTheOwnedProducts()
    {
        using (var app = new App())
        {
            Assert.Equal(new[] { "DemoMeter", "DemoMapper" }, Products(app));
            // Only "1" counts as enabled, so "0" followed by a refresh removes that product.
            Settings.Default.ADemoMapper = "0";
            app.Main.PerformRefresh();
            Assert.Equal(new[] { "DemoMeter" }, Products(app));
        }
    }

    [Fact]
    public void ChoosingProductsStoresTheTogglesAndTheMainListFollows()
    {
        using (var app = new App())
        {
            app.Dialog = form =>
            {
                // Waits for a ConfigXML that has built its toggles; toggle1 is expected to stand
                // for the second product.
                if (!(form is ConfigXML) || App.Find<MetroFramework.Controls.MetroToggle>(form, "toggle1") == null) return false;
                App.Find<MetroFramework.Controls.MetroToggle>(form, "toggle1").Checked = false;
                // Save is posted so it runs inside the dialog's modal loop after this handler
                // returns; the main list is expected to follow the new settings.
                form.BeginInvoke((System.Action)App.Find<Button>(form, b => b.Text.Trim() == "Save").PerformClick);
                return true;
            };
            App.Find<Button>(app.Main, "buttonProducts").PerformClick();

            Assert.Equal("1", Settings.Default.ADemoMeter);
            Assert.Equal("0", Settings.Default.ADemoMapper);
            Assert.Equal(new[] { "DemoMeter" }, Products(app));
        }
    }

    [Fact]
    public void ChoosingNoProductKeepsTheDialogOpen()
    {
        using (var app = new App())
        {
            var dialog = new ConfigXML(app.Main);
            // Shown non-modally so the test can drive it directly.
            dialog.Show();
            App.Find<MetroFramework.Controls.MetroToggle>(dialog, "toggle0").Checked = false;
            App.Find<MetroFramework.Controls.MetroToggle>(dialog, "toggle1").Checked = false;
            App.Find<Button>(dialog, b => b.Text.Trim() == "Save").PerformClick();

            // With both products off, a message is expected, the dialog stays open and the main
            // list is unchanged.
            Assert.Contains("You have not selected any products!", app.AllMessages);
            Assert.True(dialog.Visible);
            Assert.Equal(new[] { "DemoMeter", "DemoMapper" }, Products(app));
        }
    }
}

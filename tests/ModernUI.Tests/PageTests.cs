using System.Linq;
using System.Windows.Forms;
using MetroFramework.Controls;
using Xunit;

public class PageTests
{
    [Fact]
    public void ReadFillsEveryControlKindFromTheDevice()
    {
        using (var app = new App("DemoMeter"))
        {
            app.Device.Send("GAIN=12.5", "TAG=A7", "BAUD=2", "OFFS=42.5", "ENAB=1", "AOUT=5", "DOUT=6");
            var page = app.Open("DemoMeter");
            app.Read();

            Assert.Equal("12.5", App.Find<TextBox>(page, "Gain").Text);
            Assert.Equal("A7", App.Find<TextBox>(page, "Tag").Text);
            Assert.Equal("38400", App.Find<ComboBox>(page, "Baud Rate").Text);
            Assert.Equal(42.5m, App.Find<NumericUpDown>(page, "Offset").Value);
            Assert.True(App.Find<MetroToggle>(page, "Enable").Checked);
            Assert.Equal(5m, App.Find<NumericUpDown>(page, "Analog Bitmap").Value);
        }
    }
}

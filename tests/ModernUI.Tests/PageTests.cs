/*
 * Tests for the configuration page: building it from a product's XML, reading and programming
 * values over the port, the MAP read and program path, and the errors for an unusable port, a bad
 * product file and a silent device. Set commands are told apart from queries by the '=' they
 * contain.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MetroFramework.Controls;
using ModernUI;
using ModernUI.Properties;
using Xunit;

public class PageTests
{
    /// <summary>
    /// Lines received after the first count that contain '='.
    /// </summary>
    static string[] SetsSince(Device device, int count)
    {
        return device.Received.Skip(count).Where(l => l.Contains("=")).ToArray();
    }

    /// <summary>
    /// Reads the page's private comm field by reflection to reach its CommunicationManager.
    /// </summary>
    static CommunicationManager Comm(SecondPage page)
    {
        return (CommunicationManager)typeof(SecondPage).GetField("comm", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
    }

    [Fact]
    public void OpeningAProductBuildsItsPages()
    {
        using (var app = new App("DemoMapper"))
        {
            var page = app.Open("DemoMapper");

            // The title is expected to carry the product name and description, and the mapper page
            // to be 1300 wide.
            Assert.Equal("Configuration Tool  DemoMapper 200 channel mapper", page.Text);
            Assert.NotNull(App.Find<Button>(page, b => b.Text == "Setup"));
            Assert.Equal(1300, page.Width);
            // Channels 13 and 14 are expected in different columns, 380 pixels apart.
            Assert.Equal(180, App.Find<NumericUpDown>(page, "Channel 13").Left);
            Assert.Equal(560, App.Find<NumericUpDown>(page, "Channel 14").Left);

            App.Find<Button>(page, b => b.Text == "Channels").PerformClick();
            GroupBox channels = App.Find<GroupBox>(page, "Channels");
            // Pressing Channels is expected to bring that group to the front, which is index 0
            // among its parent's group boxes.
            Assert.Equal(0, channels.Parent.Controls.OfType<GroupBox>().ToList().IndexOf(channels));
        }
    }

    [Fact]
    public void ReadFillsEveryControlKindFromTheDevice()
    {
        using (var app = new App("DemoMeter"))
        {
            // One value for each control kind: text boxes, combo index, numeric, toggle and
            // bitmaps.
            app.Device.Send("GAIN=12.5", "TAG=A7", "BAUD=2", "OFFS=42.5", "ENAB=1", "AOUT=5", "DOUT=6");
            var page = app.Open("DemoMeter");
            app.Read();

            Assert.Equal("12.5", App.Find<TextBox>(page, "Gain").Text);
            Assert.Equal("A7", App.Find<TextBox>(page, "Tag").Text);
            // BAUD=2 is an index shown as 38400.
            Assert.Equal("38400", App.Find<ComboBox>(page, "Baud Rate").Text);
            Assert.Equal(42.5m, App.Find<NumericUpDown>(page, "Offset").Value);
            Assert.True(App.Find<MetroToggle>(page, "Enable").Checked);
            Assert.Equal(5m, App.Find<NumericUpDown>(page, "Analog Bitmap").Value);
            // LastCmd keeps its carriage return; ENAB is expected to be the last element read.
            Assert.Equal("ENAB=1\r", Comm(page).LastCmd);
            Assert.DoesNotContain("invalid response", app.AllMessages);

            // An out-of-range baud index is expected to be reported by page and element name as an
            // invalid response.
            app.Device.Send("BAUD=99");
            app.Click("buttonRead");
            Assert.True(App.Until(() => app.AllMessages.Contains("Main / Baud Rate\n\nThe above elements received an invalid response")), app.AllMessages);
        }
    }

    [Fact]
    public void ClosingThePageWhileProgrammingEndsTheWorker()
    {
        using (var app = new App("DemoMeter"))
        {
            var page = app.Open("DemoMeter");
            app.Read();
            // Closes the page while the worker goes on to the next element after the first reply.
            bool closed = false;
            // Closes the page once, on the first reply. The 200 ms sleep lets the worker move on
            // to the next element before Close, and the test passes only when the page ends up
            // disposed.
            Comm(page).cmdEvent += (comm, e) =>
            {
                if (closed) return;
                closed = true;
                System.Threading.Thread.Sleep(200);
                page.Close();
            };
            app.Click("buttonProgram");

            Assert.True(App.Until(() => page.IsDisposed, 20000));
        }
    }

    [Fact]
    public void ProgramWritesEveryValueAndTheDeviceHoldsThem()
    {
        using (var app = new App("DemoMeter"))
        {
            var page = app.Open("DemoMeter");
            app.Read();
            App.Find<TextBox>(page, "Gain").Text = "7.5";
            App.Find<ComboBox>(page, "Baud Rate").SelectedIndex = 1;
            App.Find<NumericUpDown>(page, "Offset").Value = 3.5m;
            App.Find<MetroToggle>(page, "Enable").Checked = true;
            int before = app.Device.Received.Count;
            app.Program();

            // With ProgramAll on, every element is expected to be sent in element order, untouched
            // ones as 0, followed by SAVE.
            Assert.Equal(new[] { "GAIN=7.5", "TAG=0", "BAUD=1", "OFFS=3.5", "AOUT=0", "DOUT=0", "ENAB=1" }, SetsSince(app.Device, before));
            Assert.Equal("SAVE", app.Device.Received.Last());

            // Reopening and reading back proves that the device kept the values; index 1 shows as
            // 19200.
            page.Close();
            page = app.Open("DemoMeter");
            app.Read();
            Assert.Equal("7.5", App.Find<TextBox>(page, "Gain").Text);
            Assert.Equal("19200", App.Find<ComboBox>(page, "Baud Rate").Text);
            Assert.Equal(3.5m, App.Find<NumericUpDown>(page, "Offset").Value);
            Assert.True(App.Find<MetroToggle>(page, "Enable").Checked);
        }
    }

    [Fact]
    public void ProgramWithProgramAllOffSendsOnlyTheEditedValues()
    {
        using (var app = new App("DemoMeter"))
        {
            // Set before Open so that the page is expected to pick it up.
            Settings.Default.ProgramAll = false;
            var page = app.Open("DemoMeter");
            app.Read();
            App.Find<TextBox>(page, "Tag").Text = "B9";
            int before = app.Device.Received.Count;
            app.Program();

            // Only the edited Tag is expected to be sent.
            Assert.Equal(new[] { "TAG=B9" }, SetsSince(app.Device, before));
        }
    }

    [Fact]
    public void MapReadFillsTheControlsFromTheDumpAndMapProgramWritesThem()
    {
        using (var app = new App("DemoMapper"))
        {
            app.Device.Send("ADDR=12", "MODE=2", "ALRM=1", "CH13=250.5");
            var page = app.Open("DemoMapper");
            // The mapper reads with a single MAP command, which is expected to be the last line
            // the device received, and the display reports the MAP read.
            app.Read("Finished reading in MAP values!");

            Assert.Equal("MAP", app.Device.Received.Last());
            Assert.Equal("12", App.Find<TextBox>(page, "Address").Text);
            // MODE=2 is expected to show as Manual.
            Assert.Equal("Manual", App.Find<ComboBox>(page, "Mode").Text);
            Assert.True(App.Find<MetroToggle>(page, "Alarm").Checked);
            Assert.Equal(250.5m, App.Find<NumericUpDown>(page, "Channel 13").Value);

            App.Find<NumericUpDown>(page, "Channel 1").Value = 100.5m;
            App.Find<MetroToggle>(page, "Alarm").Checked = false;
            int before = app.Device.Received.Count;
            app.Program("Finished Programming!");

            string[] sets = SetsSince(app.Device, before);
            // 17 set commands are expected, among them the edited channel and the alarm now off.
            Assert.Equal(17, sets.Length);
            Assert.Contains("CH01=100.5", sets);
            Assert.Contains("ALRM=0", sets);
            app.Read("Finished reading in MAP values!");
            Assert.Equal(100.5m, App.Find<NumericUpDown>(page, "Channel 1").Value);
            Assert.False(App.Find<MetroToggle>(page, "Alarm").Checked);
        }
    }

    [Fact]
    public void APortThatCannotBeOpenedClosesThePage()
    {
        using (var app = new App())
        {
            // A path with no device behind it: connecting is expected to fail, show a message and
            // close the page.
            app.Open("DemoMeter", "/tmp/no-such-port");

            Assert.Contains("Could not connect to the port specified!", app.AllMessages);
            Assert.True(App.Until(() => app.Page == null));
        }
    }

    [Theory]
    [InlineData("<Main Type=\"Text Box\" Name=\"Gain\" Ask=\"GAIN?\" />", 1000, "Main", "The Command attribute does not exist for the 1st Main element.")]
    [InlineData("<Main Type=\"Slider\" Name=\"Gain\" Command=\"GAIN=\" Ask=\"GAIN?\" />", 1000, "Main", "The type \"Slider\" that you specified for the 1st Main element is not supported")]
    [InlineData("<Main Type=\"Label\" Name=\"Note\" />", 500, "Main", "The <PostWaitTime> element's value is smaller than 1000ms")]
    [InlineData("<Main Type=\"Label\" Name=\"Note\" />", 1000, "Main\" P2=\"B\" P3=\"C\" P4=\"D\" P5=\"E\" P6=\"F\" P7=\"G\" P8=\"H\" P9=\"I\" P10=\"J", "Only nine buttons allowed on the configuration page")]
    public void AFormatErrorInTheProductFileIsShownAndTheProgramCloses(string element, int postWaitTime, string pages, string message)
    {
        using (var app = new App("DemoMeter"))
        {
            // Writes ABroken.xml in the working folder, with the pages argument placed inside the
            // P1 attribute. The fourth case closes that value early to add P2 to P10, ten pages in
            // all.
            File.WriteAllText("ABroken.xml", "<ABroken P1=\"" + pages + "\">\n<ProductName>Broken</ProductName>\n<PostWaitTime>"
                + postWaitTime + "</PostWaitTime>\n<Main>\n" + element + "\n</Main>\n</ABroken>\n");
            // Built directly because Broken is not in the main list.
            var page = new SecondPage(app.Main);
            page.loadPortName(app.Device.Port);
            page.loadcboProductName("Broken");
            page.Show();

            Assert.True(App.Until(() => app.AllMessages.Contains(message)), app.AllMessages);
            // A format error is expected to close the main window as well.
            Assert.True(App.Until(() => app.Main.IsDisposed && page.IsDisposed));
        }
    }

    [Fact]
    public void ADeviceThatDoesNotAnswerARead()
    {
        using (var app = new App("DemoMapper"))
        {
            // The device process answers for the mapper while the meter product is opened, so its
            // queries go unanswered. A message is expected within 60 s, and Read is expected to be
            // enabled again.
            app.Open("DemoMeter");
            app.Click("buttonRead");

            Assert.True(App.Until(() => app.AllMessages.Contains("connected to device and the device is Power ON!"), 60000));
            Assert.True(App.Until(() => App.Find<Button>(app.Page, "buttonRead").Enabled));
        }
    }
}

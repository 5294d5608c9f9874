/*
 * Tests for saving and loading configuration files, the program-all dialog, the help links and the
 * input rules of a product's configuration page. Each test starts an App with a device process on
 * a port and opens the page through the main window. Most tests press Read first, then drive
 * buttons and check the display text, the files written and the lines the device received.
 * Temporary files go to one shared folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MetroFramework.Controls;
using ModernUI;
using ModernUI.Properties;
using Xunit;

public class ConfigFileTests
{
    /// <summary>
    /// One folder serves every test and run, so the same file names are reused.
    /// </summary>
    static readonly string Folder = Path.Combine(Path.GetTempPath(), "configtool-tests");

    static string TempFile(string name, params string[] lines)
    {
        Directory.CreateDirectory(Folder);
        string path = Path.Combine(Folder, name);
        // Deleting first means a save test never sees an earlier file.
        File.Delete(path);
        // With no lines, only the path is returned and no file exists, ready for the program to
        // create it.
        if (lines.Length > 0) File.WriteAllLines(path, lines);
        return path;
    }

    [Fact]
    public void SaveConfigFileWritesTheHeaderAndOneLinePerElement()
    {
        using (var app = new App("DemoMeter"))
        {
            // Sets three values on the device before Read, so the saved file mixes these values
            // with the rest left at 0.
            app.Device.Send("GAIN=12.5", "BAUD=2", "ENAB=1");
            app.Open("DemoMeter");
            app.Read();
            string path = TempFile("saved.txt");
            // Arms the handler for the next file dialog before the click that opens it.
            app.FileDialog(path);
            app.Click("buttonSaveConfig");

            Assert.True(App.Until(() => app.Display.Contains("File Write Success")), app.Display);
            string[] lines = File.ReadAllLines(path);
            Assert.StartsWith(";", lines[0]);
            Assert.Contains("DemoMeter", lines[0]);
            // Line two carries the creation date in the short date format; replacing that text
            // with the year makes the check independent of the locale's date format.
            Assert.StartsWith(";File Created " + DateTime.Now.Year, lines[1].Replace(DateTime.Now.ToString("d"), DateTime.Now.Year.ToString()));
            // Element lines follow the two header lines in the product's element order, not in the
            // order they were sent: GAIN, BAUD and ENAB come back with TAG, OFFS, AOUT and DOUT at
            // 0 between them.
            Assert.Equal(new[] { "GAIN=12.5", "TAG=0", "BAUD=2", "OFFS=0", "AOUT=0", "DOUT=0", "ENAB=1" }, lines.Skip(2));
        }
    }

    [Fact]
    public void LoadConfigFileFillsTheControlsAndProgramSendsThem()
    {
        using (var app = new App("DemoMeter"))
        {
            var page = app.Open("DemoMeter");
            app.Read();
            // A loadable file starts with a header line naming the product; BAUD=1 is a list index
            // that the page is expected to show as 19200.
            app.FileDialog(TempFile("load.txt", ";Galritro DemoMeter", "GAIN=42", "BAUD=1", "ENAB=1"));
            app.Click("buttonLoadConfig");

            Assert.True(App.Until(() => app.Display.Contains("File Load Success")), app.Display);
            Assert.Equal("42", App.Find<TextBox>(page, "Gain").Text);
            Assert.Equal("19200", App.Find<ComboBox>(page, "Baud Rate").Text);
            Assert.True(App.Find<Button>(page, "buttonProgram").Enabled);
            // Counting first separates the set commands of Program from everything sent earlier by
            // Read.
            int before = app.Device.Received.Count;
            app.Program();
            // Lines without '=' are queries and are filtered out, leaving only set commands.
            Assert.Equal(new[] { "GAIN=42", "TAG=0", "BAUD=1", "OFFS=0", "AOUT=0", "DOUT=0", "ENAB=1" },
                app.Device.Received.Skip(before).Where(l => l.Contains("=")));
        }
    }

    [Theory]
    [InlineData(false, 3, "Invalid Config File")]
    [InlineData(true, 250, "Config File Too Long!")]
    public void LoadConfigFileRejectsAForeignFileAndReportsALongOne(bool named, int count, string message)
    {
        using (var app = new App("DemoMeter"))
        {
            var page = app.Open("DemoMeter");
            app.Read();
            // The first line is the header. A foreign header with 3 GAIN lines is refused and Gain
            // stays 0; the right header with 250 lines is reported as too long, yet Gain still
            // loads as 42.
            string[] lines = new[] { named ? ";Galritro DemoMeter" : ";Another product" }
                .Concat(Enumerable.Repeat("GAIN=42", count)).ToArray();
            app.FileDialog(TempFile("other.txt", lines));
            app.Click("buttonLoadConfig");

            Assert.True(App.Until(() => app.Display.Contains(message)), app.Display);
            Assert.Equal(named ? "42" : "0", App.Find<TextBox>(page, "Gain").Text);
        }
    }

    [Fact]
    public void TheProgramAllDialogStoresTheChoiceAndProgramFollowsIt()
    {
        using (var app = new App("DemoMeter"))
        {
            var page = app.Open("DemoMeter");
            app.Read();
            // Null until the dialog is seen, so Assert.True fails if it never opened.
            bool? shown = null;
            // Records the toggle as shown, switches it off and posts Close so the dialog shuts
            // after this handler returns. Forms that are not the ConfigProgram dialog are left for
            // later ticks.
            app.Dialog = form =>
            {
                var toggle = App.Find<MetroToggle>(form, "toggleProgramAll");
                if (!(form is ConfigProgram) || toggle == null) return false;
                shown = toggle.Checked;
                toggle.Checked = false;
                form.BeginInvoke((Action)form.Close);
                return true;
            };
            // App set ProgramAll to true, so the first opening is expected to show the toggle on.
            App.ClickOn(App.Find<PictureBox>(page, "configProgram"));
            Assert.True(shown);
            Assert.False(Settings.Default.ProgramAll);
            Assert.False(page.programAll);

            // The second opening shows the stored false, proving that the choice persisted.
            App.ClickOn(App.Find<PictureBox>(page, "configProgram"));
            Assert.False(shown);

            App.Find<NumericUpDown>(page, "Offset").Value = 9.5m;
            int before = app.Device.Received.Count;
            app.Program();
            // With ProgramAll off, only the edited Offset is expected to reach the device.
            Assert.Equal(new[] { "OFFS=9.5" }, app.Device.Received.Skip(before).Where(l => l.Contains("=")));
        }
    }

    [Fact]
    public void HelpLabelsAndTheLogoOpenTheirAddresses()
    {
        // The test relies on address openings going through an xdg-open found on PATH. A script
        // placed first on PATH appends each argument to a log instead, so the opened addresses can
        // be counted and read.
        string bin = Path.Combine(Folder, "bin");
        Directory.CreateDirectory(bin);
        string log = TempFile("opened.log");
        File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$1\" >> " + log + "\n");
        System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(bin, "xdg-open")).WaitForExit();
        string path = Environment.GetEnvironmentVariable("PATH");
        Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
        try
        {
            using (var app = new App("DemoMeter"))
            {
                var page = app.Open("DemoMeter");
                App.ClickOn(App.Find<MetroLabel>(page, l => l.Text == "Help (Adobe pdf)"));
                // Each click should add one line; waiting for the line count avoids reading the
                // log before the script has run.
                Assert.True(App.Until(() => File.Exists(log) && File.ReadAllLines(log).Length == 1, 10000));
                App.ClickOn(App.Find<MetroLabel>(page, l => l.Text == "http://www.galritro.com"));
                Assert.True(App.Until(() => File.ReadAllLines(log).Length == 2, 10000));
                App.ClickOn(App.Find<PictureBox>(page, "GalritroLogo"));
                Assert.True(App.Until(() => File.ReadAllLines(log).Length == 3, 10000));

                Assert.Equal(new[] { "http://www.vendor.example/media/manuals/demometer-manual.pdf", "http://www.vendor.example/", "http://www.vendor.example/" },
                    File.ReadAllLines(log));
            }
        }
        finally
        {
            // PATH is restored even when an assertion fails, because later tests share this
            // process's environment.
            Environment.SetEnvironmentVariable("PATH", path);
        }
    }

    /// <summary>
    /// Calls the protected OnKeyPress by reflection; a key counts as typed when no handler marked
    /// it Handled.
    /// </summary>
    static bool Typed(TextBox box, char key)
    {
        var press = new KeyPressEventArgs(key);
        typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { press });
        return !press.Handled;
    }

    /// <summary>
    /// A ToolTip attaches handlers to the MouseEnter event of each control it covers, so the
    /// tooltip object is the Target of one of those delegates. Last picks the most recently
    /// attached one when several exist.
    /// </summary>
    static string ToolTipOf(Control control)
    {
        var events = (System.ComponentModel.EventHandlerList)typeof(System.ComponentModel.Component)
            .GetProperty("Events", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control);
        object key = typeof(Control).GetField("MouseEnterEvent", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        return events[key].GetInvocationList().Select(d => d.Target).OfType<ToolTip>().Last().GetToolTip(control);
    }

    [Fact]
    public void InputRulesOnThePage()
    {
        using (var app = new App("DemoMeter"))
        {
            var page = app.Open("DemoMeter");
            TextBox gain = App.Find<TextBox>(page, "Gain");
            // Gain accepts digits, the decimal point and backspace but rejects letters, while Tag
            // accepts letters.
            Assert.True(Typed(gain, '5') && Typed(gain, '.') && Typed(gain, '\b'));
            Assert.False(Typed(gain, 'a'));
            Assert.True(Typed(App.Find<TextBox>(page, "Tag"), 'a'));

            NumericUpDown analog = App.Find<NumericUpDown>(page, "Analog Bitmap");
            analog.Value = 5;
            // 5 is binary 0101: bits 0 and 2 are set, so outputs 1 and 3 show On.
            Assert.Equal("Analog BitMap  [1:On 2:Off 3:On 4:Off ]", ToolTipOf(analog));
            NumericUpDown digital = App.Find<NumericUpDown>(page, "Digital Bitmap");
            digital.Value = 6;
            // 6 is binary 0110: outputs 2 and 3 are On, and the other six of eight are Off.
            Assert.Equal("Digital Bitmap [ 1:Off  2:On  3:On  4:Off  5:Off  6:Off  7:Off  8:Off ]", ToolTipOf(digital));
        }
    }
}

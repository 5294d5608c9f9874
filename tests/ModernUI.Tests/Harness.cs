// Drives the program in-process as a user would: the main window, its buttons and dialogs, with
// the device stand-in answering on a pty.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using ModernUI;
using ModernUI.Properties;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts python3 running device.py with the product's XML file and a port path, collects every
/// line the process prints, and waits up to 10 s for the port path to appear.
/// </summary>
sealed class Device : IDisposable
{
    readonly Process process;
    readonly List<string> received = new List<string>();
    /// <summary>
    /// The process id in the path keeps separate test processes from sharing a port.
    /// </summary>
    public readonly string Port = "/tmp/ttyTEST" + Process.GetCurrentProcess().Id;

    public Device(string product)
    {
        // Removes a path left by an earlier run, so the wait below sees only the new one.
        File.Delete(Port);
        var info = new ProcessStartInfo("python3", "device.py A" + product + ".xml " + Port)
        { UseShellExecute = false, RedirectStandardOutput = true };
        process = Process.Start(info);
        // Output events arrive on another thread, hence the lock; the Received getter copies the
        // list under the same lock.
        process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (received) received.Add(e.Data); };
        process.BeginOutputReadLine();
        Assert.True(App.Until(() => File.Exists(Port), 10000), "device stand-in did not start");
    }

    /// <summary>The lines the device has received so far.</summary>
    public List<string> Received { get { lock (received) return received.ToList(); } }

    /// <summary>Writes lines into the serial line, as the program would.</summary>
    public void Send(params string[] lines)
    {
        using (var port = new FileStream(Port, FileMode.Open, FileAccess.Write))
        {
            // Each line is ended by a carriage return, and all lines are written in one block.
            byte[] data = Encoding.ASCII.GetBytes(string.Join("", lines.Select(l => l + "\r")));
            port.Write(data, 0, data.Length);
        }
        // Waits up to 5 s until the last received lines equal the sent ones, and returns either
        // way.
        App.Until(() => Received.Count >= lines.Length && Received.Skip(Received.Count - lines.Length).SequenceEqual(lines), 5000);
    }

    public void Dispose()
    {
        // Only a running process is killed; WaitForExit makes sure it is gone before the port path
        // is deleted.
        if (!process.HasExited) process.Kill();
        process.WaitForExit();
        File.Delete(Port);
    }
}

sealed class App : IDisposable
{
    /// <summary>
    /// A Windows Forms timer ticks on the UI thread, including inside Until's DoEvents and a modal
    /// dialog's own loop, so dialogs that block in ShowDialog still get answered.
    /// </summary>
    readonly Timer watcher = new Timer { Interval = 100 };
    /// <summary>
    /// Forms already answered, so each form is answered at most once.
    /// </summary>
    readonly HashSet<Form> handled = new HashSet<Form>();
    public readonly List<string> Messages = new List<string>();
    /// <summary>Answers a dialog other than a message box; returns true once it has.</summary>
    public Func<Form, bool> Dialog = f => false;
    public readonly MainForm Main;
    public Device Device;

    public App(string product = null)
    {
        // Works in the output folder, where the program looks for its XML files.
        Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
        // Settings persist across tests in this process, so each test starts with program-all on,
        // both products enabled and no saved product.
        Settings.Default.ProgramAll = true;
        Settings.Default.ADemoMeter = "1";
        Settings.Default.ADemoMapper = "1";
        Settings.Default.ProductName = "";
        if (product != null) Device = new Device(product);
        watcher.Tick += Watch;
        watcher.Start();
        Main = new MainForm();
        Main.Show();
    }

    void Watch(object sender, EventArgs e)
    {
        foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
        {
            // Invisible forms are skipped until a later tick, and a form goes into handled only
            // once it has been answered.
            if (handled.Contains(form) || !form.Visible) continue;
            // The message box type is matched by name and its text is read from a private field.
            if (form.GetType().Name == "MessageBoxForm")
            {
                handled.Add(form);
                lock (Messages) Messages.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
                // Close is posted so the box's own modal loop returns after this tick.
                form.BeginInvoke((Action)form.Close);
            }
            else if (Dialog(form)) handled.Add(form);
        }
    }

    /// <summary>Answers the next file dialog by typing the path and pressing Save or Open.</summary>
    public void FileDialog(string path)
    {
        // The handler stays set, so any later file dialog gets the same path until Dialog is
        // replaced.
        Dialog = form =>
        {
            if (form.GetType().Name != "DialogForm") return false;
            // The editable combo box is the file name entry.
            Find<ComboBox>(form, c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
            Button ok = Find<Button>(form, b => b.Text == "Save" || b.Text == "Open");
            form.BeginInvoke((Action)ok.PerformClick);
            return true;
        };
    }

    public string AllMessages { get { lock (Messages) return string.Join("\n", Messages); } }

    public static bool Until(Func<bool> condition, int milliseconds = 30000)
    {
        var clock = Stopwatch.StartNew();
        while (!condition())
        {
            if (clock.ElapsedMilliseconds > milliseconds) return false;
            Application.DoEvents();
            System.Threading.Thread.Sleep(20);
        }
        return true;
    }

    public static T Find<T>(Control root, Func<T, bool> match) where T : Control
    {
        // Searches depth first, checking a child before its own children and before later
        // siblings; the first match in that order wins, and null means none.
        foreach (Control child in root.Controls)
        {
            if (child is T t && match(t)) return t;
            T found = Find(child, match);
            if (found != null) return found;
        }
        return null;
    }

    public static T Find<T>(Control root, string name) where T : Control
    {
        return Find<T>(root, c => c.Name == name);
    }

    /// <summary>
    /// The newest page that is open and not yet disposed, or null when there is none.
    /// </summary>
    public SecondPage Page { get { return Application.OpenForms.OfType<SecondPage>().LastOrDefault(p => !p.IsDisposed); } }

    public string Display { get { return Find<RichTextBox>(Page, "rtbDisplay").Text; } }

    /// <summary>Chooses the port and product in the main window and presses Configure.</summary>
    public SecondPage Open(string product, string port = null)
    {
        // The port defaults to the device's path, so a Device is required when no port is given.
        Find<ComboBox>(Main, "cboPortName").Text = port ?? Device.Port;
        Find<ComboBox>(Main, "cboProductName").SelectedItem = product;
        Find<Button>(Main, "buttonConfigure").PerformClick();
        // Returns once the page shows or once no page is open, as happens when the port cannot be
        // opened.
        Until(() => Page == null || Page.Visible);
        return Page;
    }

    public void Click(string button)
    {
        Find<Button>(Page, button).PerformClick();
    }

    /// <summary>Presses Read and waits until the display says the values are in.</summary>
    public void Read(string finished = "Finished reading")
    {
        // Counting first stops an earlier "finished" line in the display from being taken for this
        // read's.
        int before = Count(finished);
        Click("buttonRead");
        Assert.True(Until(() => Count(finished) > before), "Read did not finish: " + Display);
        // Read has ended once its button is enabled again; the wait is not asserted.
        Until(() => Find<Button>(Page, "buttonRead").Enabled, 5000);
    }

    public void Program(string finished = "Finished programming!")
    {
        Click("buttonProgram");
        Assert.True(Until(() => Display.Contains(finished)), "Program did not finish: " + Display);
        Until(() => Find<Button>(Page, "buttonRead").Enabled, 5000);
    }

    int Count(string text)
    {
        // Counts occurrences by the length removed: "ab" twice in "abxab" removes 4 characters,
        // and 4 / 2 = 2.
        return (Display.Length - Display.Replace(text, "").Length) / text.Length;
    }

    /// <summary>Clicks a control that has no PerformClick, such as a picture or label.</summary>
    public static void ClickOn(Control control)
    {
        // Raises Click through the protected OnClick by reflection.
        typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
    }

    public void Dispose()
    {
        // Closes every form, waits up to 10 s for them to be disposed, then disposes any that
        // remain, so the next test starts with no open forms; the device process is stopped last.
        foreach (Form form in Application.OpenForms.Cast<Form>().ToArray()) form.Close();
        Until(() => Application.OpenForms.Cast<Form>().All(f => f.IsDisposed), 10000);
        foreach (Form form in Application.OpenForms.Cast<Form>().ToArray()) form.Dispose();
        watcher.Dispose();
        if (Device != null) Device.Dispose();
    }
}

// Stand-in for MetroFramework's controls: each is the matching Windows Forms control with only the
// members that the program calls.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MetroFramework
{
    public enum MetroLabelMode { Default, Selectable }
}

namespace MetroFramework.Controls
{
    public class MetroButton : Button
    {
        public MetroButton() { ForeColor = Color.Black; BackColor = Color.Gainsboro; }
        public bool UseSelectable { get; set; }
    }

    public class MetroTile : Button
    {
        public MetroTile() { ForeColor = Color.White; BackColor = Color.FromArgb(0, 173, 217); }
    }

    public class MetroLabel : Label
    {
        public bool UseCustomForeColor { get; set; }
        public MetroLabelMode LabelMode { get; set; }

        // Keeps the background of what it sits on: a set back colour is not used.
        public override Color BackColor { get { return Color.Transparent; } set { } }
    }

    public class MetroPanel : Panel
    {
    }

    public class MetroToggle : CheckBox
    {
        public bool UseSelectable { get; set; }
        public bool UseCustomBackColor { get; set; }

        public MetroToggle() { Text = "Off"; }

        protected override void OnCheckedChanged(EventArgs e)
        {
            Text = Checked ? "On" : "Off";
            base.OnCheckedChanged(e);
        }
    }
}

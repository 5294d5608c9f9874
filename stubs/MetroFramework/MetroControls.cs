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

    // Light style: white, so a control on it whose back colour is reset shows Window again.
    public class MetroPanel : Panel
    {
        public MetroPanel() { BackColor = SystemColors.Window; }
    }

    public class MetroToggle : CheckBox
    {
        public bool UseSelectable { get; set; }
        public bool UseCustomBackColor { get; set; }

        public MetroToggle() { Text = "Off"; }

        // Light style: drawn on opaque white until a back colour is set.
        Color backColor = Color.Empty;
        public override Color BackColor
        {
            get { return backColor.IsEmpty ? Color.FromArgb(255, 255, 255) : backColor; }
            set { backColor = value; base.BackColor = value; }
        }
        public override void ResetBackColor() { BackColor = Color.Empty; }

        protected override void OnCheckedChanged(EventArgs e)
        {
            Text = Checked ? "On" : "Off";
            base.OnCheckedChanged(e);
        }
    }
}

using System;
using System.Windows.Forms;

namespace ModernUI
{
    /// <summary>
    /// Shows a modal message: the first text above the second, with an error icon when error is
    /// true and an information icon otherwise.
    /// </summary>
    public class messageHandler
    {
        public void load(String first, String second, bool error)
        {
            MessageBox.Show(first + "\n" + second, "Configuration Tool", MessageBoxButtons.OK,
                error ? MessageBoxIcon.Error : MessageBoxIcon.Information);
        }
    }
}

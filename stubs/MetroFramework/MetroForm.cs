// Stand-in for MetroFramework's MetroForm: a plain Windows Forms form.
namespace MetroFramework.Forms
{
    public class MetroForm : System.Windows.Forms.Form
    {
    }
}

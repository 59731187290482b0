using System.Windows.Forms;

namespace NewSignEx
{
    /// <summary>
    /// Окно "О программе": название и версия программы.
    /// </summary>
    public partial class about : Form
    {
        public about()
        {
            InitializeComponent();
            lblVersion.Text = "Версия " + Application.ProductVersion;
        }
    }
}

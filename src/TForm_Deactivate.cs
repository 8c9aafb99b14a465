using System.Windows.Forms;

namespace HelloWorld
{
    /// <summary>
    /// Asks for the password that deactivates the licence.
    /// </summary>
    public partial class TForm_Deactivate : Form
    {
        public TForm_Deactivate()
        {
            InitializeComponent();
        }
    }
}

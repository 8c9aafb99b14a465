using System.Windows.Forms;

namespace WindowsFormsApp1
{
    /// <summary>
    /// The add-in's flat button.
    /// </summary>
    public class NotionStyleButton : Button
    {
        public NotionStyleButton()
        {
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
        }
    }
}

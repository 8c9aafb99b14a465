/*
 * Lets the user enter a proxy address and hands it to the licence client on Save. Closing the
 * dialog in any way, including after Save, clears the add-in's flag that it is open.
 */
using System;
using System.Windows.Forms;
using softworkz;

namespace ExcelAddIn2
{
    /// <summary>
    /// The proxy that the licence client goes through.
    /// </summary>
    public partial class FormProxy : Form
    {
        public FormProxy()
        {
            InitializeComponent();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            DNA.DNA_SetProperties("Proxy", tbProxy.Text);
            Close();
        }

        private void FormProxy_FormClosing(object sender, FormClosingEventArgs e)
        {
            Globals.ThisAddIn.isformproxyOpen = false;
        }
    }
}

using System;
using System.Windows.Forms;
using softworkz;

namespace HelloWorld
{
    /// <summary>
    /// Deactivates an offline activation: asks for the password and shows the licence client's
    /// answer.
    /// </summary>
    public class TForm_OffNet_Deactivation : TForm_Deactivate
    {
        public TForm_OffNet_Deactivation()
        {
            btnOK.Click += btnOK_Click;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            int response = DNA.DNA_DeactivateOffNet(HWorld.ProductKey, tbPassword.Text);
            MessageBox.Show("Response Code (" + response + ")\r\n" + DNA.DNA_Error(response));
        }
    }
}

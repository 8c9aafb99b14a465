using ExcelAddIn2;
using ExcelAddIn2.Language;
using softworkz;

namespace HelloWorld
{
    /// <summary>
    /// The add-in's glue to the licence client: it turns the licensed ribbon features on and off
    /// and asks for activation codes.
    /// </summary>
    public static class HWorld
    {
        /// <summary>
        /// The product's fixed identifier for the licence client.
        /// </summary>
        public const string ProductKey = "ExcelAddIn2";

        /// <summary>
        /// The code for a prompt left empty, as btndeactivate_Click uses for a cancel.
        /// </summary>
        private const int Cancelled = 98;

        public static void Grb()
        {
            SetLicensedFeatures(true);
        }

        public static void Erb()
        {
            SetLicensedFeatures(false);
        }

        private static void SetLicensedFeatures(bool on)
        {
            Ribbon1 ribbon = Globals.Ribbons.Ribbon1;
            ribbon.button6.Enabled = on;
            ribbon.button8.Enabled = on;
            ribbon.toggleButton1.Enabled = on;
            ribbon.toggleButton2.Enabled = on;
            ribbon.group2.Visible = on;
            ribbon.group3.Visible = on;
        }

        /// <summary>
        /// Online activation.
        /// </summary>
        public static int DNA_Classic()
        {
            string code = Microsoft.VisualBasic.Interaction.InputBox(strings.TForm_Query_YourLicenseActivationCode);
            return code.Length == 0 ? Cancelled : DNA.DNA_Activate(ProductKey, code);
        }

        /// <summary>
        /// Offline activation; 100 means the request was made and the confirmation key is awaited.
        /// </summary>
        public static int DNA_OffNet()
        {
            string code = Microsoft.VisualBasic.Interaction.InputBox(strings.btnOffNet_Click_PleaseEnterActivationCode, strings.btnOffNet_Click_EnterActivationCode);
            return code.Length == 0 ? Cancelled : DNA.DNA_ActivateOffNet(ProductKey, code);
        }
    }
}

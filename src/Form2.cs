/*
 * A license dialog drives the softworkz.DNA library to show and change the license state. On load
 * it points the library at ThisAddIn.LicPath and validates HWorld.ProductKey, then shows either
 * trial details, full activation details or the unlicensed state. Trial, online activation,
 * offline activation and deactivation buttons each call the library; a positive response is an
 * error code shown through DNA_Error. On success each handler rewrites license_status, sets which
 * buttons are visible and calls HWorld.Grb or HWorld.Erb. Open-window state is shared with the
 * add-in through Globals.ThisAddIn.isForm2Open and isformproxyOpen.
 */
using HelloWorld;
using Microsoft.Office.Interop.Excel;
using softworkz;
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace ExcelAddIn2
{
    public partial class Form2 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Holds the proxy window opened by btnProxy_Click. Whether the next click opens or closes
        /// it depends on Globals.ThisAddIn.isformproxyOpen, not on this field being null.
        /// </summary>
        private FormProxy formproxy;
        public Form2()
        {
            InitializeComponent();
        }
        private static void Main()
        {
        }

        private void but_trial_Click(object sender, EventArgs e)
        {
            Main();
        }

        private void Form2_Load(object sender, EventArgs e)
        {
            // CDMPathName is set before DNA_Validate so that the validation reads the license at
            // ThisAddIn.LicPath.
            softworkz.DNA.DNA_SetProperties("CDMPathName", ThisAddIn.LicPath);

            // A positive result is handled as no usable license: activation and trial are offered,
            // deactivation is hidden, and the generic status text is shown.
            if (softworkz.DNA.DNA_Validate(HWorld.ProductKey) > 0)
            {
                btnActivate.Visible = true;
                btnOffNet.Visible = true;
                btnEvaluation.Visible = true;
                btndeactivate.Visible = false;
                license_status.Text = Language.strings.LicenseStatus;
            }
            else
            {
                string tmp;

                // ACTIVATION_CODE is read once for both branches. An EVAL_CODE of "1" marks a
                // trial, shown with its expiry date. Any other value is treated as a full
                // activation, shown with its activation date, leaving only Deactivate visible.
                tmp = softworkz.DNA.DNA_Param("ACTIVATION_CODE");
                if (softworkz.DNA.DNA_Param("EVAL_CODE") == "1")
                {
                    tmp = Language.strings.button4_Click_TrialCode + tmp;
                    tmp = tmp + "\r\n" + Language.strings.button4_Click_ExpiryDate + softworkz.DNA.DNA_Param("EXPIRY_DATE");
                    btnActivate.Visible = true;
                    btnOffNet.Visible = true;
                    btndeactivate.Visible = false;
                    btnEvaluation.Visible = false;
                }
                else
                {
                    tmp = Language.strings.Form2_Load_ActivationCode + tmp;
                    tmp = tmp + "\r\n" + Language.strings.Form2_Load_ActivationDate + softworkz.DNA.DNA_Param("ACTIVATION_DATE");
                    btndeactivate.Visible = true;
                    btnActivate.Visible = false;
                    btnOffNet.Visible = false;
                    btnEvaluation.Visible = false;
                }
                license_status.Text = tmp;
            }
        }

        /// <summary>
        /// Asks for an email, then a serial, in two input boxes. A cancelled box returns an empty
        /// string, so either one being empty shows the prompt message instead of validating.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            string userMail = Microsoft.VisualBasic.Interaction.InputBox("請輸入信箱", "輸入信箱", "");
            string serialNumber = Microsoft.VisualBasic.Interaction.InputBox("請輸入序號", "輸入序號", "");

            // 驗證使用者輸入的信箱與序號
            if (!string.IsNullOrEmpty(userMail) && !string.IsNullOrEmpty(serialNumber))
            {
                if (Globals.ThisAddIn.ValidateLicense(userMail, serialNumber))
                {
                    // The two values are written as two lines, overwriting any earlier file. The
                    // subfolder under ApplicationData must already exist, or the StreamWriter
                    // constructor throws.
                    using (System.IO.StreamWriter writer = new System.IO.StreamWriter(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Dimen Pro", "License.lic")))
                    {
                        writer.WriteLine(userMail);
                        writer.WriteLine(serialNumber);
                    }

                    // 啟用 Ribbon1 按鈕
                    Globals.Ribbons.Ribbon1.button6.Enabled = true;
                    // These Ribbon1 controls are only enabled or shown here, after the license
                    // check passes.
                    Globals.Ribbons.Ribbon1.button8.Enabled = true;
                    Globals.Ribbons.Ribbon1.toggleButton1.Enabled = true;
                    Globals.Ribbons.Ribbon1.toggleButton2.Enabled = true;
                    Globals.Ribbons.Ribbon1.group2.Visible = true;
                    Globals.Ribbons.Ribbon1.group3.Visible = true;

                    System.Windows.Forms.MessageBox.Show("序號驗證成功！");
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("序號驗證失敗！");
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("請輸入信箱和序號！");
            }


        }

        private void Form2_FormClosing(object sender, FormClosingEventArgs e)
        {
            // 標記 Form2 不再顯示，並且將屬性設置為 false
            Globals.ThisAddIn.isForm2Open = false;
            // The proxy window belongs to this window, so it closes with it and clears its flag.
            formproxy?.Close();
        }

        /// <summary>
        /// The status box is cleared first, so a message from an earlier action does not remain
        /// beside the new result.
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {
            license_status.Text = "";

            int response = softworkz.DNA.DNA_EvaluateNow(HWorld.ProductKey);

            if (response > 0)
            {
                license_status.Text = "Response Code (" + response.ToString() + ")";
                license_status.Text = license_status.Text + "\n" + softworkz.DNA.DNA_Error(response);
            }
            else
            {
                // For a trial, activation stays available but the trial cannot be started again,
                // so Evaluation and Deactivate are hidden.
                btnActivate.Visible = true;
                btnOffNet.Visible = true;
                btnEvaluation.Visible = false;
                btndeactivate.Visible = false;
                string message = Language.strings.button4_Click_TrialCode + softworkz.DNA.DNA_Param("ACTIVATION_CODE");
                message = message + "\r\n" + Language.strings.button4_Click_ExpiryDate + softworkz.DNA.DNA_Param("EXPIRY_DATE");
                license_status.Text = message;
                MessageBox.Show(Language.strings.button4_Click_TrialStart);
                HWorld.Grb();
            }
        }

        private void btnActivate_Click(object sender, EventArgs e)
        {

            // The existing license file is renamed only when the button shows one of these two
            // captions. Any exception from the rename is swallowed so that activation still runs.
            if (btnActivate.Text == "啟用" || btnActivate.Text == "Active")
            {
                try
                {
                    string licpath = ThisAddIn.LicPath;

                    // 检查文件是否存在
                    if (File.Exists(licpath))
                    {
                        string fileName = Path.GetFileName(licpath);
                        string directory = Path.GetDirectoryName(licpath);
                        // Example: for dir\lic.dat the name without extension gets "_1" and the
                        // extension is put back, giving dir\lic_1.dat. Combining that full path
                        // with directory again returns it unchanged.
                        string newFileName = Path.ChangeExtension(Path.Combine(directory, Path.GetFileNameWithoutExtension(fileName) + "_1"), Path.GetExtension(fileName));

                        string newFilePath = Path.Combine(directory, newFileName);

                        // 执行文件重命名
                        File.Move(licpath, newFilePath);
                    }
                }
                catch (Exception)
                {
                }
            }

            // On failure, Evaluation is made visible again so a trial can still be started. On
            // success the layout matches the activated state set in Form2_Load.
            int response = HWorld.DNA_Classic();

            if (response > 0)
            {
                string message;
                message = "Response Code (" + response.ToString() + ")";
                message = message + DNA.DNA_Error(response);
                license_status.Text = message;
                btnEvaluation.Visible = true;


            }
            else
            {
                string message;
                message = "Activation License Code: " + DNA.DNA_Param("ACTIVATION_CODE");
                message = message + "\r\nActivated on " + DNA.DNA_Param("ACTIVATION_DATE");
                license_status.Text = message;
                btnActivate.Visible = false;
                btnOffNet.Visible = false;
                btnEvaluation.Visible = false;
                btndeactivate.Visible = true;
                HWorld.Grb();


            }
        }

        private void btndeactivate_Click(object sender, EventArgs e)
        {
            int response;
            string s;

            // A non-empty HASH sends the user to the offline deactivation dialog. The method then
            // returns without changing the buttons or the status text.
            if (softworkz.DNA.DNA_Param("HASH") != "")
            {
                using (HelloWorld.TForm_OffNet_Deactivation TForm_OffNet_Deactivation = new TForm_OffNet_Deactivation())
                {
                    TForm_OffNet_Deactivation.ShowDialog();
                }
                return;

            }

            using (HelloWorld.TForm_Deactivate TForm_Deactivate = new TForm_Deactivate())
            {
                TForm_Deactivate.ShowDialog();
                // Cancelling the password dialog sets response to 98, so the error branch shows
                // that code with its DNA_Error text.
                if (TForm_Deactivate.DialogResult == DialogResult.OK)
                {
                    s = TForm_Deactivate.tbPassword.Text;
                    response = softworkz.DNA.DNA_Deactivate(HWorld.ProductKey, s);
                }
                else
                {
                    response = 98;
                }
            }
            if (response > 0)
            {
                license_status.Text = "Response Code (" + response.ToString() + ")";
                license_status.Text = license_status.Text + "\r\n" + softworkz.DNA.DNA_Error(response);
            }
            else
            {
                // A successful deactivation restores the unlicensed layout from Form2_Load and
                // calls HWorld.Erb instead of Grb.
                btnActivate.Visible = true;
                btnOffNet.Visible = true;
                btnEvaluation.Visible = true;
                btndeactivate.Visible = false;
                license_status.Text = Language.strings.LicenseStatus;
                HWorld.Erb();
            }
        }

        private void btnOffNet_Click(object sender, EventArgs e)
        {
            string licpath = ThisAddIn.LicPathWithoutFile;
            int response;
            string tmp;

            response = HWorld.DNA_OffNet();

            if (response > 0)
            {
                // A response of 100 is treated as pending, not as a failure: the user is told to
                // click again once the confirmation key arrives. Other positive codes show the
                // support message with the DNA_Error text.
                if (response == 100)
                {
                    license_status.Text = "When you receive your Confirmation Key, re-click on OffNet Activation\n\n";
                }
                else
                {
                    license_status.Text = "Could not complete the OffNet Activation\n\nPlease contact Technical Support (" + response.ToString() + ")";
                    license_status.Text = license_status.Text + "\n" + softworkz.DNA.DNA_Error(response);
                }
            }
            else
            {
                // Offline success leads to the same activated layout and the same HWorld.Grb call
                // as online activation.
                tmp = "Activation License Code: " + softworkz.DNA.DNA_Param("ACTIVATION_CODE");
                tmp = tmp + "\n\nActivated on " + softworkz.DNA.DNA_Param("ACTIVATION_DATE");
                license_status.Text = tmp;
                btnActivate.Visible = false;
                btnEvaluation.Visible = false;
                btnOffNet.Visible = false;
                btndeactivate.Visible = true;
                HWorld.Grb();
            }
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Process.Start hands the address to the system's default handler.
            System.Diagnostics.Process.Start("https://www.activation.tools/licensemanager/");
        }

        private void label1_Click(object sender, EventArgs e)
        {

        }

        private void notionStyleButton1_Click(object sender, EventArgs e)
        {

            string regPath = @"SOFTWARE\Microsoft\Office\Excel\Addins\Dimen Pro";

            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(regPath))
            {
                if (key != null)
                {
                    string manifestPath = key.GetValue("Manifest") as string;

                    if (!string.IsNullOrEmpty(manifestPath))
                    {
                        string txtFilePath = Path.Combine(manifestPath.Replace("file:///", ""), "ThirdPartyNotice.txt");

                        if (File.Exists(txtFilePath))
                        {
                            System.Diagnostics.Process.Start(txtFilePath);
                        }
                        else
                        {
                            MessageBox.Show("ThirdPartyNotice.txt 文件未找到。");
                        }
                    }
                    else
                    {
                        MessageBox.Show("未能找到安装路径信息。");
                    }
                }
                else
                {
                    MessageBox.Show("注册表项未找到。");
                }
            }

        }

        private void btnProxy_Click(object sender, EventArgs e)
        {

            // The shared flag decides whether this click opens a new proxy window or closes the
            // current one. Both branches set the flag to match.
            if (!Globals.ThisAddIn.isformproxyOpen)
            {
                formproxy = new FormProxy();
                formproxy.Show();
                Globals.ThisAddIn.isformproxyOpen = true;
            }
            else
            {
                formproxy.Close();
                Globals.ThisAddIn.isformproxyOpen = false;
            }
        }
    }
}

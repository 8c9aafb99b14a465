/*
 * Keeps the add-in's per-workbook task panes and its licence files. The constructor calls
 * InternalStartup, which hooks Startup, so the AppData folder is created when startup is
 * performed, before any file is written. Licence checking reads a mail and a serial from
 * License.lic and compares the serial with one derived from a network adapter's MAC address and
 * the mail. A separate data file holds a date written by Modifydata and is read back by
 * TryGetData.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Microsoft.Office.Tools;
using Excel = Microsoft.Office.Interop.Excel;

namespace ExcelAddIn2
{
    public partial class ThisAddIn
    {
        /// <summary>
        /// The add-in's folder in AppData (templates, License.lic, the instrument list), and the
        /// licence client's file in it.
        /// </summary>
        public static readonly string LicPathWithoutFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Dimen Pro");
        public static readonly string LicPath = Path.Combine(LicPathWithoutFile, "License.cdm");
        private static readonly string DataPath = Path.Combine(LicPathWithoutFile, "License.dat");

        /// <summary>
        /// One drawing viewer and one input pane per workbook, keyed by the workbook's name.
        /// </summary>
        internal Dictionary<string, CustomTaskPane> taskPanes = new Dictionary<string, CustomTaskPane>();
        /// <summary>
        /// A later call for the same workbook name overwrites its entry.
        /// </summary>
        internal Dictionary<string, CustomTaskPane> inputPanes = new Dictionary<string, CustomTaskPane>();

        internal bool isForm2Open { get; set; }
        /// <summary>
        /// FormProxy sets this back to false when it closes.
        /// </summary>
        internal bool isformproxyOpen { get; set; }

        private void ThisAddIn_Startup(object sender, System.EventArgs e)
        {
            // Does nothing when the folder exists; Modifydata writes into it and needs it present.
            Directory.CreateDirectory(LicPathWithoutFile);
        }

        internal string GetActiveWorkbookKey()
        {
            return Application.ActiveWorkbook.Name;
        }

        internal Excel.Workbook GetWorkbookByKey(string key)
        {
            return Application.Workbooks[key];
        }

        internal void RunInputPane()
        {
            CustomTaskPane inputPane = CustomTaskPanes.Add(new inputPaneControl(), Language.strings.InputPane);
            // Width comes from the user settings, 300 by default.
            inputPane.Width = Properties.Settings.Default.inputwidth;
            inputPanes[GetActiveWorkbookKey()] = inputPane;
            inputPane.Visible = true;
        }

        /// <summary>
        /// The drawing viewer is a WPF control, hosted in a WinForms control for the task pane.
        /// </summary>
        internal Task RunTaskPane()
        {
            UserControl viewer = new UserControl();
            viewer.Controls.Add(new ElementHost { Dock = DockStyle.Fill, Child = new UserControl1() });
            CustomTaskPane taskPane = CustomTaskPanes.Add(viewer, Language.strings.DrawingViewer);
            taskPane.Width = Properties.Settings.Default.taskPaneWidth;
            taskPanes[GetActiveWorkbookKey()] = taskPane;
            taskPane.Visible = true;
            // All work is done before returning, so the task is already complete.
            return Task.CompletedTask;
        }

        /// <summary>
        /// Succeeds only when License.lic exists with at least two lines: line one is the mail,
        /// line two the serial, and later lines are ignored. Otherwise, or when reading throws,
        /// both outputs stay empty and the result is false.
        /// </summary>
        internal bool TryGetLicenseData(out string userMail, out string serialNumber)
        {
            userMail = string.Empty;
            serialNumber = string.Empty;

            try
            {

                string appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

                string dimenProPath = Path.Combine(appDataPath, "Dimen Pro");

                string licenseFilePath = Path.Combine(dimenProPath, "License.lic");

                if (System.IO.File.Exists(licenseFilePath))
                {
                    string[] licenseData = System.IO.File.ReadAllLines(licenseFilePath);
                    if (licenseData.Length >= 2)
                    {
                        userMail = licenseData[0];
                        serialNumber = licenseData[1];
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Error to Load License File" + ex.Message);
            }
            return false;
        }

        internal bool ValidateLicense(string userMail, string serialNumber)
        {
            string macAddress = GetMacAddress();

            // The MAC string's UTF-8 bytes in Base64, followed by the mail, are hashed together,
            // tying the serial to both the machine and the user.
            string hashInput = Convert.ToBase64String(Encoding.UTF8.GetBytes(macAddress)) + userMail;

            byte[] hashBytes;

            using (SHA256 sha256 = SHA256.Create())
            {
                hashBytes = sha256.ComputeHash(Encoding.UTF8.GetBytes(hashInput));
            }

            // SHA-256 gives 32 bytes, which are 44 Base64 characters, so characters 15 to 29 are
            // always in range.
            string generatedSerialNumber = Convert.ToBase64String(hashBytes).Substring(15, 15);


            // The comparison is ordinal and case-sensitive, so extra spaces in the file line make
            // it fail.
            if (generatedSerialNumber == serialNumber)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Takes the first Ethernet or Wi-Fi adapter in enumeration order, whatever its status, as
        /// hex digits without separators; with neither type present the result is empty.
        /// </summary>
        static string GetMacAddress()
        {
            string macAddress = "";

            foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (networkInterface.NetworkInterfaceType == NetworkInterfaceType.Ethernet ||
                    networkInterface.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                {
                    macAddress = networkInterface.GetPhysicalAddress().ToString();
                    break;
                }
            }
            return macAddress;
        }

        /// <summary>
        /// The data file beside License.lic records that the add-in has run before.
        /// </summary>
        internal bool TryGetData(out string strdata)
        {
            bool exists = File.Exists(DataPath);
            // The data is null when the file is absent.
            strdata = exists ? File.ReadAllText(DataPath) : null;
            return exists;
        }

        internal void Modifydata()
        {
            // Overwrites the file with today's local date as year-month-day.
            File.WriteAllText(DataPath, DateTime.Now.ToString("yyyy-MM-dd"));
        }

        #region VSTO generated code

        private void InternalStartup()
        {
            // The constructor runs this, so the handler is in place before PerformStartup raises
            // Startup.
            this.Startup += new System.EventHandler(ThisAddIn_Startup);
        }

        #endregion
    }
}

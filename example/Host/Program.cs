// The example host: a short WinForms program that plays Excel's part, so that the add-in can be
// started here. It makes the Excel stand-in with one workbook, fills its first sheet from a CSV
// file named on the command line, starts the add-in as VSTO does and shows one window.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ExcelAddIn2;
using Excel = Microsoft.Office.Interop.Excel;

namespace Host
{
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            Excel.Application excel = new Excel.Application();
            Excel.Workbook workbook = excel.Workbooks.Add();
            if (args.Length > 0)
            {
                LoadCsv(workbook.ActiveSheet, args[0]);
            }
            Application.ThreadException += (sender, e) => HostForm.ShowFailure(e.Exception);
            using (HostForm form = new HostForm(excel))
            {
                Application.Run(form);
            }
        }

        /// <summary>
        /// As VSTO does: ThisAddIn made with the Application and started, then the ribbon made,
        /// registered and loaded.
        /// </summary>
        internal static Ribbon1 StartAddIn(Excel.Application excel)
        {
            new ThisAddIn(excel).PerformStartup();
            Ribbon1 ribbon = new Ribbon1();
            Globals.Ribbons.Ribbon1 = ribbon;
            ribbon.PerformLoad();
            return ribbon;
        }

        /// <summary>
        /// One row a line and one cell a comma, without quoting; numbers are stored as numbers.
        /// </summary>
        internal static void LoadCsv(Excel.Worksheet sheet, string path)
        {
            string[] lines = File.ReadAllLines(path);
            for (int row = 0; row < lines.Length; row++)
            {
                string[] fields = lines[row].Split(',');
                for (int column = 0; column < fields.Length; column++)
                {
                    ((Excel.Range)sheet.Cells[row + 1, column + 1]).Value = ToCellValue(fields[column].Trim());
                }
            }
        }

        internal static object ToCellValue(string text)
        {
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double number) ? (object)number : text;
        }
    }
}

/*
 * Ribbon handlers for an Excel add-in that builds inspection sheets from templates and checks
 * measured values against tolerances. On load it runs two licence checks, fills the template
 * drop-down from templatePath, and shows or hides the row-editing buttons according to a setting.
 * The row buttons and the calculation button all locate the numbered list through cell addresses
 * held in Properties.Settings, and all call GetLastRow to find where that list ends. The
 * calculation turns each dimension text into limits with ParseTolerance, then colours each
 * measured cell through HighlightOutOfRangeCells and the three setCell helpers. The windows and
 * panes are toggled by per-window flags that are cleared both by the buttons and by Closed
 * handlers.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Drawing;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools.Ribbon;
using Excel = Microsoft.Office.Interop.Excel;
using Button = Microsoft.Office.Tools.Ribbon.RibbonButton;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System.Windows;
using softworkz;
using HelloWorld;
using Spire.Pdf;
using System.Threading.Tasks;
using System.Diagnostics;

namespace ExcelAddIn2
{
    public partial class Ribbon1 : RibbonBase
    {
        /// <summary>
        /// Read once when the ribbon is built. The template drop-down, the open-folder button and
        /// button10's PDF path all use it.
        /// </summary>
        private string templatePath = ThisAddIn.LicPathWithoutFile;
        /// <summary>
        /// Created by button9 each time it opens. Its open state is kept in
        /// Globals.ThisAddIn.isForm2Open, not in this class.
        /// </summary>
        private Form2 form2;
        /// <summary>
        /// Set true by button6 when it shows the window. Set false by button6 or by WpfFormClosed.
        /// </summary>
        private bool isWpfFormOpen;
        private bool isSettingWPFOpen;
        /// <summary>
        /// Set by GetSettings to whichever workbook is active when the calculation starts.
        /// </summary>
        private Workbook InitialWorkbook;

        // Object fields: a field of a WPF type would keep this class from loading without WPF.
        private object wpfFormWindow;
        private object settingWPFWindow;

        /// <summary>
        /// The getter casts the stored object, so a null field stays null. Any non-WPF object in
        /// the field would throw InvalidCastException.
        /// </summary>
        private WPF wpfForm
        {
            get { return (WPF)wpfFormWindow; }
            set { wpfFormWindow = value; }
        }

        private SettingWPF settingWPF
        {
            get { return (SettingWPF)settingWPFWindow; }
            set { settingWPFWindow = value; }
        }

        /// <summary>
        /// The two checks run one after the other, and the second runs whatever the first returned.
        /// The first always calls either Erb or Grb. The second calls Grb on a valid licence, or
        /// Erb only when validation fails and TryGetData succeeds. In any other case the second
        /// block calls neither.
        /// </summary>
        private void Ribbon1_Load(object sender, RibbonUIEventArgs e)
        {
            #region licence check
            // The property is set before DNA_Validate, so validation runs with CDMPathName already
            // pointing at LicPath.
            DNA.DNA_SetProperties("CDMPathName", ThisAddIn.LicPath);

            // Only a positive return value takes the Erb branch. Zero and negative values go to
            // Grb.
            if (DNA.DNA_Validate(HWorld.ProductKey) > 0)
            {
                HWorld.Erb();
            }
            else
            {
                HWorld.Grb();
            }

            #endregion
            #region  Excel licence check
            // The bool returned here is not checked, so key and value go to ValidateLicense with
            // whatever the call left in them.
            Globals.ThisAddIn.TryGetLicenseData(out string key, out string value);

            bool result = Globals.ThisAddIn.ValidateLicense(key, value);
            if (result)
            {
                HWorld.Grb();
            }
            if (!result)
            {
                // strdata is not read again. Modifydata runs whether or not TryGetData succeeded.
                bool data = Globals.ThisAddIn.TryGetData(out string strdata);
                Globals.ThisAddIn.Modifydata();
                if (data)
                {
                    HWorld.Erb();
                }
            }
            #endregion
            // The template list is filled on the UI thread, which owns the ribbon's controls.
            LoadDropList();
            // One setting controls all three row-editing buttons. The designer creates them
            // hidden, so they stay hidden unless enableQuickAdds is true.
            Globals.Ribbons.Ribbon1.button3.Visible = Properties.Settings.Default.enableQuickAdds;
            Globals.Ribbons.Ribbon1.button4.Visible = Properties.Settings.Default.enableQuickAdds;
            Globals.Ribbons.Ribbon1.button7.Visible = Properties.Settings.Default.enableQuickAdds;
        }
        /// <summary>
        /// The first entry is a blank item with no Tag. dropDown1_SelectionChanged returns to that
        /// entry and does nothing when it is picked. Directory.GetFiles throws if templatePath does
        /// not exist, so the exception is raised inside Load. On Windows a three-letter extension
        /// pattern such as "*.xls" also matches longer extensions such as ".xlsx".
        /// </summary>
        private void LoadDropList()
        {
            string searchPattern = "*.xls";

            dropDown1.Items.Clear();
            RibbonDropDownItem item = this.Factory.CreateRibbonDropDownItem();
            item.Label = "";
            dropDown1.Items.Add(item);
            foreach (string file in Directory.GetFiles(templatePath, searchPattern))
            {
                // Only the label is sanitised. Tag keeps the full path that is later passed to
                // Workbooks.Add.
                string fileName = Path.GetFileName(file);
                foreach (char invalidChar in Path.GetInvalidFileNameChars())
                {
                    if (fileName.Contains(invalidChar))
                        fileName = fileName.Replace(invalidChar, '_');

                }
                RibbonDropDownItem item2 = this.Factory.CreateRibbonDropDownItem();
                item2.Label = fileName;
                item2.Tag = file;
                dropDown1.Items.Add(item2);
            }
        }



        /// <summary>
        /// Toggles the drawing editor window. Excel input is turned off while it is open and turned
        /// back on when it closes, through this button or the window's own Closing handler.
        /// </summary>
        private void button6_Click(object sender, RibbonControlEventArgs e)
        {
            // Hidden sheets are renamed before the window opens, so the window sees the new names.
            RenameSheet();
            if (!isWpfFormOpen)
            {
                // A new window is made on every open. Its Closed handler only clears the flag;
                // Interactive is switched back on only in the else branch below.
                wpfForm = new WPF();
                wpfForm.Closed += WpfFormClosed;
                wpfForm.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                wpfForm.Show();
                isWpfFormOpen = true;
                wpfForm.Activate();
                // Interactive is set to false after Show, so Excel ignores keyboard and mouse
                // input while the window is open.
                Globals.ThisAddIn.Application.Interactive = false;
            }

            else
            {
                wpfForm.Close();
                isWpfFormOpen = false;
                Globals.ThisAddIn.Application.Interactive = true;
            }

        }
        private void WpfFormClosed(object sender, EventArgs e)
        {
            isWpfFormOpen = false;
        }
        private void ToggleWpfControlVisibility()
        {
        }

        /// <summary>
        /// Only sheets that have one of the three exact names and are hidden or very hidden are
        /// renamed. The counter goes up per renamed sheet in Worksheets order. For example, if the
        /// first of those sheets is visible and the other two are hidden, the two hidden ones get
        /// suffixes 1 and 2. Excel raises a COM error if the new name already exists in the
        /// workbook.
        /// </summary>
        private void RenameSheet()
        {

            Workbook activeWorkbook = Globals.ThisAddIn.Application.ActiveWorkbook;
            int newNumber = 1;

            foreach (Worksheet worksheet in activeWorkbook.Worksheets)
            {
                // 检查是否符合特定名称
                if (worksheet.Name == "工程圖1" || worksheet.Name == "工程圖2" || worksheet.Name == "工程圖3")
                {
                    // 检查表格是否被隐藏
                    if (worksheet.Visible == Excel.XlSheetVisibility.xlSheetHidden || worksheet.Visible == Excel.XlSheetVisibility.xlSheetVeryHidden)
                    {
                        worksheet.Name = "DimenproDrawing" + newNumber.ToString();
                        newNumber++; // 自动加1
                    }
                }
            }


        }

        /// <summary>
        /// Task panes are stored per workbook under GetActiveWorkbookKey. If a pane exists, its
        /// visibility follows the toggle's Checked state. Otherwise sheets are renamed and
        /// RunTaskPane is awaited to create the pane.
        /// </summary>
        private async void toggleButton1_Click(object sender, RibbonControlEventArgs e)
        {
            string activeWorkbookKey = Globals.ThisAddIn.GetActiveWorkbookKey();
            if (Globals.ThisAddIn.taskPanes.ContainsKey(activeWorkbookKey) && Globals.ThisAddIn.taskPanes[activeWorkbookKey] != null)
            {
                Globals.ThisAddIn.taskPanes[activeWorkbookKey].Visible = ((RibbonToggleButton)sender).Checked;
            }
            else
            {
                RenameSheet();
                await Globals.ThisAddIn.RunTaskPane();
            }
        }

        /// <summary>
        /// The comparison is an exact, case-sensitive string match on the settings sheet name.
        /// </summary>
        private bool checkSettings() 
        {
             
            Workbook activeWorkbook = Globals.ThisAddIn.Application.ActiveWorkbook;
            bool flag=false;
            foreach (Worksheet sheet in activeWorkbook.Worksheets)
            {
                if (sheet.Name == "dimenprosettings")
                {
                    flag = true;
                    break;
                }
            }
            if(flag)
                return true;
            else return false;
        }
        /// <summary>
        /// Same per-workbook pattern as toggleButton1_Click, using inputPanes. RunInputPane is
        /// called without waiting for a result.
        /// </summary>
        private void toggleButton2_Click(object sender, RibbonControlEventArgs e)
        {
            string activeWorkbookKey = Globals.ThisAddIn.GetActiveWorkbookKey();
            if (Globals.ThisAddIn.inputPanes.ContainsKey(activeWorkbookKey) && Globals.ThisAddIn.inputPanes[activeWorkbookKey] != null)
            {

                Globals.ThisAddIn.inputPanes[activeWorkbookKey].Visible = ((RibbonToggleButton)sender).Checked;
            }
            else
            {
                Globals.ThisAddIn.RunInputPane();
            }
        }

        /// <summary>
        /// Subscribing to Closed on every new window lets isSettingWPFOpen reset when the user
        /// closes the window directly.
        /// </summary>
        private void InitializeSettingWPF()
        {
           settingWPF = new SettingWPF();
           settingWPF.Closed += SettingWPFClosed;
        }

        

        /// <summary>
        /// Same open/close toggle as button6_Click. Excel input is off while the settings window is
        /// open.
        /// </summary>
        private void button2_Click(object sender, RibbonControlEventArgs e)
        {
            #region
            if (!isSettingWPFOpen)
            {
                InitializeSettingWPF();
                settingWPF.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                settingWPF.Show();
                isSettingWPFOpen = true;
                settingWPF.Activate();
                Globals.ThisAddIn.Application.Interactive = false;
            }
            else
            {
                settingWPF.Close();
                isSettingWPFOpen = false;
                Globals.ThisAddIn.Application.Interactive = true;
            }
            #endregion

           
        }
        private void SettingWPFClosed(object sender, EventArgs e)
        {
            isSettingWPFOpen = false;
        }
        /// <summary>
        /// Workbooks.Add with a file name creates a new, unsaved workbook based on template1.xlsx
        /// in the roaming AppData folder.
        /// </summary>
        private void button1_Click(object sender, RibbonControlEventArgs e)
        {
            string resourceSubfolder = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            string filePath = $@"{resourceSubfolder}\Dimen Pro\template1.xlsx";
            Globals.ThisAddIn.Application.Workbooks.Add(filePath).Activate();
        }

        /// <summary>
        /// Finds the last row of the numbered list that starts at NoCell. The walk goes down while
        /// cells hold integer serials and collects them into dataList. Text that starts with digits,
        /// such as "3-1", is passed over; the walk stops at the first empty cell or at other text.
        /// Offset never returns null, so the loop ends only through a break.
        /// </summary>
        public void GetLastRow(Range dimCell, Range NoCell, out int endRow, out List<int> dataList)
        {
            int serialNumber = 1;
            int dataValue = 0;
            dataList = new List<int>();
            for (; NoCell != null; NoCell = NoCell.Offset[1, 0])
            {
                // A cell counts as a serial only if its text parses as an integer. Whole-number
                // doubles such as 3.0 print as "3" and pass. For cells 1, 2, "2-1", 3, then empty,
                // dataList becomes [1, 2, 3] and the walk stops at the empty cell.
                if (NoCell.Value != null && int.TryParse(NoCell.Value.ToString(), out dataValue))
                {
                    dataList.Add(dataValue);
                    serialNumber++;
                }
                else
                {
                    if (NoCell.Value == null)
                    {
                        break;
                    }
                    // The pattern is anchored only at the start, so any text that begins with a
                    // digit, such as "12abc", is also passed over.
                    if (!Regex.Match(NoCell.Value.ToString(), @"^(\d+(?:-\d+)?)").Success)
                    {
                        break;
                    }
                }

            }





            // NoCell is now the cell that stopped the walk. If the cell above it is merged, endRow
            // is the top row of that merged block. For serials merged over A10:A11 with the walk
            // stopping at A12, endRow is 10. Otherwise endRow is the row above the stop.
            try
            {
                if ((bool)NoCell.Offset[-1, 0].MergeCells)
                {
                    Range lastMergedCells = NoCell.Offset[-1, 0].MergeArea;
                    NoCell = lastMergedCells.Cells[1, 1];
                    endRow = NoCell.Row;
                }
                else
                {
                    endRow = NoCell.Row - 1;
                }

            }
            catch
            {
                // Reached when reading the row above fails, for example when the walk stopped in
                // row 1, which has no row above it.
                endRow = NoCell.Row;
            }

        }



        /// <summary>
        /// Duplicates the selected row directly below it and renumbers the serials. On the last
        /// list row (endRow) the copy is pasted over the next row. Inside the list the copied row
        /// is inserted and the rows below move down. A selection below endRow returns after the
        /// Copy call.
        /// </summary>
        private void button3_Click(object sender, RibbonControlEventArgs e)
        {
            Range dimCell = Globals.ThisAddIn.Application.Range[Properties.Settings.Default.DimCell];
            Range NoCell = Globals.ThisAddIn.Application.Range[Properties.Settings.Default.NoCell];

            GetLastRow(dimCell, NoCell, out int endRow, out List<int> dataList);

            Excel.Range selectedCell = Globals.ThisAddIn.Application.Selection as Excel.Range;
            int startRow = selectedCell.Row;
            Excel.Range sel = selectedCell.EntireRow;
            sel.Copy();
            // With copy mode active, Insert puts the copied row into the new space rather than
            // blank cells.
            Globals.ThisAddIn.Application.CutCopyMode = XlCutCopyMode.xlCopy;
            Excel.Range targetarea = sel.Offset[1, 0];
            if (selectedCell.Row == endRow)
            {
                sel.Copy(targetarea);
            }
            else
            {
                if (selectedCell.Row > endRow)
                {
                    return;
                }
                targetarea.Insert(XlInsertShiftDirection.xlShiftDown);
            }
            // The new row is always given a height of 25.1 points.
            targetarea.RowHeight = 25.1;

            // Convert.ToInt32 turns an empty cell into 0. With the selection on row 5 holding
            // serial 3 and endRow 8, rows 6 to 9 receive 4 to 7.
            int num = Convert.ToInt32(((Excel.Range)Globals.ThisAddIn.Application.Cells[startRow, NoCell.Column]).Value);
            for (int i = startRow + 1; i <= endRow + 1; i++)
            {
                Excel.Range range = (Excel.Range)Globals.ThisAddIn.Application.Cells[i, NoCell.Column];
                range.Value = i - startRow + num;
                Marshal.ReleaseComObject(range);
            }

            Marshal.ReleaseComObject(targetarea);
            Marshal.ReleaseComObject(sel);
            Marshal.ReleaseComObject(selectedCell);
            Marshal.ReleaseComObject(NoCell);
            Marshal.ReleaseComObject(dimCell);
            Marshal.ReleaseComObject(selectedCell);
            Marshal.ReleaseComObject(sel);
            Marshal.ReleaseComObject(targetarea);
        }

        /// <summary>
        /// Deletes the selected row and then lowers the serials below it by one. endRow is measured
        /// before the delete, so after it the list ends on the row above endRow.
        /// </summary>
        private void button4_Click(object sender, RibbonControlEventArgs e)
        {

            Range dimCell = Globals.ThisAddIn.Application.Range[Properties.Settings.Default.DimCell];
            Range NoCell = Globals.ThisAddIn.Application.Range[Properties.Settings.Default.NoCell];

            GetLastRow(dimCell, NoCell, out int endRow, out List<int> dataList);

            Excel.Range selectedCell = Globals.ThisAddIn.Application.Selection as Excel.Range;

            int startRow = selectedCell.Row;

            selectedCell.EntireRow.Delete(XlDeleteShiftDirection.xlShiftUp);

            // Rows that were below the deleted row have moved up one. With the list on rows 3 to 8
            // and row 5 deleted, rows 5 to 7 are each lowered by one.
            for (int i = startRow; i < endRow; i++)
            {
                Excel.Range targetCell = Globals.ThisAddIn.Application.Cells[i, NoCell.Column];
                int serialNumber = Convert.ToInt32(targetCell.Value);
                targetCell.Value = (serialNumber-1);
                Marshal.ReleaseComObject(targetCell);
            }

            Marshal.ReleaseComObject(selectedCell);
            Marshal.ReleaseComObject(NoCell);
            Marshal.ReleaseComObject(dimCell);
        }


        /// <summary>
        /// Appends rows after the last list row until the serials reach the number the user enters.
        /// Each new row is a copy of columns A to AB of the previous row. The serial is always read
        /// and written in column A, whatever column NoCell names.
        /// </summary>
        private void button7_Click(object sender, RibbonControlEventArgs e)
        {


            Excel.Worksheet worksheet = (Excel.Worksheet)Globals.ThisAddIn.Application.ActiveSheet;

            Range dimCell = Globals.ThisAddIn.Application.Range[Properties.Settings.Default.DimCell];
            Range NoCell = Globals.ThisAddIn.Application.Range[Properties.Settings.Default.NoCell];
            GetLastRow(dimCell, NoCell, out int lastRow, out List<int> dataList);
   
            Range lastSerialCell = Globals.ThisAddIn.Application.Cells[lastRow, NoCell.Column] as Range;
            // An empty last serial cell converts to 0.
            int endNumber = Convert.ToInt32(lastSerialCell.Value);
            // Blank or non-numeric input, and a cancelled InputBox (an empty string), count as 0 and
            // are refused below.
            int.TryParse(Interaction.InputBox(Language.strings.lastserialnumber + endNumber + Environment.NewLine + Language.strings.enterlastnumber, "", "", -1, -1), out int lastNumber);
            // Only additions of 1 to 200 rows go ahead. For example, with last serial 10 and input
            // 13, count is 3 and the new rows get 11, 12 and 13.
            int count = lastNumber - endNumber;
            if (count < 1)
            {
                System.Windows.Forms.MessageBox.Show(Language.strings.enternumbertip);
                return;
            }
            else if (count > 200)
            {
                System.Windows.Forms.MessageBox.Show(Language.strings.TheOperationWillAddMoreThan200RowsAtOncePleaseReduceTheNumber);
                return;


            }
            for (int i = 0; i < count; i++)
            {

                Excel.Range sourceRange = worksheet.Range[$"A{lastRow}:AB{lastRow}"];
                Excel.Range targetarea = worksheet.Range[$"A{lastRow + 1}:AB{lastRow + 1}"];
                sourceRange.Copy();
                targetarea.RowHeight = 25.1;
                // Because the source row was just copied, the inserted row is a copy of it. Its
                // column A then holds the copied serial, which the next lines raise by one.
                targetarea.Insert(XlInsertShiftDirection.xlShiftDown);
                Excel.Range cell = worksheet.Range[$"A{lastRow + 1}"];
               
                int serialNumber = Convert.ToInt32(cell.Value2);
                cell.Value2 = serialNumber + 1;
                Marshal.ReleaseComObject(cell);



                Marshal.ReleaseComObject(targetarea);
                Marshal.ReleaseComObject(sourceRange);
                Marshal.ReleaseComObject(targetarea);
                Marshal.ReleaseComObject(cell);
                // Moving lastRow forward makes the next pass copy the row that was just inserted.
                lastRow++;
            }
            Marshal.ReleaseComObject(worksheet);
            // Clearing the clipboard ends the copy that each pass left active.
            System.Windows.Forms.Clipboard.Clear();
        }

        private void Ifsettingnotexist()
        {
            System.Windows.MessageBox.Show(Language.strings.ConfigurationnotsavedContent, Language.strings.Configurationnotsaved);
        }

        /// <summary>
        /// button8 calls this before it reads any Properties.Settings values. If a sheet named
        /// exactly "dimenprosettings" exists, a SettingWPF is created without being shown, and only
        /// its getSettings is called. Otherwise the user sees a message and the calculation stops.
        /// </summary>
        private bool GetSettings()
        {
            InitialWorkbook = Globals.ThisAddIn.Application.ActiveWorkbook;
            foreach (Excel.Worksheet sheet in InitialWorkbook.Worksheets)
            {
                if (sheet.Name == "dimenprosettings")
                {
                    SettingWPF settingWPF = new SettingWPF();
                    settingWPF.getSettings();
                    return true;
                }
            }
            Ifsettingnotexist();
            return false;
        }

        /// <summary>
        /// Walks the dimension column from dimCell's row to endRow. Each dimension text is turned
        /// into upper and lower limits, and each measured cell in that row is coloured. For
        /// example, dimension "10" with tolerance cell "+0.1", newline, "-0.2" becomes "10
        /// +0.1/-0.2", which gives upper 10.1 and lower 9.8.
        /// </summary>
        private void button8_Click_1(object sender, RibbonControlEventArgs e)
        {
            if (!GetSettings()) return;
            Range startRange = Globals.ThisAddIn.Application.Range[Properties.Settings.Default.StartCal];
            Range endRange = Globals.ThisAddIn.Application.Range[Properties.Settings.Default.EndCal];

            Range dimCell = Globals.ThisAddIn.Application.Range[Properties.Settings.Default.DimCell];
            Range NoCell = Globals.ThisAddIn.Application.Range[Properties.Settings.Default.NoCell];
            Range upperCell = Globals.ThisAddIn.Application.Range[Properties.Settings.Default.UpperCell];
            Range lowerCell = Globals.ThisAddIn.Application.Range[Properties.Settings.Default.LowerCell];

            GetLastRow(dimCell, NoCell, out int endRow, out List<int> dataList);
            try
            {
                for (int i = dimCell.Row; i <= endRow; i++)
                {
                    string strTemp=null;
                    Range range = Globals.ThisAddIn.Application.Cells[i, dimCell.Column];

                    // A row inside a merged block, other than its top row, is skipped so that each
                    // merged dimension is handled once.
                    if (range.MergeArea.Row != range.Row)
                    {

                        continue;
                    }

                    if (range.Value == null)
                    {
                        continue;
                    }
                    Range toleranceCell = range.Offset[0, 1];

                    // When ToleranceSetting is true, the tolerance cell is ignored and only the
                    // dimension text is parsed.
                    if (!Properties.Settings.Default.ToleranceSetting)
                    {
                        if (toleranceCell.Value != null)
                        {
                            strTemp = toleranceCell.Value.ToString().Replace(Environment.NewLine, "/");
                            strTemp = range.Value.ToString() + " " + strTemp;
                        }
                        else
                        {
                            strTemp = range.Value.ToString();
                        }



                    }
                    else
                    {
                        strTemp = range.Value.ToString();
                    }
                    if (strTemp != null)
                    {
                        var (upper, lower) = ParseTolerance(strTemp);
                        Range xRange;
                        // When both limits share one column, upper goes in row i and lower in row
                        // i+1. When they are in different columns, both go in row i. Neither is
                        // written when putDimension is false.
                        if (upperCell.Column == lowerCell.Column && Properties.Settings.Default.putDimension)
                        {
                            xRange = Globals.ThisAddIn.Application.Cells[i, upperCell.Column];
                            Range lowerBoundRange = xRange.Offset[1, 0];
                            xRange.Value = upper;
                            lowerBoundRange.Value = lower;
                            Marshal.ReleaseComObject(lowerBoundRange);
                            Marshal.ReleaseComObject(xRange);
                        }
                        else if (Properties.Settings.Default.putDimension)
                        {
                            Range xRangeU = Globals.ThisAddIn.Application.Cells[i, upperCell.Column];
                            Range xRangeL = Globals.ThisAddIn.Application.Cells[i, lowerCell.Column];
                            xRangeU.Value = upper;
                            xRangeL.Value = lower;
                            Marshal.ReleaseComObject(xRangeL);
                            Marshal.ReleaseComObject(xRangeU);
                        }

                        // The measured cells run from the StartCal column to the EndCal column in
                        // the same row.
                        Range measuredCells = Globals.ThisAddIn.Application.Range[Globals.ThisAddIn.Application.Cells[i, startRange.Column], Globals.ThisAddIn.Application.Cells[i, endRange.Column]];

                        
                        foreach (Range cell in measuredCells.Cells)
                        {
                            // Each item from Cells is a single cell, so this inner loop runs once
                            // per cell.
                            for (int column = 1; column <= cell.Columns.Count; column++)
                            {
                                HighlightOutOfRangeCells(upper, lower, cell);

                            }
                            Marshal.ReleaseComObject(cell);
                        }
                        Marshal.ReleaseComObject(measuredCells);
                    }
                    Marshal.ReleaseComObject(toleranceCell);
                    Marshal.ReleaseComObject(range);
                }
            }
            catch (Exception ex)
            {
                // Any error ends the row loop. The COM objects are still released and the
                // completion message below is still shown.
                System.Windows.Forms.MessageBox.Show(ex.Message, Language.strings.error, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
            Marshal.ReleaseComObject(upperCell);
            Marshal.ReleaseComObject(dimCell);
            Marshal.ReleaseComObject(endRange);
            Marshal.ReleaseComObject(NoCell);
            Marshal.ReleaseComObject(startRange);
            Marshal.ReleaseComObject(lowerCell);
            System.Windows.Forms.MessageBox.Show(Language.strings.calculationcompleted, Language.strings.SystemMsg, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);

        }



        /// <summary>
        /// Turns a dimension string into (upper, lower), where either limit can stay null. A
        /// full-width "～" range such as "10～12" gives lower 10 and upper 12. The
        /// number-and-tolerance region at the end always runs afterwards, and it can overwrite
        /// limits set by the earlier branches. A string with no digit returns (null, null).
        /// </summary>
        public static (double? upper, double? lower) ParseTolerance(string input)
        {
            double? upper = null;
            double? lower = null;
            // 判断input是否存在数字，如果不存在则返回null
            if (!Regex.IsMatch(input, @"\d"))
            {
                return (null, null);
            }
            if (input.Contains("～") )
            {

                string pattern = @"(\d+(\.\d+)?)～(\d+(\.\d+)?)";
                Match match = Regex.Match(input, pattern);
                if (match.Success)
                {
                    lower = double.Parse(match.Groups[1].Value);
                    upper = double.Parse(match.Groups[3].Value);
                }
            }
            else if (input.StartsWith("{") && input.EndsWith("}") ||input.EndsWith("Æ"))
            {


                //{-7ä~│23.698*Ý}
                //{â63.06`~|+0.1Î}
                // {3.97Ý~-0.13~|0}Φ0.07 Ⓜ® FС5.EP

                input= input.Remove(0, 5);

                // The first five characters were dropped above. The text is then cut at "~|", or
                // "~}" is removed if "~|" is absent. After that only digits and dots are kept, so
                // "lower" is whatever that leaves. double.Parse throws if nothing remains.
                int index = input.IndexOf("~|");
                if (index == -1)
                {
                    input= Regex.Replace(input, @"~}", "");
                }
                else
                {
                    input = input.Substring(0, index);
                }
                input = Regex.Replace(input, "[~_`]", "");

                if (input.Contains("Î"))
                {
                    input = input.Split('Î')[0];

                }
                string result = "";
                foreach (char c in input)
                {
                    // 如果是数字或小数点，则将其添加到结果字符串中
                    if (char.IsDigit(c) || c == '.')
                    {
                        result += c;
                    }
                }
                lower = double.Parse(result);
                upper = 0.00;
            }

            #region 圓
            // Spaces and newlines become "/", so "20 ±0.5" splits into ["20", "±0.5"]. The base
            // number is the first numeric match in the first piece.
            string numberPattern = @"-?\d+(?:\.\d+)?";
            string[] strArray = input.Replace("Ø", "").Replace("à", "").Replace("è", "").Replace("`", "").Replace(" ", "/").Replace("\n", "/")
    .Split(new char[] { '/', '\x0001' });
            MatchCollection matches = Regex.Matches(strArray[0], numberPattern);
            double number;
            try
            {
                number = double.Parse(matches[0].Value);
            }
            catch
            {
                // Reached when the first piece has no number, for example when it is a label. The
                // base is then taken from the first piece that holds a number. If no piece holds
                // one, this lookup throws out of the method.
                List<string> numericPieces = new List<string>();
                foreach (var chunk in strArray)
                {
                    if (Regex.IsMatch(chunk, numberPattern))
                    {
                        numericPieces.Add(chunk);
                    }
                }
                strArray = numericPieces.ToArray();
                matches = Regex.Matches(strArray[0], numberPattern);
                number = double.Parse(matches[0].Value);
            }

            // A base of exactly -1 skips all tolerance cases below.
            if (number != -1)
            {
                if (strArray.Length == 3)
                {
                    // Percentages are both added to 100%. "50 +10%/-5%" gives upper 55 and lower
                    // 47.5. Without "%", "10 +0.1/-0.2" gives upper 10.1 and lower 9.8.
                    if (strArray[1].Contains("%") || strArray[2].Contains("%"))
                    {
                        // Remove the % symbol from the part before and after the plus sign
                        strArray[1] = strArray[1].Replace("%", "");
                        strArray[2] = strArray[2].Replace("%", "");

                        if (double.TryParse(strArray[1], out double num1) && double.TryParse(strArray[2], out double num2))
                        {
                            double percentage1 = num1 / 100;
                            double percentage2 = num2 / 100;
                            upper = number * (1 + percentage1);
                            lower = number * (1 + percentage2);
                        }
                    }
                    else
                    {
                        // If no % symbol, add the numbers and the number
                        if (double.TryParse(strArray[1], out double num1) && double.TryParse(strArray[2], out double num2))
                        {
                            upper = number + num1;
                            lower = number + num2;
                        }
                    }
                }

                else if (strArray.Length == 2 && input.Contains("±") && !input.EndsWith("%"))
                {
                    strArray[1] = strArray[1].Replace("±", "");
                    if (double.TryParse(strArray[1], out double num1))
                    {
                        upper = number + num1;
                        lower = number - num1;
                    }
                }
                else if (strArray.Length == 2 && input.EndsWith(" Max"))
                {

                    // "5 Max" gives upper 5 and lower 0. The " Min" case below sets only lower, so
                    // upper stays null.
                    upper = number;
                    lower = 0;
                }
                else if (strArray.Length == 2 && input.EndsWith(" Min"))
                {

                    lower = number;
                }
                else if (input.Contains("±") && input.EndsWith("%"))
                {
                    // "100 ±5%" splits into two pieces but ends with "%", so it skips the plain ±
                    // case and lands here. It gives upper 105 and lower 95.
                    strArray[1] = strArray[1].Replace("±", "").Replace("%", "");
                    if (double.TryParse(strArray[1], out double num1))
                    {
                        double percentage = num1 / 100;
                        upper = number * (1 + percentage);
                        lower = number * (1 - percentage);
                    }
                }
                else if (input.Contains("+") || input.Contains("-"))
                {
                    // Three-piece input is handled above, so this branch only runs with more than
                    // three pieces. Here the second percentage is subtracted, while the
                    // three-piece branch adds it.
                    if (input.EndsWith("%") && strArray.Length > 2)
                    {
                        strArray[1] = strArray[1].Replace("%", "");
                        strArray[2] = strArray[2].Replace("%", "");
                        if (double.TryParse(strArray[1], out double num1) && double.TryParse(strArray[2], out double num2))
                        {
                            double percentage1 = num1 / 100;
                            double percentage2 = num2 / 100;
                            upper = number * (1 + percentage1);
                            lower = number * (1 - percentage2);
                        }
                    }
                }
            }

            #endregion
            return (upper, lower);
        }


        /// <summary>
        /// First resets the cell to plain formatting. "NG" text in any case marks the cell NG. Any
        /// other non-numeric text, or null limits on both sides, leaves the cell plain. With limits
        /// 9.8 and 10.1, a value of 10.2 is NG and 10.0 is OK.
        /// </summary>
        private void HighlightOutOfRangeCells(double? U, double? L, Range measured)
        {
            if (measured.Value != null)
            {
                setCellWhite(measured);

                if (measured.Value is string strValue && strValue.Equals("NG", StringComparison.OrdinalIgnoreCase))
                {
                    setCellNG(measured);

                }
                else if (U == null && L == null)
                {
                    return;
                }
                else 
                {
                    double result = 0;
                    if (double.TryParse(measured.Value.ToString(), out result))
                    {
                        // Lifted comparisons with a null limit are false, so each check tests only
                        // the limits that are present. With only an upper limit, a value above it
                        // is NG, but a value at or below it stays plain.
                        if (U == null && (result < L && L != null))
                        {
                                setCellNG(measured);
                                return;

                        }
                        if (U == null && (result >= L && L != null))
                        {
                                setCellOK(measured);
                         
                        }
                        if ((result < L && L != null) || (result > U && U != null))
                        {
                                setCellNG(measured);
                           
                        }
                        else if (result >= L && L != null && result <= U && U != null)
                        {
                            setCellOK(measured);

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies to the whole selection, whatever its size.
        /// </summary>
        private void button11_Click(object sender, RibbonControlEventArgs e)
        {
            Range selectedRange = Globals.ThisAddIn.Application.Selection;
            setCellOK(selectedRange);
            Marshal.ReleaseComObject(selectedRange);
        }
        private void setCellNG(Excel.Range TargetCell)
        {
            TargetCell.Font.Bold = false;
            TargetCell.Font.Color = ColorTranslator.ToOle(System.Drawing.Color.Black);
            TargetCell.Interior.Color = ColorTranslator.ToOle(System.Drawing.Color.LightPink);
        }

        /// <summary>
        /// ColorTranslator.ToOle drops the alpha channel, so Transparent gives a white fill rather
        /// than no fill. The same applies in setCellWhite.
        /// </summary>
        private void setCellOK(Excel.Range TargetCell)
        {
            TargetCell.Font.Bold = true;
            TargetCell.Font.Color = ColorTranslator.ToOle(System.Drawing.Color.Green);
            TargetCell.Interior.Color = ColorTranslator.ToOle(System.Drawing.Color.Transparent);
        }

        private void setCellWhite(Excel.Range TargetCell)
        {
            TargetCell.Font.Bold = false;
            TargetCell.Font.Color = ColorTranslator.ToOle(System.Drawing.Color.Black);
            TargetCell.Interior.Color = ColorTranslator.ToOle(System.Drawing.Color.Transparent);
        }

        private void button12_Click(object sender, RibbonControlEventArgs e)
        {

            Range selectedRange = Globals.ThisAddIn.Application.Selection;
            setCellNG(selectedRange);
            Marshal.ReleaseComObject(selectedRange);
        }

        private void button13_Click(object sender, RibbonControlEventArgs e)
        {
            Range selectedRange = Globals.ThisAddIn.Application.Selection;
            setCellWhite(selectedRange);
            Marshal.ReleaseComObject(selectedRange);

        }

        private void Trigger_Click(object sender, RibbonControlEventArgs e)
        {

        }

        private void button14_Click(object sender, RibbonControlEventArgs e)
        {
        }

        /// <summary>
        /// Opens Form2 if the shared flag on ThisAddIn is false, otherwise closes the instance this
        /// ribbon opened.
        /// </summary>
        private void button9_Click_1(object sender, RibbonControlEventArgs e)
        {
            #region
            if (!Globals.ThisAddIn.isForm2Open)
            {
                form2 = new Form2();
                form2.StartPosition = FormStartPosition.CenterScreen;
 
                form2.Show();
                Globals.ThisAddIn.isForm2Open = true;

            }
            else
            {
                form2.Close();
                Globals.ThisAddIn.isForm2Open = false;
            }
            #endregion

        }

        /// <summary>
        /// Picking a template creates a new workbook based on that file and switches to the Add-ins
        /// tab. The blank first entry has no Tag and opens nothing.
        /// </summary>
        private void dropDown1_SelectionChanged(object sender, RibbonControlEventArgs e)
        {
            RibbonDropDownItem selectedItem = dropDown1.SelectedItem;

            if (selectedItem != null)
            {
                string filePath = selectedItem.Tag?.ToString();

                // 如果路径不为空，执行相关操作
                if (!string.IsNullOrEmpty(filePath))
                {
                    Globals.ThisAddIn.Application.Workbooks.Add(filePath).Activate();
                    this.RibbonUI.ActivateTabMso("TabAddIns");
                }
            }
            // Returning to the blank entry lets the same template be picked again as a new
            // selection.
            dropDown1.SelectedItemIndex = 0;
        }

        private void button1_Click_1(object sender, RibbonControlEventArgs e)
        {
            // Opens the template folder in Explorer.
            System.Diagnostics.Process.Start("explorer.exe", templatePath);
        }

        private void button10_Click(object sender, RibbonControlEventArgs e)
        {

            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.FileName = $"{templatePath}\\Dimen Pro說明.pdf";
            // UseShellExecute with the "open" verb opens the PDF with whatever program is
            // associated with that file type.
            startInfo.UseShellExecute = true;
            startInfo.Verb = "open";
            Process.Start(startInfo);

        }

        private void button5_Click(object sender, RibbonControlEventArgs e)
        {
        }
    }
}

/*
 * Event handlers for the WPF ballooning window: canvas mouse gestures, status-line hints on hover,
 * a stamp-shape change, combo box setup, and replacing the PDF drawing while keeping its balloon
 * data. On replace, the user picks a PDF of at most three pages and confirms. Each page is
 * rendered to a 300 dpi bitmap and pasted through the clipboard into A1 of a sheet named
 * DimenproDrawing plus the page number, and the PDF path goes in J1. Rows whose column D page
 * number exceeds the new page count are deleted, and each sheet is made very hidden. Sheets 2 and
 * 3 are deleted before the page loop, and the sheet list and canvas image are reloaded after it,
 * using the shared fields filePath, InitialWorkbook and engineeringWorksheets.
 */
using ExcelAddIn2.Language;
using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using DataFormats = System.Windows.Forms.DataFormats;
using DragDropEffects = System.Windows.DragDropEffects;
using Image = System.Drawing.Image;
using Line = System.Windows.Shapes.Line;
using Point = System.Windows.Point;
using PointF = System.Drawing.PointF;
using Rectangle = System.Windows.Shapes.Rectangle;
using Size = System.Windows.Size;
using Worksheet = Microsoft.Office.Interop.Excel.Worksheet;


namespace ExcelAddIn2
{
    public partial class WPF : System.Windows.Window
    {

        private void myCanvas_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Only a middle-button double click resets the view; single clicks and other buttons
            // fall through with no effect here.
            if (e.ChangedButton == MouseButton.Middle && e.ClickCount == 2)
            {
                // Clears the shared drag flag before the reset so a drag in progress does not keep
                // moving the canvas from the restored position.
                _isDragging = false;
                ResetCanvasImageLocation();
            }
        }
        private void ResetCanvasImageLocation()
        {
            // The canvas RenderTransform must be a MatrixTransform for this to work; setting it to
            // Identity drops whatever translation and scale the matrix held.
            MatrixTransform renderTransform = this.myCanvas.RenderTransform as MatrixTransform;

            renderTransform.Matrix = Matrix.Identity;
        }

        private void Button_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Each MouseEnter handler below writes a localized hint into CurrentFunction
            // describing what the hovered control does.
            this.CurrentFunction.Text = ExcelAddIn2.Language.strings.Button_MouseEnter_CloseTheBallooningEditorAllOfTheBallooningDataWillKeepToCurrentExcelFileSaveThisExcelFileToKeepData;
        }

        private void forward_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.CurrentFunction.Text = ExcelAddIn2.Language.strings.forward_MouseEnter_MoveToNextPage;
        }

        private void back_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.CurrentFunction.Text = ExcelAddIn2.Language.strings.back_MouseEnter_MoveToPreviousPage;
        }

        private void ChkDelete_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.CurrentFunction.Text = ExcelAddIn2.Language.strings.ChkDelete_MouseEnter_ClickTheLeftMouseButtonAndSelectTheBalloonToDelete;
        }

        private void Button_MouseEnter_1(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.CurrentFunction.Text = ExcelAddIn2.Language.strings.Button_MouseEnter_1_ClickTheLeftMouseButtonToInsertABalloonBetweenCurrentNumbers;
        }

        private void ChkStamp_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.CurrentFunction.Text = ExcelAddIn2.Language.strings.ChkStamp_MouseEnter_ClickTheLeftMouseButtonToStartBallooningTheDrawing;
        }

        private void BtnExport_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.CurrentFunction.Text = ExcelAddIn2.Language.strings.BtnExport_MouseEnter_ExportAPDFDrawingWithBallooning;
        }

        private void Button_MouseEnter_2(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.CurrentFunction.Text = ExcelAddIn2.Language.strings.Button_MouseEnter_2_ImportAPDFDrawingFileToStartBallooningMax3Pages;
        }


        private void myCanvas_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Hides the cursor ellipse once the pointer leaves the canvas.
            this.myEllipse.Visibility = Visibility.Hidden;
        }

        private void ZoomIn_MouseDown(object sender, MouseButtonEventArgs e)
        {

        }

        // Modify the existing stamp element when right-clicked
        private void ModifyStampElement(object sender, MouseEventArgs e)
        {
            // e.RightButton reports the mouse device's state, so this acts only while the right
            // button is held.
            if (e.RightButton == MouseButtonState.Pressed)
            {
                var element = this.stampsCanvas.InputHitTest(e.GetPosition(this.stampsCanvas)) as UIElement;
                // The stamp is a StackPanel of shapes, so the hit element's visual parent is taken
                // as the stamp, and anything not inside a StackPanel is ignored.
                var stackPanel = element == null ? null : VisualTreeHelper.GetParent(element) as StackPanel;
                if (element != null && stackPanel != null)
                {
                    // Find and modify the existing elements
                    var circle = stackPanel.FindName("CircleStamp") as Ellipse;
                    // Only a stamp still holding a circle is changed; a stamp that already shows a
                    // diamond has no CircleStamp and is left alone.
                    if (circle != null)
                    {
                        stackPanel.Children.Remove(circle);
                        Polygon diamond = CreateDiamond(15);
                        diamond.Name = "DiamondStamp";
                        stackPanel.Children.Add(diamond);
                    }
                }
            }
        }
        private Polygon CreateDiamond(double size)
        {
            // The four vertices sit at the midpoints of the bounding square's edges; for size 15
            // they are (0,7.5), (7.5,0), (15,7.5) and (7.5,15).
            return new Polygon
            {
                Name = "DiamondStamp",
                Points = new PointCollection
        {
            new System.Windows.Point(0, size / 2),
            new System.Windows.Point(size / 2, 0),
            new System.Windows.Point(size, size / 2),
            new System.Windows.Point(size / 2, size),
        },
                Fill = System.Windows.Media.Brushes.Transparent,
                Stroke = System.Windows.Media.Brushes.Red
            };
        }


        private void Button_Click_9(object sender, RoutedEventArgs e)// modify stamp shape
        {
            // Builds a MouseEventArgs on the primary mouse device so ModifyStampElement reads the
            // live button state and pointer position.
            ModifyStampElement(sender, new MouseEventArgs(Mouse.PrimaryDevice, 0));
        }

        void Button_Click_10(object sender, RoutedEventArgs e)
        {
        }

        private void Btn_Replace_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();

            // Set default file extension
            openFileDialog.DefaultExt = ".pdf";
            // Limits the picker to .pdf files.
            openFileDialog.Filter = "files (.pdf)|*.pdf";
            bool? result = openFileDialog.ShowDialog();

            //when user click ok, then process
            if (result == true)
            {

                //check re-import confirm
                System.Windows.Forms.DialogResult confirmResult = System.Windows.Forms.MessageBox.Show(
              ExcelAddIn2.Language.strings.Btn_Replace_Click_AfterConfirmationTheDrawingWillBeReplacedAndTheBallooningInformationWillStillBeRetainedDoYouWantToExecuteIt,
               ExcelAddIn2.Language.strings.Btn_Replace_Click_Confirm,
                System.Windows.Forms.MessageBoxButtons.YesNo,
                System.Windows.Forms.MessageBoxIcon.Question);
                //determine for yes or no
                if (confirmResult == System.Windows.Forms.DialogResult.No)
                {// click no
                    // Choosing No shows a cancelled notice and leaves the sheets and filePath
                    // untouched.
                    System.Windows.Forms.MessageBox.Show(ExcelAddIn2.Language.strings.ButtonInserStamp_Cancelled,ExcelAddIn2.Language.strings.Btn_Replace_Click_System);
                    return; // Exit the function
                }//continue program when click yea
                //mouse shows hour glass
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                // Holds the sheet for the current page; after the loop it refers to the last
                // page's sheet, which is the one released at the end.
                Microsoft.Office.Interop.Excel.Worksheet tempSheet = null;

                // filePath is overwritten here, before the PDF is loaded, and is later written
                // into J1 of each page sheet.
                filePath = openFileDialog.FileName;


                // Load a PDF file
                Spire.Pdf.PdfDocument document = new Spire.Pdf.PdfDocument();
                document.LoadFromFile(filePath);
                int pageCount = document.Pages.Count;
                // The page-count check runs before any sheet is deleted, so a rejected file leaves
                // the workbook as it was.
                if (pageCount > 3)
                {
                    MessageBox.Show(ExcelAddIn2.Language.strings.threepdfsupported, ExcelAddIn2.Language.strings.error);
                    System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
                    document.Dispose();
                    return;
                }
                // Only DimenproDrawing1 survives, so its markup rows are kept. Pages 2 and 3 are
                // rebuilt from the new file, once it is known to have at most 3 pages.
                DeleteSheetsIfExist("DimenproDrawing2", "DimenproDrawing3"); // Delete engineering sheets if present

                // Loop through each page and save it as an image
                for (int i = 1; i <= pageCount; i++)
                {
                    // Check if the sheet already exists
                    try
                    {
                        // Indexing Worksheets by a missing name throws, which sends control to the
                        // catch block that creates the sheet.
                        tempSheet = InitialWorkbook.Worksheets["DimenproDrawing" + i.ToString()];
                        tempSheet.Visible = XlSheetVisibility.xlSheetVisible;
                        tempSheet.Activate();
                        // DisplayAlerts is turned on so Excel prompts are shown again during the
                        // paste.
                        tempSheet.Application.DisplayAlerts = true;
                    }
                    catch
                    {
                        // The sheet doesn't exist, add a new one
                        tempSheet = (Microsoft.Office.Interop.Excel.Worksheet)InitialWorkbook.Worksheets.Add(After: InitialWorkbook.Worksheets[InitialWorkbook.Worksheets.Count]);
                        tempSheet.Visible = XlSheetVisibility.xlSheetVisible;
                        tempSheet.Name = "DimenproDrawing" + i.ToString();
                        tempSheet.Activate();
                        tempSheet.Application.DisplayAlerts = true;
                    }

                    // Check and delete image in cell A1 if it exists
                    // Delete specifically the image in cell A1 if it exists
                    Pictures pictures = tempSheet.Pictures() as Pictures;

                    // Only the first picture anchored at A1 is removed, so the old page image is
                    // replaced rather than stacked under the new one.
                    foreach (Picture picture in pictures)
                    {
                        if (picture.TopLeftCell.Address == tempSheet.Range["A1"].Address && picture.ShapeRange.Count > 0)
                        {
                            // The sheet is unprotected first so the picture can be selected and
                            // deleted.
                            tempSheet.Unprotect("WORKSHEET_PASSWORD");
                            picture.Select();
                            picture.Delete();
                            break;
                        }
                    }
                    // Spire page indices are zero-based, so loop index i maps to page i-1; both
                    // resolution arguments are 300 dpi.
                    Image img = document.SaveAsImage(i - 1, Spire.Pdf.Graphics.PdfImageType.Bitmap, 300, 300);

                    MemoryStream ms = new MemoryStream();
                    // The bitmap is encoded as BMP into memory so WPF can decode it without a
                    // temporary file.
                    img.Save(ms, ImageFormat.Bmp);

                    // Convert the memory stream to a memory stream that can be used by System.Windows
                    ms.Seek(0, System.IO.SeekOrigin.Begin);

                    // Convert the memory stream to a BitmapImage
                    BitmapImage bitmapImage = new BitmapImage();
                    bitmapImage.BeginInit();
                    bitmapImage.StreamSource = ms;
                    // OnLoad decodes the whole image during EndInit, so the stream can be disposed
                    // further down without breaking bitmapImage.
                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    bitmapImage.EndInit();

                    // Set the BitmapImage as the Clipboard content
                    System.Windows.Clipboard.SetImage(bitmapImage);
                    Microsoft.Office.Interop.Excel.Range pasteRange = tempSheet.Cells[1, 1]; // Cell A1

                    // Select the range where the image will be pasted
                    pasteRange.Select();
                    // A1 is cleared so the image lands on an empty cell; its value is saved first
                    // and written back after the paste, though formats removed by Clear are not
                    // restored.
                    dynamic valueBackup;
                    valueBackup = pasteRange.Value;

                    // Clear the cell to avoid displaying the original value during paste
                    pasteRange.Clear();

                    // Perform the paste operation
                    // workaround, to paste as image in the Cell A1, need to paste specific.
                    tempSheet.PasteSpecial(pasteRange, IconLabel: "Drawing", NoHTMLFormatting: false);
                    pasteRange.Value = valueBackup;

                    // Clean up
                    ms.Dispose();
                    img.Dispose();

                    // J1 holds the PDF path for the sheet.
                    Microsoft.Office.Interop.Excel.Range filePathRange = (Microsoft.Office.Interop.Excel.Range)tempSheet.Cells[1, 10];//store file name
                    // Balloon rows for pages past the new page count are removed before the path
                    // is written.
                    ProcessWorksheetBasedOnPageCount(tempSheet, pageCount);
                    filePathRange.Value = filePath;

                    Marshal.ReleaseComObject(pasteRange);

                    // Very hidden sheets cannot be unhidden from Excel's own Unhide dialog; only
                    // code can show them again.
                    tempSheet.Visible = Microsoft.Office.Interop.Excel.XlSheetVisibility.xlSheetVeryHidden;


                }

                // Load the first engineering sheet
                // Refresh the list of worksheets after adding a new one
                engineeringWorksheets.Clear();
                LoadImageFromWorksheet("DimenproDrawing1");
                getWorksheet(); // Refresh worksheets list
                                // After completing your WPF operations
                this.Focus();
                document.Dispose();
                // Navigation buttons are updated after the sheet list is rebuilt so they match the
                // new page count.
                UpdateNavigationButtons();
                this.Activate();
                Marshal.ReleaseComObject(tempSheet);
            }
            // Runs on every path that reaches it, including a cancelled file dialog, so the wait
            // cursor set above is always cleared here.
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
        }
        private void DeleteSheetsIfExist(params string[] sheetNames)
        {
            // Works on the active workbook; each name is looked up and deleted on its own, so one
            // missing sheet does not stop the others.
            Microsoft.Office.Interop.Excel.Workbook wb = Globals.ThisAddIn.Application.ActiveWorkbook;

            foreach (string sheetName in sheetNames)
            {
                try
                {
                    var sheet = wb.Sheets[sheetName] as Worksheet;
                    if (sheet != null)
                    {
                        // Alerts are switched off only around Delete so Excel does not ask the
                        // user to confirm each deletion.
                        sheet.Application.DisplayAlerts = false;
                        sheet.Delete();
                        sheet.Application.DisplayAlerts = true;
                    }
                }
                catch (COMException) // Sheet doesn't exist or can't be deleted: alerts back on
                {
                    // A missing name or a failed Delete lands here; alerts are turned back on in
                    // case Delete threw while they were off.
                    wb.Application.DisplayAlerts = true;
                }
            }
        }

        private void ProcessWorksheetBasedOnPageCount(Microsoft.Office.Interop.Excel.Worksheet worksheet, int pageCount)
        {
            double pageNumberInCell = 0;
            // Finds the last non-empty cell in column D by jumping up from the sheet's bottom row,
            // which bounds the scan.
            int lastUsedRow = (worksheet.Cells[worksheet.Rows.Count, 4] as Microsoft.Office.Interop.Excel.Range).get_End(Microsoft.Office.Interop.Excel.XlDirection.xlUp).Row;
            // Rows are scanned bottom-up so deleting a row never shifts a row that has not been
            // visited yet.
            for (int row = lastUsedRow; row >= 1; row--)
            {
                var cell = worksheet.Cells[row, 4] as Microsoft.Office.Interop.Excel.Range;

                // Cells that are empty or not numeric are skipped, so header or text rows are
                // never deleted.
                if (cell != null && cell.Value2 != null && double.TryParse(cell.Value2.ToString(), out pageNumberInCell))
                {
                    // With one page every row with D above 0 goes; with two pages rows above 1 go;
                    // with three nothing is removed. For pageCount 2 and D values 0, 1, 2, only
                    // the row with 2 is deleted.
                    if ((pageCount == 1 && pageNumberInCell > 0) || (pageCount == 2 && pageNumberInCell > 1))
                    {
                        var rowToDelete = worksheet.Rows[row] as Range;
                        if (rowToDelete != null)
                        {
                            rowToDelete.Delete();
                        }
                    }
                }
            }
        }

        private void Btn_Replace_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.CurrentFunction.Text = ExcelAddIn2.Language.strings.Btn_Replace_MouseEnter_ReplaceThePDFDrawingFileButKeepTheBallooning;
        }

        private void ComboBox_Loaded(object sender, RoutedEventArgs e)
        {

            // The combo items list radius values, so the stored diameter is halved; a stampDia of
            // 20 selects the item whose text is "10".
            double initialValue = ExcelAddIn2.Properties.Settings.Default.stampDia / 2;
            var comboBox = sender as System.Windows.Controls.ComboBox;
            foreach (object item in comboBox.Items)
            {
                var comboBoxItem = item as ComboBoxItem;
                // Matching is by the item's text against the number formatted with the current
                // culture; with no match the selection is left unchanged.
                if (comboBoxItem != null && comboBoxItem.Content.ToString() == initialValue.ToString())
                {
                    comboBox.SelectedItem = item;
                    break;
                }
            }
        }

    }
}

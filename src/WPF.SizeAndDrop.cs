/*
 * Handles a partial WPF window's stamp-size combo box, zoom reset, canvas image export and
 * drag-and-drop import of one PDF or image file. A size change saves the new diameter to user
 * settings and to the DimenproDrawing1 sheet. It then moves the stored coordinates of stamps that
 * belong to currentWorksheetIndex and, if the stamps canvas holds more than one child, reloads the
 * stamps. The drop handler asks before replacing a canvas with more than one child, then hands the
 * file to ImportPDF or ImportImage.
 */
using Spire.Pdf;
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using Excel = Microsoft.Office.Interop.Excel;

namespace ExcelAddIn2

{
    public partial class WPF : Window
    {
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // While BtnExport is disabled, nothing is saved, moved or reloaded, including the
            // stamp reload at the end of this method.
            if (!BtnExport.IsEnabled)
            {
                return;
            }


            ComboBox comboBox = sender as ComboBox;

            // The setting holds a diameter and the combo items show a radius, so the old radius is
            // read here, before the setting is overwritten.
            double previousSelectValue = ExcelAddIn2.Properties.Settings.Default.stampDia / 2.0;
            try
            {
                // An item whose content does not parse as a double leaves the settings and sheet
                // unchanged. The stamp reload below still runs.
                if (comboBox.SelectedItem != null && Double.TryParse((comboBox.SelectedItem as ComboBoxItem).Content.ToString(), out double doubleValue))
                {
                    ExcelAddIn2.Properties.Settings.Default.stampDia = doubleValue * 2.0;
                    ExcelAddIn2.Properties.Settings.Default.Save();

                    // Row 1, column 5 of this sheet mirrors the saved diameter.
                    Excel.Worksheet drawingSheet = (Excel.Worksheet)InitialWorkbook.Sheets["DimenproDrawing1"];

                    Excel.Range stampDiaCell = drawingSheet.Cells[1, 5];
                    stampDiaCell.Value = doubleValue * 2.0;

                    // Each coordinate moves by the change in radius. For example, an old diameter
                    // of 20 gives a radius of 10. Selecting 15 gives a difference of 5, so a
                    // stored x of 100 becomes 95.
                    var difference = doubleValue - previousSelectValue;
                    if (difference != 0)
                    {
                        Excel.Range usedRange = drawingSheet.UsedRange;
                        // Rows are counted from sheet row 1 up to the used range's row count.
                        // Column 4 holds the worksheet index that each row belongs to.
                        for (var i = 1; i <= usedRange.Rows.Count; i++)
                        {

                            Excel.Range indexRange = drawingSheet.Cells[i, 4];

                            // An empty or non-numeric index cell throws here. The catch below then
                            // shows the message, and rows already shifted keep their new values.
                            if (Int32.Parse(indexRange.Value2.ToString()) == currentWorksheetIndex)
                            {
                                Excel.Range currentRange = drawingSheet.Range[drawingSheet.Cells[i, 1], drawingSheet.Cells[i, 3]];
                                // Value2 of a multi-cell range comes back as a 1-based array, so
                                // [1,2] and [1,3] are the row's second and third columns.
                                object[,] values = (object[,])currentRange.Value2;

                                var x = values[1, 2].ToString();
                                var y = values[1, 3].ToString();

                                var newX = double.Parse(x) - difference;
                                var newY = double.Parse(y) - difference;

                                values[1, 2] = newX;
                                values[1, 3] = newY;

                                // The whole three-cell slice is written back. Column 1 keeps the
                                // value it was read with.
                                currentRange.Value2 = values;
                                Marshal.ReleaseComObject(currentRange);
                            }
                            Marshal.ReleaseComObject(indexRange);


                        }
                        Marshal.ReleaseComObject(usedRange);
                    }
                    Marshal.ReleaseComObject(stampDiaCell);
                    Marshal.ReleaseComObject(drawingSheet);
                }
            }
            catch (Exception ex)
            {
                // By the time this shows, the new diameter may already be saved to settings and to
                // the sheet.
                System.Windows.Forms.MessageBox.Show(ex.Message, ExcelAddIn2.Language.strings.error, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            //Handle selection change
            if (stampsCanvas.Children.Count > 1)
            {
                //Hide stamp
                removeStamps();
                // The stamps are rebuilt from the sheet so the canvas shows the new size and the
                // moved positions.
                loadStampsFromWorksheet();

            }
        }

        private void FitScreen_Click(object sender, RoutedEventArgs e)
        {
            ResetMatrixTransform();
        }


        /// <summary>
        /// Both canvases get the same identity transform, which clears any zoom or pan and keeps
        /// the two layers aligned.
        /// </summary>
        private void ResetMatrixTransform()
        {
            MatrixTransform transform = new MatrixTransform();
            transform.Matrix = Matrix.Identity;
            myCanvas.RenderTransform = transform;
            stampsCanvas.RenderTransform = transform;
        }

        private void BtnExportImage_Click(object sender, RoutedEventArgs e)
        {



            Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog()
            {
                Title = ExcelAddIn2.Language.strings.choosesavefile,
                Filter = "JPEG Image (*.jpg;*.jpeg)|*.jpg;*.jpeg|PNG Image (*.png)|*.png|BMP Image (*.bmp)|*.bmp|GIF Image (*.gif)|*.gif|TIFF Image (*.tiff)|*.tiff|All files (*.*)|*.*",
                FilterIndex = 1,
                RestoreDirectory = true
            };

            if (dialog.ShowDialog() == true)
            {

                string ext = System.IO.Path.GetExtension(dialog.FileName).ToLower();
                // Only stampsCanvas is exported. The lowercased extension from the chosen name is
                // passed along with the path.
                SaveCanvasToJpg(stampsCanvas, dialog.FileName, ext);


            }

        }
        private void MainBorder_DragEnter(object sender, System.Windows.DragEventArgs e)
        {
            // GetData yields null when the drag carries no file list, and the null check below
            // covers that case.
            var files = (string[])e.Data.GetData(System.Windows.DataFormats.FileDrop);
            var allowedExtensions = new string[] { ".pdf", ".png", ".jpg", ".jpeg", ".bmp", ".tiff" };

            // Exactly one file with a PDF or image extension gets the Copy effect. Anything else
            // shows as not droppable.
            if (files != null && files.Length == 1 && allowedExtensions.Contains(System.IO.Path.GetExtension(files[0]).ToLower()))
            {
                e.Effects = System.Windows.DragDropEffects.Copy;
            }
            else
            {
                e.Effects = System.Windows.DragDropEffects.None;
            }
        }

        private void MainBorder_Drop(object sender, System.Windows.DragEventArgs e)
        {
            if (e.Data.GetDataPresent(System.Windows.DataFormats.FileDrop))
            {
                var files = (string[])e.Data.GetData(System.Windows.DataFormats.FileDrop);
                // .pdf is left out here because PDFs are matched by their own branch before this
                // list is checked.
                var allowedExtensions = new string[] { ".png", ".jpg", ".jpeg", ".bmp", ".tiff" };

                if (files.Length == 1)
                {
                    string extension = System.IO.Path.GetExtension(files[0]).ToLower();

                    if (extension.Equals(".pdf", StringComparison.OrdinalIgnoreCase))
                    {
                        // Confirmation is asked only when the stamps canvas has more than one
                        // child. Answering No leaves the canvas as it is.
                        if (stampsCanvas.Children.Count > 1)
                        {
                            if (System.Windows.MessageBox.Show(ExcelAddIn2.Language.strings.Button_Click_3_ThisOperationWillRemoveAllBalloonInformationAndImportNewDrawingDoYouWantToContinue, ExcelAddIn2.Language.strings.Button_Click_3_Warning, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
                            {
                                // If the user clicks 'No', exit the method
                                return;
                            }
                        }

                        // The canvas Tag is set to 1 before either import runs.
                        stampsCanvas.Tag = 1;
                        // If the file is a PDF, call ImportPDF
                        ImportPDF(files[0]);
                        // The border background is cleared once the import call returns.
                        MainBorder.Background = null;
                    }
                    else if (allowedExtensions.Contains(extension))
                    {

                        if (stampsCanvas.Children.Count > 1)
                        {
                            if (System.Windows.MessageBox.Show(ExcelAddIn2.Language.strings.Button_Click_3_ThisOperationWillRemoveAllBalloonInformationAndImportNewDrawingDoYouWantToContinue, ExcelAddIn2.Language.strings.Button_Click_3_Warning, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
                            {
                                // If the user clicks 'No', exit the method
                                return;
                            }
                        }

                        stampsCanvas.Tag = 1;
                        // If the file is an image, call ImportImage
                        ImportImage(files[0]);
                        MainBorder.Background = null;
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("Please drop only a valid PDF or image file (png, jpg, jpeg, bmp, tiff)");
                    }
                }
                else
                {
                    // Dropping two or more files is rejected without importing any of them.
                    System.Windows.Forms.MessageBox.Show("Please drop only one file");
                }
            }
        }

    }
}

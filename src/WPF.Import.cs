/*
 * Places numbered balloon stamps on an imported drawing and imports PDF or image drawings into
 * Excel sheets named "DimenproDrawing" plus a page number. Two toggle buttons switch between stamp
 * and delete modes, which exclude each other and set the app-wide cursor and the status text.
 * Mouse moves draw a preview circle, and GetMouseClickPositionAsync turns the next click into an
 * awaitable point in canvas design coordinates. Imports paste each rendered page through the
 * clipboard into cell A1 of its sheet, put the source path in row 1, column 10, and make the sheet
 * very hidden. The worksheet list and the displayed image are then reloaded. stampsCanvas.Tag
 * holds the stamp counter as text and is shared by the deletion code and the mouse-move handler.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using ExcelAddIn2.Properties;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools.Ribbon;
using Spire.Pdf;
using Spire.Pdf.Graphics;
using Color = System.Windows.Media.Color;
using Drawing = System.Drawing;
using Excel = Microsoft.Office.Interop.Excel;
using Image = System.Windows.Controls.Image;
using Point = System.Windows.Point;
using Stream = System.IO.Stream;
using ExcelAddIn2.Language;
using Window = System.Windows.Window;
using Cursors = System.Windows.Input.Cursors;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;

namespace ExcelAddIn2
{
    public partial class WPF : Window
    {
        // DELETE LAST STAMP
        private void DeleteLastStamp()
        {
            // The canvas Tag is parsed as the stamp counter, and the last stamp is taken to be Tag
            // - 1. For example, Tag "5" deletes the rows whose column A reads "4". A null or
            // non-numeric Tag throws here.
            int tag = int.Parse(stampsCanvas.Tag.ToString());
            var ws = (Excel.Worksheet)InitialWorkbook.Worksheets["DimenproDrawing1"];
            // The last used cell bounds the scan, so rows below Excel's used range are never
            // checked.
            int lastRow = ws.Cells.SpecialCells(Excel.XlCellType.xlCellTypeLastCell, Type.Missing).Row;

            // Rows are scanned bottom-up because deleting a row shifts the rows below it up. A
            // top-down loop would skip the row after each deletion.
            for (int i = lastRow; i >= 1; --i)
            {
                var cellValue = (Excel.Range)ws.Cells[i, 1];
                // The values are compared as strings. Every matching row is deleted, so duplicate
                // entries for the same stamp number all go.
                if (cellValue.Value != null && cellValue.Value.ToString() == (tag - 1).ToString())
                {
                    ((Excel.Range)ws.Rows[i]).Delete();
                }
            }
            // The canvas is cleared and rebuilt from the edited sheet, and the counter is
            // recomputed only after that reload.
            removeStamps();
            loadStampsFromWorksheet();
            GetLastStampNumber();
        }




        // DELETE LAST STAMP BUTTON
        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            // Unchecking the stamp toggle fires ChkStamp_Unchecked, which leaves stamp mode and
            // resets the cursor before the removal.
            if (ChkStamp.IsChecked == true) { ChkStamp.IsChecked = false; }
            int lastStampIndex = stampsCanvas.Children.Count - 1;
            // An empty canvas returns early and leaves Tag untouched.
            if (lastStampIndex < 0) { return; }


            if (stampsCanvas.Children[lastStampIndex] is StackPanel stampPanel)
            {
                // Recover the eclipse and the text for the pool
                Ellipse ellipse = (Ellipse)stampPanel.Children[0];
                // The panel is expected to hold the ellipse at index 0 and the text at index 1.
                // Any other layout makes these casts throw.
                TextBlock textBlock = (TextBlock)stampPanel.Children[1];

                // The elements are detached before pooling because a WPF element can have only one
                // parent. A pooled element still attached to this panel could not be added to a
                // new one.
                stampPanel.Children.Remove(ellipse);
                stampPanel.Children.Remove(textBlock);

                ellipsePool.Push(ellipse);
                textBlockPool.Push(textBlock);

                stampsCanvas.Children.RemoveAt(lastStampIndex);
            }
            // Tag becomes the removed index, which equals the new child count. For example, with 3
            // stamps, index 2 is removed and Tag becomes 2. Only the canvas changes here; the
            // worksheet rows stay.
            stampsCanvas.Tag = lastStampIndex;
        }




        // DELETE BUTTON EVENIMENTS
        private void ChkDelete_Checked(object sender, RoutedEventArgs e)
        {
            // Stamp and delete modes exclude each other.
            if (ChkStamp.IsChecked == true) { ChkStamp.IsChecked = false; }
            // OverrideCursor applies to the whole application until it is reset.
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Hand;
            CurrentFunction.Text = ExcelAddIn2.Language.strings.ChkDelete_Checked_SelectAStampToDelete;
        }
        private void ChkDelete_Unchecked(object sender, RoutedEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Arrow;
            CurrentFunction.Text = "";
        }




        // RESIZE CIRCLE STAMP CANVAS ON MOVE
        private void MouseMoveHandler(object sender, MouseEventArgs e)
        {
            // Runs only while stamping. Otherwise the preview circle is left as it is.
            if (ChkStamp.IsChecked == true || IsStamping)
            {
                int stampCounter = int.Parse(stampsCanvas.Tag.ToString());
                // The diameter is read from settings on every move, so a changed setting shows on
                // the next move.
                double stampDia = Settings.Default.stampDia;
                myEllipse.Width = stampDia;
                myEllipse.Height = stampDia;
                myEllipse.Visibility = Visibility.Visible;

                // captura a posição relativa ao canvas ajustado 
                Point mousePos = e.GetPosition(myCanvas);
                // Width is the canvas design size and ActualWidth its rendered size, so dividing
                // by their ratio maps screen pixels to design units. For example, Width 1000,
                // ActualWidth 500 and mouse X 200 give X 400.
                mousePos.X = mousePos.X / (stampsCanvas.ActualWidth / stampsCanvas.Width);
                mousePos.Y = mousePos.Y / (stampsCanvas.ActualHeight / stampsCanvas.Height);


                // Half the diameter is subtracted so the circle is centred on the pointer. Y also
                // uses Width, which matches Height because both are set to the same diameter.
                double xTransform = mousePos.X - (myEllipse.Width / 2);
                double yTransform = mousePos.Y - (myEllipse.Width / 2);
                // The shared transform is updated in place and assigned again to the preview
                // circle.
                transform.X = xTransform;
                transform.Y = yTransform;

                myEllipse.RenderTransform = transform;
            }
        }



        // STAMP BUTTOM EVENIMENTS
        private void ChkStamp_Checked(object sender, RoutedEventArgs e)
        {
            if (ChkDelete.IsChecked == true) { ChkDelete.IsChecked = false; }
            // Stamp mode is recorded so that MouseMoveHandler starts drawing the preview circle.
            isStamping = true;
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Cross;
            CurrentFunction.Text = ExcelAddIn2.Language.strings.ChkStamp_Checked_AddBallooning;
        }
        private void ChkStamp_Unchecked(object sender, RoutedEventArgs e)
        {

            isStamping = false;
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Arrow;
            CurrentFunction.Text = "";
        }




        //WAIT FOR MOUSE CLICK TO INSER A STAMP
        private async Task<Point> GetMouseClickPositionAsync()
        {
            // The cross cursor signals that the window is waiting for a placement click.
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Cross;

            // The TaskCompletionSource turns the one-off MouseDown event into a task that the
            // caller can await.
            var tcs = new TaskCompletionSource<Point>();

            // The handler is declared as null first so that the lambda can refer to itself when it
            // unsubscribes.
            MouseButtonEventHandler handler = null;
            handler = (s, e) =>
            {
                // A left click yields the click point in design coordinates, the same scaling as
                // MouseMoveHandler. A right click yields (-1, -1) to mean cancel. Other buttons
                // keep the wait going.
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    Point position = e.GetPosition(stampsCanvas);
                    position.X = position.X / (stampsCanvas.ActualWidth / stampsCanvas.Width);
                    position.Y = position.Y / (stampsCanvas.ActualHeight / stampsCanvas.Height);
                    tcs.SetResult(position);
                    // Unsubscribing right after SetResult stops a second click from calling
                    // SetResult again, which would throw.
                    MouseDown -= handler;
                }
                else if (e.RightButton == MouseButtonState.Pressed)
                {
                    tcs.SetResult(new Point(-1, -1));
                    MouseDown -= handler;
                }
            };
            // The handler is attached to the whole window, so a click outside stampsCanvas also
            // completes the task. Such a point can fall outside the canvas or be negative.
            MouseDown += handler;

            Point result = await tcs.Task;

            // The cursor is reset to the default, not to whatever the active mode had set.
            System.Windows.Input.Mouse.OverrideCursor = null;

            return result;
        }



        // CANCEL BUTTON CLICK  
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
        }




        // IMPORT PDF
        private void ImportPDF(string filePath)
        {
            // The previous drawing sheets and stamps are removed before the new file is read.
            removeWorksheet();
            removeStamps();

            Excel.Worksheet drawingSheet = null;

            using (PdfDocument pdfDoc = new PdfDocument())
            {
                pdfDoc.LoadFromFile(filePath);

                // Determina o número de páginas do PDF
                int numPages = pdfDoc.Pages.Count;

                // Files with more than three pages are rejected after the old sheets and stamps
                // have already been removed.
                if (numPages > 3)
                {
                    System.Windows.MessageBox.Show(ExcelAddIn2.Language.strings.threepdfsupported, ExcelAddIn2.Language.strings.error);
                    return;
                }

                // Converte cada página em imagem
                for (int pageIndex = 1; pageIndex <= numPages; pageIndex++)
                {
                    // Looking up a missing sheet by name throws, and the catch then adds that
                    // sheet after the last one.
                    try
                    {
                        drawingSheet = (Excel.Worksheet)InitialWorkbook.Worksheets["DimenproDrawing" + pageIndex];
                        drawingSheet.Visible = XlSheetVisibility.xlSheetVisible;
                        drawingSheet.Activate();
                        drawingSheet.Application.DisplayAlerts = true;
                    }
                    catch
                    {
                        drawingSheet =
                            (Excel.Worksheet)InitialWorkbook.Worksheets.Add(After: InitialWorkbook.Worksheets[InitialWorkbook.Worksheets.Count]);
                        drawingSheet.Visible = XlSheetVisibility.xlSheetVisible;
                        drawingSheet.Name = "DimenproDrawing" + pageIndex;
                        drawingSheet.Activate();
                        drawingSheet.Application.DisplayAlerts = true;
                    }

                    var pageRotation = pdfDoc.Pages[0].Rotation;

                    // The page is rendered at 300 DPI. Sheet names count pages from 1, while
                    // SaveAsImage counts from 0.
                    using (System.Drawing.Image image = pdfDoc.SaveAsImage(pageIndex - 1, PdfImageType.Bitmap, 300, 300))
                    {
                        using (var memoryStream = new MemoryStream())
                        {
                            image.Save(memoryStream, Drawing.Imaging.ImageFormat.Bmp);
                            // The stream is rewound so that BitmapImage reads the bitmap from its
                            // start.
                            memoryStream.Seek(0, SeekOrigin.Begin);

                            // Cria um BitmapImage a partir do stream de memória
                            var bitmapImage = new BitmapImage();
                            bitmapImage.BeginInit();
                            bitmapImage.StreamSource = memoryStream;
                            // OnLoad decodes the whole stream at EndInit, so the stream can be
                            // disposed afterwards.
                            bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                            bitmapImage.EndInit();
                            bitmapImage.Freeze(); // Necessário para usar em outras threads

                            // The page reaches Excel through the clipboard, which replaces
                            // whatever the clipboard held.
                            System.Windows.Clipboard.SetImage(bitmapImage);
                            var destinationCell = (Excel.Range)drawingSheet.Cells[1, 1];

                            // Selecting A1 anchors the paste there. The cell's value is saved and
                            // cleared, then restored after the paste.
                            destinationCell.Select();
                            var currentValue = destinationCell.Value;
                            destinationCell.Clear();

                            // Events, screen updates and recalculation are paused during the
                            // paste. The finally block restores them even when the paste fails.
                            drawingSheet.Application.EnableEvents = false;
                            drawingSheet.Application.ScreenUpdating = false;
                            drawingSheet.Application.Calculation = Excel.XlCalculation.xlCalculationManual;
                            try
                            {
                                drawingSheet.PasteSpecial(destinationCell, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Excel.XlPasteType.xlPasteAll, false);
                            }
                            catch (COMException ex)
                            {
                                // A failed paste is reported but does not stop the loop, so the
                                // remaining pages are still imported.
                                Console.WriteLine("COMException: " + ex.Message);
                                System.Windows.Forms.MessageBox.Show("Error , Please try again");
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Exception: " + ex.Message);
                                System.Windows.Forms.MessageBox.Show(ex.Message);
                            }
                            finally
                            {
                                drawingSheet.Application.EnableEvents = true;
                                drawingSheet.Application.ScreenUpdating = true;
                                drawingSheet.Application.Calculation = Excel.XlCalculation.xlCalculationAutomatic;
                            }

                            destinationCell.Value = currentValue;

                            image.Dispose();
                            memoryStream.Dispose();
                        }
                    }

                    ((Excel.Range)drawingSheet.Cells[1, 10]).Value = filePath;
                    // A very hidden sheet cannot be unhidden from Excel's interface, only from
                    // code.
                    drawingSheet.Visible = XlSheetVisibility.xlSheetVeryHidden;

                    // The COM reference is released on every pass of the loop.
                    Marshal.ReleaseComObject(drawingSheet);
                }
            }

            // The worksheet list is rebuilt from the new sheets before the navigation buttons are
            // updated.
            engineeringWorksheets.Clear();
            getWorksheet();

            this.Focus();
            UpdateNavigationButtons();
            Activate();

            // The first page is displayed after the import.
            LoadImageFromWorksheet("DimenproDrawing1");
        }




        // IMPORT IMAGE
        private void ImportImage(string filePath)
        {
            // Follows the same path as the PDF import for a single page, always into
            // DimenproDrawing1.
            removeWorksheet();
            removeStamps();

            Excel.Worksheet drawingSheet = null;

            try
            {
                drawingSheet = (Excel.Worksheet)InitialWorkbook.Worksheets["DimenproDrawing1"];
                drawingSheet.Visible = XlSheetVisibility.xlSheetVisible;
                drawingSheet.Activate();
                drawingSheet.Application.DisplayAlerts = true;
            }
            catch
            {
                drawingSheet =
                    (Excel.Worksheet)InitialWorkbook.Worksheets.Add(After: InitialWorkbook.Worksheets[InitialWorkbook.Worksheets.Count]);
                drawingSheet.Visible = XlSheetVisibility.xlSheetVisible;
                drawingSheet.Name = "DimenproDrawing1";
                drawingSheet.Activate();
                drawingSheet.Application.DisplayAlerts = true;
            }


            using (var memoryStream = new MemoryStream())
            {
                var sourceImage = new BitmapImage();
                sourceImage.BeginInit();
                // The path must be absolute, because a relative path makes the Uri constructor
                // throw.
                sourceImage.UriSource = new Uri(filePath, UriKind.Absolute);
                sourceImage.CacheOption = BitmapCacheOption.OnLoad;
                sourceImage.EndInit();

                // Whatever its source format, the image is re-encoded as PNG before it goes to the
                // clipboard.
                PngBitmapEncoder encoder = new PngBitmapEncoder { Frames = { BitmapFrame.Create(sourceImage) } };
                encoder.Save(memoryStream);

                // Cria um BitmapImage a partir do stream de memória
                var bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                // The bitmap gets its own copy of the bytes, so it does not depend on
                // memoryStream, which is disposed below.
                bitmapImage.StreamSource = new MemoryStream(memoryStream.ToArray());
                bitmapImage.EndInit();
                bitmapImage.Freeze(); // Necessário para usar em outras threads

                System.Windows.Clipboard.SetImage(bitmapImage);
                var destinationCell = (Excel.Range)drawingSheet.Cells[1, 1];

                destinationCell.Select();
                var currentValue = destinationCell.Value;
                destinationCell.Clear();

                drawingSheet.Application.EnableEvents = false;
                drawingSheet.Application.ScreenUpdating = false;
                drawingSheet.Application.Calculation = Excel.XlCalculation.xlCalculationManual;
                try
                {
                    drawingSheet.PasteSpecial(destinationCell, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Excel.XlPasteType.xlPasteAll, false);
                }
                catch (COMException ex)
                {
                    Console.WriteLine("COMException: " + ex.Message);
                    System.Windows.Forms.MessageBox.Show("Error , Please try again");
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Exception: " + ex.Message);
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }
                finally
                {
                    drawingSheet.Application.EnableEvents = true;
                    drawingSheet.Application.ScreenUpdating = true;
                    drawingSheet.Application.Calculation = Excel.XlCalculation.xlCalculationAutomatic;
                }

                destinationCell.Value = currentValue;

                memoryStream.Dispose();
            }
            ((Excel.Range)drawingSheet.Cells[1, 10]).Value = filePath;
            drawingSheet.Visible = XlSheetVisibility.xlSheetVeryHidden;

            Marshal.ReleaseComObject(drawingSheet);

            engineeringWorksheets.Clear();
            getWorksheet();

            this.Focus();
            UpdateNavigationButtons();
            Activate();

            LoadImageFromWorksheet("DimenproDrawing1");
        }
    }
}

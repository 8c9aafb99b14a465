/*
 * Handles the drawing window's file and stamp actions: importing a PDF or image, rendering the
 * stamp canvas to an image file, and exporting a copy of the source PDF with red numbered circles.
 * Stamp data lives in an Excel worksheet, where row 1 holds the circle diameter in column 5 and
 * the source PDF path in column 10, and stamp rows hold number, x and y in columns 1 to 3 and a
 * zero-based page index in column 4. The resize and navigation buttons change state first, then
 * call removeStamps and loadStampsFromWorksheet to rebuild the canvas from the worksheet.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Media.Imaging;
using MessageBox = System.Windows.MessageBox;
using Microsoft.Office.Interop.Excel;
using Spire.Pdf;
using Spire.Pdf.Widget;
using Spire.Pdf.Graphics;
using Application = Microsoft.Office.Interop.Excel.Application;
using System.Windows.Threading;
using ExcelAddIn2.Language;
using System.Windows.Media.Media3D;
using PdfDocument = Spire.Pdf.PdfDocument;
using WpfColor = System.Windows.Media.Color;
using DrawingSize = System.Drawing.SizeF;
using PdfBrush = Spire.Pdf.Graphics.PdfBrush;
using PdfPen = Spire.Pdf.Graphics.PdfPen;
using DrawingPoint = System.Drawing.Point;


namespace ExcelAddIn2
{
    /// <summary>
    /// WPF.xaml 的交互逻辑
    /// </summary>
    public partial class WPF : System.Windows.Window
    {
        /// <summary>
        /// Opens a PDF or image; when the canvas already has more than one child, the user must
        /// confirm replacing it, and the canvas Tag is set to 1 before the import runs.
        /// </summary>
        private void Button_Click_3(object sender, RoutedEventArgs e)//导入文件
        {
            var openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.DefaultExt = ".pdf";
            openFileDialog.Filter = "PDF Files|*.pdf|Image Files|*.png;*.jpg;*.jpeg;*.bmp;*.tiff";
            if ((bool)openFileDialog.ShowDialog())
            {
                if (stampsCanvas.Children.Count > 1)
                {
                    if (MessageBox.Show(strings.Button_Click_3_ThisOperationWillRemoveAllBalloonInformationAndImportNewDrawingDoYouWantToContinue, strings.Button_Click_3_Warning, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
                        return;
                    stampsCanvas.Tag = 1;
                }
                filePath = openFileDialog.FileName;
                // Lowercasing lets ".PDF" or ".Jpg" match; an extension in neither list leaves
                // filePath updated but imports nothing.
                string format = System.IO.Path.GetExtension(filePath).ToLower();
                if (format == ".pdf")
                {
                    ImportPDF(filePath);
                }
                else if (format == ".png" || format == ".jpg" || format == ".jpeg" || format == ".bmp" || format == ".tiff")
                {
                    ImportImage(filePath);
                }
            }
        }
        /// <summary>
        /// Converts a WPF bitmap to a System.Drawing bitmap by encoding it as PNG bytes in memory
        /// and decoding them again; the caller owns the returned bitmap and must dispose it.
        /// </summary>
        private System.Drawing.Bitmap SourceToBitmap(BitmapSource source)
        {
            using (MemoryStream outStream = new MemoryStream())
            {
                BitmapEncoder enc = new PngBitmapEncoder();
                enc.Frames.Add(BitmapFrame.Create(source));
                enc.Save(outStream);
                // The copy keeps its own pixels, so it outlives the stream.
                using (System.Drawing.Bitmap streamBitmap = new System.Drawing.Bitmap(outStream))
                {
                    return new System.Drawing.Bitmap(streamBitmap);
                }
            }
        }


        /// <summary>
        /// Renders the canvas at 600 dpi instead of the screen's 96, so the output has 6.25 times
        /// as many pixels on each side, then writes it with the encoder chosen by format and
        /// reports the path.
        /// </summary>
        public void SaveCanvasToJpg(Canvas stampCanvas, string filePath, string format)
        {
            // 获取Canvas的大小
            double width = stampCanvas.ActualWidth;
            double height = stampCanvas.ActualHeight;
            // 假设每英寸600点，计算新的分辨率下的尺寸
            double dpi = 600;
            // Example: a canvas 800 by 600 units wide gives 800 * 6.25 = 5000 by 3750 pixels; the
            // int cast truncates any fraction.
            int scaledWidth = (int)(width * (dpi / 96));
            int scaledHeight = (int)(height * (dpi / 96));
            // 创建渲染目标，按新的DPI
            RenderTargetBitmap renderBitmap = new RenderTargetBitmap(
                scaledWidth, scaledHeight, dpi, dpi, PixelFormats.Pbgra32);
            // 渲染Canvas到位图
            renderBitmap.Render(stampCanvas);
            // 根据格式选择编码器（jpg, png等）
            BitmapEncoder encoder;
            // The format is expected without a leading dot; any other string, including ".png" or
            // an empty one, falls to the JPEG encoder.
            switch (format.ToLower())
            {
                case "png":
                    encoder = new PngBitmapEncoder();
                    break;
                case "bmp":
                    encoder = new BmpBitmapEncoder();
                    break;
                case "gif":
                    encoder = new GifBitmapEncoder();
                    break;
                case "tiff":
                    encoder = new TiffBitmapEncoder();
                    break;
                case "jpg":
                case "jpeg":
                default:
                    encoder = new JpegBitmapEncoder();
                    break;
            }
            // 添加帧到编码器
            encoder.Frames.Add(BitmapFrame.Create(renderBitmap));
            // 保存文件
            using (FileStream fileStream = new FileStream(filePath, FileMode.Create))
            {
                // FileMode.Create overwrites an existing file at filePath without asking.
                encoder.Save(fileStream);
            }
            System.Windows.Forms.MessageBox.Show("Image file saved：" + filePath);
        }
        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            // Excel collections are 1-based, so Windows[1] is the workbook's first window; focus
            // returns to it when this window unloads.
            InitialWorkbook.Windows[1].Activate();
            InitialWorkbook.Activate();
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {

        }
        private void Button_Click_4(object sender, RoutedEventArgs e)//气泡变小
        {
            // Shrinks the stamp diameter by one only while it is at least 2, so the smallest
            // reachable value is 1; the canvas is rebuilt either way.
            double dia = ExcelAddIn2.Properties.Settings.Default.stampDia;
            if (dia >= 2)
            {
                dia--;
                // Saving the setting keeps the size for later sessions, and writing row 1, column
                // 5 keeps the worksheet value that ExportPDF reads in step with it.
                ExcelAddIn2.Properties.Settings.Default.stampDia = dia;
                ExcelAddIn2.Properties.Settings.Default.Save();
                var excelSheet = (Microsoft.Office.Interop.Excel.Worksheet)InitialWorkbook.Worksheets["DimenproDrawing1"];
                Microsoft.Office.Interop.Excel.Range excelRange = (Microsoft.Office.Interop.Excel.Range)excelSheet.Cells[1, 5];
                excelRange.Value = dia;
                // Releasing the range and sheet right away drops the COM references this handler
                // took.
                System.Runtime.InteropServices.Marshal.ReleaseComObject(excelRange);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(excelSheet);
            }
            removeStamps();
            loadStampsFromWorksheet();
        }

        private void Button_Click_5(object sender, RoutedEventArgs e)//气泡变大
        {
            // Grows the diameter by one only while it is at most 35, so the largest reachable
            // value is 36.
            double dia = ExcelAddIn2.Properties.Settings.Default.stampDia;
            if (dia <= 35)
            {
                dia++;
                ExcelAddIn2.Properties.Settings.Default.stampDia = dia;
                ExcelAddIn2.Properties.Settings.Default.Save();
                Microsoft.Office.Interop.Excel.Worksheet excelSheet = (Microsoft.Office.Interop.Excel.Worksheet)InitialWorkbook.Worksheets["DimenproDrawing1"];
                Microsoft.Office.Interop.Excel.Range excelRange = (Microsoft.Office.Interop.Excel.Range)excelSheet.Cells[1, 5];
                excelRange.Value = dia;
                System.Runtime.InteropServices.Marshal.ReleaseComObject(excelRange);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(excelSheet);
            }
            removeStamps();
            loadStampsFromWorksheet();
        }

        /// <summary>
        /// Warns that the source path is missing, then asks for the file; on OK the choice goes
        /// into the filePath field and the cell fp, on cancel both keep their old values.
        /// </summary>
        private void regetfilepath(ref string filepath,Microsoft.Office.Interop.Excel.Range fp)
        {
            System.Windows.MessageBox.Show(strings.lostpdfpath, strings.Missingfilepath);
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.Title = strings.selectoriginalfile;
            openFileDialog.Filter = "PDF files (*.pdf)|*.pdf|All files (*.*)|*.*";
            openFileDialog.FilterIndex = 1;
            openFileDialog.RestoreDirectory = true;
            if (openFileDialog.ShowDialog() == true)
            {
                filePath = openFileDialog.FileName;
                fp.Value = filePath;
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// Finds the source PDF from row 1, column 10, asks again when the cell is empty or the
        /// file is gone, then suggests an output name and exports to the chosen file.
        /// </summary>
        private void Button_Click_6(object sender, RoutedEventArgs e)//输出为文件
        {

            Worksheet excelSheet = InitialWorkbook.Worksheets["DimenproDrawing1"];
            Microsoft.Office.Interop.Excel.Range fp = excelSheet.Cells[1, 10];
            // Value2 is null for an empty cell, which takes the same prompt path as a path that no
            // longer exists.
            if (fp.Value2 != null)
            {
                filePath = fp.Value2.ToString();
                if (!File.Exists(filePath))
                {
                    regetfilepath(ref filePath, fp);
                }
            }
            else
            {
                regetfilepath(ref filePath, fp);
            }
            var saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog.Title = strings.choosesavefile;
            saveFileDialog.Filter = "PDF files (*.pdf)|*.pdf|All files (*.*)|*.*";
            saveFileDialog.FilterIndex = 1;
            saveFileDialog.RestoreDirectory = true;
            string originalFileName = System.IO.Path.GetFileNameWithoutExtension(filePath);
            // Example: a source "part.pdf" gives the suggested name "part_Numbered.pdf".
            saveFileDialog.FileName = originalFileName + "_Numbered" + System.IO.Path.GetExtension(filePath);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(fp);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(excelSheet);
            // Cancelling the save dialog ends the export without touching any file.
            if (saveFileDialog.ShowDialog() == false)
            {
                return;
            }
            ExportPDF(filePath, saveFileDialog);

        }
        /// <summary>
        /// Loads the source PDF, draws a circle and centered number for each stamp row on its page,
        /// saves to the chosen file and opens it; any failure shows the message and closes the
        /// document.
        /// </summary>
        private void ExportPDF(string filePath,Microsoft.Win32.SaveFileDialog saveFileDialog)
        {
                PdfDocument doc = new PdfDocument();
                try
                {
                    //Load PDF
                    try
                    {
                        doc.LoadFromFile(filePath);

                    }
                    catch (System.Exception ex)
                    {
                        // Without the drawing there is nothing to export.
                        System.Windows.Forms.MessageBox.Show(ex.Message, strings.error, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        doc.Close();
                        return;
                    }
                    // Center alignment with middle line alignment makes DrawString treat its point
                    // as the center of the text.
                    PdfStringFormat format = new PdfStringFormat();
                    PdfBrush brush = new PdfSolidBrush(System.Drawing.Color.Red);
                    //Set alignment
                    format.Alignment = PdfTextAlignment.Center;
                    format.LineAlignment = PdfVerticalAlignment.Middle;
                    var excelSheet = (Microsoft.Office.Interop.Excel.Worksheet)InitialWorkbook.Sheets["DimenproDrawing1"];
                    excelSheet.Application.Visible = true;
                    Microsoft.Office.Interop.Excel.Range usedRange = excelSheet.UsedRange; //获取Sheet中的数据的区域
                    // Only a worksheet with more than one used cell is exported; otherwise nothing
                    // is saved and no message appears.
                    if (usedRange.Count > 1)
                    {
                        dynamic excelRange = excelSheet.Cells[1, 5];
                        string dia = excelRange.Value2.ToString();
                        float stampDia = float.Parse(dia);
                        float lineWidth = System.Convert.ToSingle(0.05 * stampDia);
                        PdfPen stampPen = new PdfPen(System.Drawing.Color.Red, lineWidth);
                        //遍历所有页进行印章的输出
                        for(int p =0;p<doc.Pages.Count;p++)
                        {
                            PdfPageBase page = doc.Pages[p];
                            //用来保存当前Canvas的状态
                            PdfGraphicsState state = page.Canvas.Save();
                            DrawingSize size = page.Size;
                            // 获取PDF页面的实际尺寸
                            float pdfWidth = size.Width;
                            float pdfHeight = size.Height;
                            // 获取图片的实际尺寸
                            double imageWidth = myImage.ActualWidth;
                            double imageHeight = myImage.ActualHeight;
                            // 计算图片到PDF的缩放比例
                            float scaleX = pdfWidth / (float)imageWidth;
                            float scaleY = pdfHeight / (float)imageHeight;
                            // Example: a 595-point page over an 850-unit image gives scaleX 0.7,
                            // so a diameter of 20 becomes 14; using scaleX alone keeps circles
                            // round.
                            stampDia = float.Parse(dia) * scaleX;
                            int stampNumber = 1;
                            // Each page scans every used row from row 1, skipping rows whose
                            // column 4 does not equal the page index p; a column 4 value that is
                            // not an integer throws and ends the export in the outer catch.
                            for (int i = stampNumber; i <= usedRange.Rows.Count; i++)
                            {
                                dynamic pageCell = excelSheet.Cells[i, 4];
                                if (int.Parse(pageCell.Value2.ToString()) != p)
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pageCell);
                                    continue;
                                }
                                dynamic stampRange = excelSheet.Range[excelSheet.Cells[i, 1], excelSheet.Cells[i, 3]];
                                dynamic values = stampRange.Value2;
                                string number = values[1, 1].ToString();
                                stampNumber = int.Parse(number);
                                string valuex = values[1, 2].ToString();
                                string valuey = values[1, 3].ToString();
                                // x and y are the top-left of the circle's bounding box, so the
                                // number is centered at x and y plus half the diameter.
                                float x = float.Parse(valuex) * scaleX;
                                float y = float.Parse(valuey) * scaleY;
                                page.Canvas.DrawEllipse(stampPen, x, y, stampDia, stampDia);
                                double fs = 1.5;
                                // Numbers of three or more characters get a smaller font so they
                                // fit; with a diameter of 14, "7" gets 1 + 14 / 1.5 = 10.3 and
                                // "123" gets 1 + 14 / 2.1 = 7.7.
                                if (number.Length<3)
                                {
                                    fs = 1.5;
                                }
                                else
                                {
                                    fs = 2.1;
                                }
                                PdfFont font = new PdfFont(PdfFontFamily.Helvetica, 1 + (float)(stampDia / fs));
                                page.Canvas.DrawString(number, font, brush, new System.Drawing.PointF(x + stampDia / 2, y + stampDia / 2), format);
                                page.Canvas.Restore(state);
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(stampRange);
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(pageCell);
                            }

                        }
                        // The file is saved only after all pages are drawn, and Process.Start
                        // opens it with the system's default program for its type.
                        doc.SaveToFile(saveFileDialog.FileName);
                        System.Diagnostics.Process.Start(saveFileDialog.FileName);
                        doc.Close();
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(excelRange);
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(usedRange);
                }
                catch (System.Exception ex)
                {
                    // An error while drawing or saving lands here, so the output file is not
                    // written if the error came before SaveToFile.
                    System.Windows.Forms.MessageBox.Show(ex.Message, strings.error, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    doc.Close();
                }          
        }
        public void UpdateNavigationButtons()
        {
            int worksheetCount = engineeringWorksheets.Count;

            // With zero or one worksheets both buttons are disabled; back_Click and forward_Click
            // rely on this to keep the index in range.
            back.IsEnabled = (currentWorksheetIndex > 0);
            forward.IsEnabled = (currentWorksheetIndex < worksheetCount - 1);
        }

        /// <summary>
        /// Takes every stamp off the canvas and keeps its shapes for reuse; children that are not
        /// StackPanels stay in place.
        /// </summary>
        public void removeStamps()
        {
            // 移除所有印章（保持三个默认椭圆）
            for (int i = stampsCanvas.Children.Count - 1; i >= 0; i--)
            {
                if (stampsCanvas.Children[i] is StackPanel)
                {
                    StackPanel stackPanel = (StackPanel)stampsCanvas.Children[i];
                    Ellipse ellipse = (Ellipse)stackPanel.Children[0];
                    TextBlock textBlock = (TextBlock)stackPanel.Children[1];
                    // Each stamp panel must hold the ellipse at index 0 and the text at index 1;
                    // detaching them first is needed because a WPF element can have only one
                    // parent, so pooled shapes can go into a new panel.
                    stackPanel.Children.Remove(ellipse);
                    stackPanel.Children.Remove(textBlock);

                    ellipsePool.Push(ellipse);  // 将椭圆返回对象池
                    textBlockPool.Push(textBlock);  // 将文本块返回对池
                    stampsCanvas.Children.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// The old page's stamps are removed before the index moves, then the image, stamps, last
        /// stamp number and button states are reloaded for the new worksheet in that order.
        /// </summary>
        private void back_Click(object sender, RoutedEventArgs e)//跳转至上一个页面
        {
            removeStamps();
            currentWorksheetIndex--;
            LoadImageFromWorksheet(engineeringWorksheets[currentWorksheetIndex].Name);
            loadStampsFromWorksheet();
            GetLastStampNumber();
            UpdateNavigationButtons();
            Activate();
        }

        /// <summary>
        /// Same sequence as back_Click, moving one worksheet forward.
        /// </summary>
        private void forward_Click(object sender, RoutedEventArgs e)//跳转至下一个页面
        {
            removeStamps();
            currentWorksheetIndex++;
            LoadImageFromWorksheet(engineeringWorksheets[currentWorksheetIndex].Name);
            loadStampsFromWorksheet();
            GetLastStampNumber();
            UpdateNavigationButtons();
            Activate();
        }
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
 
            // Restores Excel's user input when the window closes.
            Globals.ThisAddIn.Application.Interactive = true;
        }
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape turns off both stamp and delete modes and hides the preview ellipse.
            switch (e.Key)
            {
                case Key.Escape:
                    ChkStamp.IsChecked = false;
                    ChkDelete.IsChecked = false;
                    myEllipse.Visibility = Visibility.Hidden;
                    break;
            }

            // This check runs for any key, so any key press cancels stamping and shows the
            // cancelled message.
            if (IsStamping == true)
            {
                IsStamping = false;
                CurrentFunction.Text = "";
                MessageBox.Show(strings.ButtonInserStamp_Cancelled);
            }
        }

        private void Button_Click_7(object sender, RoutedEventArgs e)
        {

        }

        private void myImage_MouseDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void Button_Click_8(object sender, RoutedEventArgs e)//退出
        {
            // Closing raises Window_Closing, which restores Excel's interactivity.
            Close();
        }
    }
}

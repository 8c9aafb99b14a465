/*
 * A WPF window, reached through a lazily created singleton, that shows a drawing image kept on a
 * worksheet of the active Excel workbook and overlays numbered circular stamps on it. On load, the
 * picture anchored at A1 of "DimenproDrawing1" is copied through the clipboard into myImage, and
 * the canvas is sized from its pixels. The matching drawing sheets are gathered, stamp rows are
 * read back from that sheet, and the clipboard is cleared. LoadImageFromWorksheet sets the sheet
 * field, which Button_Click later reads to swap the A1 picture for a clipboard image, so a
 * successful load has to come first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Excel = Microsoft.Office.Interop.Excel;
using Microsoft.Win32;
using Microsoft.Office.Tools.Excel;
using System.Windows.Media.Imaging;
using System.Collections.Concurrent;
using System.Windows.Shapes;
using System.Collections;
using Spire.Pdf;

namespace ExcelAddIn2
{
    public partial class WPF : Window
    {
        #region  CONSTRUCTOR
        /// <summary>
        /// Assigned only inside the Instance getter, on its first call, so every later call returns
        /// that same window.
        /// </summary>
        private static WPF _instance;
        /// <summary>
        /// Static, so all instances share it; the constructor, getWorksheet and removeWorksheet
        /// each reset it to whichever workbook is active at that moment.
        /// </summary>
        public static Excel.Workbook InitialWorkbook;
        /// <summary>
        /// Stays null until LoadImageFromWorksheet finds its named sheet; Button_Click reads it to
        /// pick where the picture is pasted.
        /// </summary>
        private Excel.Worksheet sheet;

        public static WPF Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new WPF();
                return _instance;
            }
        }
        /// <summary>
        /// CreateEllipse and CreateTextBlock pop from these pools before building new elements. A
        /// popped element keeps its earlier brushes and font; only its size, stroke width, margin
        /// and text are rewritten.
        /// </summary>
        public Stack<Ellipse> ellipsePool = new Stack<Ellipse>();
        public Stack<TextBlock> textBlockPool = new Stack<TextBlock>();

        private Point _lastPosition;
        private bool _isDragging;
        private bool _isDraggingStamp;
        /// <summary>
        /// Image_MouseWheel sets this to one notch's factor and then squares it; the accumulated
        /// zoom itself lives in the image's MatrixTransform.
        /// </summary>
        double scale = 1;
        Point startPoint;
        bool isFirstClick = false;
        bool isSecondClick = false;
        Canvas tempCanvas = new Canvas();
        System.Windows.Shapes.Path previewspire;
        RotateTransform rotateTransform = new RotateTransform();
        StackPanel fullStamp;
        string pathData = "M -3.4 1.9 A 3.9 3.9 90 0 0 3.4 1.9 L 0 7.7 Z";
        TranslateTransform transform = new TranslateTransform();
        public string filePath = "";

        public double sizeRatio { get; set; } // Cho phép setter công khai

        /// <summary>
        /// getWorksheet fills this with sheets whose names start with "DimenproDrawing", skipping
        /// any already present; removeWorksheet clears it.
        /// </summary>
        public List<Excel.Worksheet> engineeringWorksheets = new List<Excel.Worksheet>();

        public WPF() //constructor to assign initialworkbook to desired one
        {
            // InitializeComponent has to run before the next line, because stampsCanvas exists
            // only once the markup is loaded.
            InitializeComponent();
            // The canvas Tag holds the number the next stamp will get, starting at 1;
            // loadStampsFromWorksheet overwrites it with the last loaded number plus one.
            stampsCanvas.Tag = 1;
            InitialWorkbook = Globals.ThisAddIn.Application.ActiveWorkbook;

        }
        #endregion

        #region EVENT WINDOWS
        [System.ComponentModel.Browsable(false)]
        public System.Windows.UIElement Child { get; set; }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            // The load copies the A1 picture to the clipboard, so ClearClipboard runs last to
            // empty it again once the image is on screen.
            LoadImageFromWorksheet("DimenproDrawing1");
            removeStamps();
            getWorksheet();

            UpdateNavigationButtons();
            loadStampsFromWorksheet();
            ClearClipboard();
        }

        private void ClearClipboard()
        {
            bool clipboardCleared = false;
            // Clearing is tried at most three times, 100 ms apart, and only the HRESULT in the
            // filter is retried; any other exception propagates. If all three tries fail, the
            // method returns with the clipboard left as it was.
            int attempts = 3;

            while (!clipboardCleared && attempts > 0)
            {
                try
                {
                    System.Windows.Clipboard.Clear();
                    clipboardCleared = true;
                }
                catch (System.Runtime.InteropServices.COMException ex) when (ex.HResult == -2147221040)
                {
                    attempts--;
                    System.Threading.Thread.Sleep(100);
                }
            }
        }
        public void getWorksheet()
        {
            InitialWorkbook = Globals.ThisAddIn.Application.ActiveWorkbook;

            // Every worksheet of the active workbook is scanned, so calling this again adds only
            // newly created drawing sheets.
            foreach (Excel.Worksheet sheet in InitialWorkbook.Worksheets)
            {
                if (sheet.Name.StartsWith("DimenproDrawing") && !engineeringWorksheets.Contains(sheet))
                {
                    engineeringWorksheets.Add(sheet);
                }
            }


        }

        //REMOVE WORKSHEET

        public void removeWorksheet()
        {
            // Deletes every sheet whose name has the drawing prefix. With DisplayAlerts off, Excel
            // shows no delete confirmation, and alerts are turned back on once the loop ends.
            InitialWorkbook = Globals.ThisAddIn.Application.ActiveWorkbook;

            foreach (Excel.Worksheet sheet in InitialWorkbook.Worksheets)
            {
                if (sheet.Name.StartsWith("DimenproDrawing"))
                {
                    InitialWorkbook.Application.DisplayAlerts = false;

                    sheet.Visible = Excel.XlSheetVisibility.xlSheetVisible;
                    sheet.Delete();
                    engineeringWorksheets.Clear();


                }
            }
            InitialWorkbook.Application.DisplayAlerts = true;

        }


        public void LoadImageFromWorksheet(string worksheetName)
        {
            // Tải hình ảnh từ worksheet
            if (InitialWorkbook.Worksheets.Cast<Excel.Worksheet>().Any(sheet => sheet.Name == worksheetName))
            {
                // Reached only when a sheet with exactly this name exists; otherwise the method
                // returns with nothing changed.
                Excel.Worksheet drawingSheet = (Excel.Worksheet)InitialWorkbook.Sheets[worksheetName];
                // The drawing sheet on show is the one that Button_Click pastes into.
                sheet = drawingSheet;
                foreach (Excel.Picture picture in drawingSheet.Pictures() as Excel.Pictures)
                {
                    // Only a picture whose top-left cell is A1 is loaded, and the loop stops at
                    // the first match. Earlier pictures anchored elsewhere disable export and
                    // zoom, but a later A1 match re-enables them.
                    if (picture.TopLeftCell.Address == drawingSheet.Range["A1"].Address)
                    {

                        picture.Select();
                        // Protection is taken off for the rescale and put back after the copy.
                        bool wasProtected = drawingSheet.ProtectContents;
                        // The shape edits below need the sheet unprotected; protection is put back
                        // after the copy, and only when it was on before.
                        drawingSheet.Unprotect("63100061");

                        Excel.Shape frame = picture.ShapeRange.Item(1);

                        frame.Select();
                        // With the aspect lock off, scaling height and width by 1 relative to the
                        // original size returns the picture to its native size, so the copy keeps
                        // full resolution.
                        frame.LockAspectRatio = Microsoft.Office.Core.MsoTriState.msoFalse;
                        frame.ScaleHeight(1, Microsoft.Office.Core.MsoTriState.msoTrue);
                        frame.ScaleWidth(1, Microsoft.Office.Core.MsoTriState.msoTrue);

                        // Sao chép hình ảnh ra Clipboard

                        picture.Copy(); // Sao chép hình ảnh
                        if (wasProtected)
                        {
                            drawingSheet.Protect("63100061");
                        }

                        // Hiển thị hình ảnh trong WPF Image control

                        var bitmapfromexcel = System.Windows.Clipboard.GetImage();
                        myImage.Source = bitmapfromexcel;
                        // Integer division by 3, so a 1000 x 700 pixel image gives a 333 x 233
                        // canvas.
                        myCanvas.Width = bitmapfromexcel.PixelWidth / 3;
                        myCanvas.Height = bitmapfromexcel.PixelHeight / 3;

                        Canvas.SetLeft(myCanvas, 0);
                        Canvas.SetTop(myCanvas, 0);

                        // Resets the layout transform to identity, dropping any zoom left from an
                        // earlier image.
                        myCanvas.LayoutTransform = new ScaleTransform(1, 1);

                        ZoomPanel.IsEnabled = true;

                        BtnExport.IsEnabled = true;
                        BtnExportImage.IsEnabled = true;
                        BtnExportImage.Opacity = 1;
                        BtnExport.Opacity = 1;
                        Btn_Replace.IsEnabled = true;
                        Btn_Replace.Opacity = 1;
                        ChkStamp.IsEnabled = true;
                        ChkStamp.Opacity = 1;
                        InsertStamp.IsEnabled = true;
                        InsertStamp.Opacity = 1;
                        ChkDelete.IsEnabled = true;
                        ChkDelete.Opacity = 1;
                        TextSize.IsEnabled = true;


                        bitmapfromexcel = null; // Thiết lập thành null để cho phép giải phóng bộ nhớ
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(frame);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(picture);

                        MainBorder.Background = null;

                        break;

                    }
                    else
                    {
                        BtnExport.IsEnabled = false;

                        ZoomPanel.IsEnabled = false;
                        BtnExportImage.IsEnabled = false;

                    }

                }
            }
            else
            {
                return;

            }


        }
        /// <summary>
        /// The stroke is 5% of the diameter, so a 20-unit stamp gets a 1-unit ring. A pooled
        /// ellipse keeps its old stroke and fill brushes.
        /// </summary>
        public Ellipse CreateEllipse(double stampDia)
        {
            if (ellipsePool.Count > 0)
            {
                // Sử dụng một Ellipse từ pool
                Ellipse ellipse = ellipsePool.Pop();
                ellipse.Width = stampDia;
                ellipse.Height = stampDia;
                ellipse.StrokeThickness = stampDia * 0.05;
                return ellipse;
            }
            else
            {
                // Nếu pool rỗng, tạo Ellipse mới
                return new Ellipse
                {
                    Width = stampDia,
                    Height = stampDia,
                    Stroke = Brushes.Red,
                    StrokeThickness = stampDia * 0.05,
                    Fill = Brushes.Transparent
                };
            }
        }
        /// <summary>
        /// The ellipse comes first and the text second in a vertical panel; the text's negative top
        /// margin from CreateTextBlock pulls it back up over the circle.
        /// </summary>
        public StackPanel CreateNumberedStamp(int number, double stampDia)
        {
            StackPanel stamp = new StackPanel { Orientation = Orientation.Vertical };

            Ellipse ellipse = CreateEllipse(stampDia);
            TextBlock textBlock = CreateTextBlock(stampDia, number.ToString());

            stamp.Children.Add(ellipse);
            stamp.Children.Add(textBlock);

            return stamp;
        }

        public TextBlock CreateTextBlock(double stampDia, string text)
        {
            TextBlock textBlock;
            if (textBlockPool.Count > 0)
            {
                textBlock = textBlockPool.Pop();
            }
            else
            {
                textBlock = new TextBlock
                {
                    FontFamily = new FontFamily("Courier"),
                    TextAlignment = TextAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                    Foreground = Brushes.Red
                };
            }

            // Text of up to two characters gets a larger font. For a diameter of 30: font 20 and
            // top margin -25.5; three or more characters give font 15 and margin -23.25.
            if (text.Length < 3)
            {
                textBlock.FontSize = stampDia / 1.5;
                double calculatedMargin = (stampDia / -2) * 1.7;
                textBlock.Margin = new Thickness(0, calculatedMargin, 0, 0);
            }
            else
            {
                textBlock.FontSize = stampDia / 2;
                double calculatedMargin = (stampDia / -2) * 1.55;
                textBlock.Margin = new Thickness(0, calculatedMargin, 0, 0);
            }

            textBlock.Width = stampDia;
            textBlock.Height = stampDia;
            textBlock.Text = text;

            return textBlock;
        }


        /// <summary>
        /// The diameter in E1 is saved to the user settings before any stamps are built. Each row
        /// whose column D equals currentWorksheetIndex supplies the stamp number (A), the left (B)
        /// and the top (C). Every row from 1 to the used row count must hold an integer in column
        /// D, or int.Parse throws.
        /// </summary>
        public void loadStampsFromWorksheet()
        {
            if (InitialWorkbook.Worksheets.Cast<Excel.Worksheet>().Any(sheet => sheet.Name == "DimenproDrawing1"))
            {
                // Load stamps
                Excel.Worksheet drawingSheet = (Excel.Worksheet)InitialWorkbook.Sheets["DimenproDrawing1"];
                Excel.Range usedRange = drawingSheet.UsedRange;
                Excel.Range stampDiaCell = drawingSheet.Cells[1, 5];
                // A used range of only one cell, or an empty E1, means no stamps are loaded.
                if (usedRange.Count > 1 &&stampDiaCell.Value2 != null)
                {
                    Double stampDia = double.Parse(stampDiaCell.Value2.ToString());
                    Properties.Settings.Default.stampDia = stampDia;
                    Properties.Settings.Default.Save();
                    for (int row = 1; row <= usedRange.Rows.Count; row++)
                    {
                        Excel.Range range = drawingSheet.Cells[row, 4];
                        // Nếu giá trị ở cột 4 bằng với currentWorksheetIndex, thì tiếp tục đọc các giá trị
                        if (int.Parse(range.Value2.ToString()) == currentWorksheetIndex)
                        {
                            // Đọc giá trị từ các ô
                            Excel.Range valueRange = drawingSheet.Range[drawingSheet.Cells[row, 1], drawingSheet.Cells[row, 3]];
                            object[,] value = valueRange.Value2;

                            string numberText = value[1, 1].ToString();
                            string leftText = value[1, 2].ToString();
                            string topText = value[1, 3].ToString();

                            int number = int.Parse(numberText);
                            double left = double.Parse(leftText);
                            double top = double.Parse(topText);

                            StackPanel stamp = CreateNumberedStamp(number, stampDia);

                            stampsCanvas.Children.Add(stamp);

                            Canvas.SetLeft(stamp, left);
                            Canvas.SetTop(stamp, top);

                            stamp.Orientation = Orientation.Vertical;
                            // Rows are read top to bottom, so the Tag ends up one past the number
                            // on the last matching row, not one past the highest number.
                            stampsCanvas.Tag = number + 1; //set tag of stampscanvas to next number stamp

                            Marshal.ReleaseComObject(valueRange);
                        }
                        Marshal.ReleaseComObject(range);
                    }
                }

                // Release objects

                Marshal.ReleaseComObject(stampDiaCell);
                Marshal.ReleaseComObject(usedRange);
                return;
            }
        }
        /// <summary>
        /// Does nothing unless the clipboard holds an image. If it does, the first picture anchored
        /// at A1 is deleted, the clipboard is pasted at A1 in the "Drawing" format, and the same
        /// image, converted to Pbgra32, is shown.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Excel.Pictures pictures = sheet.Pictures() as Excel.Pictures;

            // Kiểm tra xem clipboard có ảnh hay không
            if (System.Windows.Clipboard.ContainsImage())
            {
                // Xóa hình ảnh cũ trước khi thêm hình ảnh mới
                foreach (Excel.Picture picture in pictures)
                {
                    if (picture.TopLeftCell.Address == sheet.Range["A1"].Address)
                    {
                        picture.Delete();
                        break;
                    }
                }

                // Lấy hình ảnh từ clipboard
                BitmapSource bitmapSource = System.Windows.Clipboard.GetImage();
                FormatConvertedBitmap convertedBitmap = new FormatConvertedBitmap(bitmapSource, PixelFormats.Pbgra32, null, 0);

                // Dán hình ảnh vào worksheet
                Excel.Range pasteRange = sheet.Range["A1"];
                pasteRange.Select();
                sheet.PasteSpecial(pasteRange, Type.Missing, Type.Missing, Type.Missing, Type.Missing, "Drawing", false);

                // Hiển thị hình ảnh trong WPF Image control
                myImage.Source = convertedBitmap;
                // The one-third pixel sizing matches LoadImageFromWorksheet, so a replaced image
                // lines up with one loaded from the sheet.
                myCanvas.Width = convertedBitmap.PixelWidth / 3;
                myCanvas.Height = convertedBitmap.PixelHeight / 3;

                // Giải phóng tài nguyên
                Marshal.ReleaseComObject(pasteRange);
            }
        }
        private bool isStamping;
        /// <summary>
        /// The sender's RenderTransform must be a MatrixTransform or the cast throws. Each notch
        /// scales by 1.1 or 1/1.1 about the mouse point, which keeps the spot under the cursor
        /// fixed; two notches in give 1.21.
        /// </summary>
        private void Image_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {


            // Lấy đối tượng hình ảnh bị tác động bởi lăn chuột
            var image = (UIElement)sender;

            // Lấy vị trí của chuột trên hình ảnh
            Point mousePosition = e.GetPosition(image);

            // Lấy ma trận thay đổi kích thước của hình ảnh
            MatrixTransform transform = (MatrixTransform)image.RenderTransform;

            // Nhân ma trận với hệ số thay đổi kích thước
            Matrix matrix = transform.Matrix;
            scale = (e.Delta >= 0) ? 1.1 : (1.0 / 1.1);
            matrix.ScaleAtPrepend(scale, scale, mousePosition.X, mousePosition.Y);
            transform.Matrix = matrix;
            scale *= scale;


        }
        private void myImage_Unloaded(object sender, RoutedEventArgs e)
        {
        }


        private void Image_MouseMiddleButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Only acts once the middle button is released: it ends the drag and releases the canvas's
        /// mouse capture. It also resets ProcessRenderMode, which is process-wide, not per window.
        /// </summary>
        private void Image_MouseMiddleButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.MiddleButton != MouseButtonState.Released)
                return;
            _isDragging = false;

            // Giải phóng chuột
            myCanvas.ReleaseMouseCapture();

            // Revert to default rendering behavior.
            RenderOptions.ProcessRenderMode = System.Windows.Interop.RenderMode.Default;
        }
        private void FullStamp_MouseRightButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var fullStamp = e.RightButton;

        }
        #endregion
        #region STAMPING
        private bool IsStamping;
        private Point firstClickPosition;
        private double stampDia;
        public int lastStampIndex;

        /// <summary>
        /// Compared with column D of each stamp row in loadStampsFromWorksheet; at 0, only rows
        /// tagged 0 are loaded.
        /// </summary>
        public int currentWorksheetIndex = 0;

        #endregion
    }
}

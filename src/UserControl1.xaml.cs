/*
 * Shows a picture taken from a numbered drawing worksheet of the active workbook on a zoomable,
 * pannable canvas, and lays numbered stamp panels over it from rows stored on the first drawing
 * sheet. The first, back and forward buttons and PageChange all move currentWorksheetIndex, then
 * clear the stamps, copy that page's picture, reload its stamps and refresh the buttons. The wheel
 * zooms through the canvas MatrixTransform, and a middle-button drag moves newCanvas. Selecting or
 * entering a balloon number looks up its row, switches to its page, animates the canvas so the
 * stamp sits near the grid centre and marks it yellow. InitializeData must run first, because it
 * sets the workbook that every other workbook access uses.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using Clipboard = System.Windows.Clipboard;
using Control = System.Windows.Forms.Control;
using Graphics = System.Drawing.Graphics;
using TextBlock = System.Windows.Controls.TextBlock;
using Ellipse = System.Windows.Shapes.Ellipse;
using Point = System.Windows.Point;



namespace ExcelAddIn2
{
    /// <summary>
    /// Interaction logic for UserControl1.xaml
    /// </summary>



    public partial class UserControl1 : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Set by InitializeData and null before it runs, so loadStampsFromWorksheet or
        /// getNumber_KeyDown called earlier would throw.
        /// </summary>
        private Workbook activeWorkbook;
        private Worksheet sheet;
        private WPF _wpf;
       
        /// <summary>
        /// Recorded in Canvas coordinates when the middle button goes down and again after each
        /// drag step.
        /// </summary>
        private Point _lastPosition;
        private bool _isDragging;
        /// <summary>
        /// Divides each drag delta; at 1.0 the canvas moves by the same amount as the pointer.
        /// </summary>
        private double _dragFactor = 1.0;
        /// <summary>
        /// Zero-based page index: the sheet name appends index + 1, so 0 opens "…Drawing1". It is
        /// also compared with column D of the stamp rows.
        /// </summary>
        private int currentWorksheetIndex;
        private int count;
        public UserControl1()
        {
           Stopwatch stopwatch = Stopwatch.StartNew();
            Task.Yield();

            InitializeComponent();
            stopwatch.Stop();
        
        }

        /// <summary>
        /// Looks up the active workbook through the add-in's key. The handler is removed before it
        /// is added so it is attached once, even though UserControl_IsVisibleChanged calls back
        /// into this method.
        /// </summary>
        public void InitializeData()
        {
            var activeWorkbookKey = Globals.ThisAddIn.GetActiveWorkbookKey();
            activeWorkbook = Globals.ThisAddIn.GetWorkbookByKey(activeWorkbookKey);
            sheet = activeWorkbook.ActiveSheet;
            this.IsVisibleChanged -= UserControl_IsVisibleChanged;
            this.IsVisibleChanged += UserControl_IsVisibleChanged;
            this.Visibility=Visibility.Visible;

        }

        /// <summary>
        /// Finds the first picture anchored at A1 on the named sheet, resets it to 100% of its
        /// original size, copies it and shows the clipboard image in newImage. Any error, such as
        /// an unknown sheet name, is shown in a message box, and the COM references are released in
        /// finally.
        /// </summary>
        public void getPic(string wsname)
        {
            Worksheet drawingSheet = null;
            Pictures pics = null;

            try
            {
                drawingSheet = activeWorkbook.Worksheets[wsname];
                pics = drawingSheet.Pictures(Type.Missing) as Pictures;
                if (pics == null)
                {
                    return;
                }

                foreach (Picture pic in pics)
                {
                    if (pic.TopLeftCell.Address == drawingSheet.Range["A1"].Address)
                    {
                        pic.Select();
                        // Protection is taken off for the rescale and put back after the copy.
                        bool wasProtected = drawingSheet.ProtectContents;
                        drawingSheet.Unprotect("<sheet-password>");
                        Microsoft.Office.Interop.Excel.Shape originalShape = pic.ShapeRange.Item(1);
                        originalShape.Select();
                        // With the aspect ratio unlocked, height and width can each go back to
                        // their original size on their own.
                        originalShape.LockAspectRatio = MsoTriState.msoFalse;
                        originalShape.ScaleHeight(1f, MsoTriState.msoTrue);
                        originalShape.ScaleWidth(1f, MsoTriState.msoTrue);
                        pic.Copy();
                        if (wasProtected)
                        {
                            drawingSheet.Protect("<sheet-password>");
                        }

                        // If the clipboard holds no image, the image is left as it is; callers
                        // clear newImage.Source beforehand.
                        BitmapSource clipboardImage = Clipboard.GetImage();

                        if (clipboardImage != null)
                        {
                            newImage.Source = clipboardImage;
                            // This width is the design width that Image_MouseMove compares with
                            // ActualWidth.
                            newCanvas.Width = 800;
                            Canvas.SetLeft(newCanvas, 0);
                            Canvas.SetTop(newCanvas, 0);
                        }
                        Clipboard.Clear();
                        break;
                    }
                }
            }

            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                
                if (pics != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pics);
                    pics = null;
                }

                if (drawingSheet != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(drawingSheet);
                    drawingSheet = null;
                }
            }
        

    }

        /// <summary>
        /// Stamp rows on the first drawing sheet hold the number in A, x in B, y in C and a
        /// zero-based page in D, and E1 holds the stamp diameter. Only rows whose D equals
        /// currentWorksheetIndex become stamps. An empty cell among those read gives a null Value2
        /// and throws.
        /// </summary>
        public void loadStampsFromWorksheet()
        {
            if (activeWorkbook.Worksheets.Cast<Worksheet>().Any(sheet => sheet.Name == "DimenproDrawing1"))
            {

                
                Worksheet drawingSheet = activeWorkbook.Sheets["DimenproDrawing1"];
                Range usedRange = drawingSheet.UsedRange;

                // A used range of a single cell means no stamp rows, so nothing is loaded.
                if (usedRange.Count > 1 && drawingSheet != null)
                {
                    Range stampDiaCell = drawingSheet.Cells[1, 5];
                    double stampDia =double.Parse(stampDiaCell.Value2.ToString());

                    // The diameter read from E1 is saved to the settings on every load.
                    Properties.Settings.Default.stampDia = stampDia;
                    Properties.Settings.Default.Save();


                    // Rows are counted from 1 up to the row count of the used range, so data is
                    // expected to start in row 1.
                    for (int i = 1; i <= usedRange.Rows.Count; i++)
                    {
                        Range cell = drawingSheet.Cells[i, 4];
                        // For example, a row with D = 1 shows only on the second page,
                        // "…Drawing2".
                        if (int.Parse(cell.Value2.ToString()) == currentWorksheetIndex)
                        {
                            Range valueRange = drawingSheet.Range[drawingSheet.Cells[i, 1], drawingSheet.Cells[i, 3]];
                            // Value2 of a multi-cell range is a 1-based two-dimensional array, so
                            // [1,1] to [1,3] are columns A to C of row i.
                            object[,] values = valueRange.Value2;

                            string numberText = values[1, 1].ToString();
                            string xText = values[1, 2].ToString();
                            string yText = values[1, 3].ToString();

                            int number = int.Parse(numberText);
                            double positionX = double.Parse(xText);
                            double positionY = double.Parse(yText);

                            StackPanel stamp = CreateNumberedStamp(number, stampDia);
                            newCanvas.Children.Add(stamp);
                            // The stored x and y give the stamp panel's top-left corner in
                            // unzoomed canvas coordinates.
                            Canvas.SetLeft(stamp, positionX);
                            Canvas.SetTop(stamp, positionY);

                            stamp.Orientation = System.Windows.Controls.Orientation.Vertical;
                            Marshal.ReleaseComObject(valueRange);
                        }
                        Marshal.ReleaseComObject(cell);
                    }
                    Marshal.ReleaseComObject(stampDiaCell);

                }
                Marshal.ReleaseComObject(usedRange);
            }
        }

        /// <summary>
        /// Stamp construction is left to WPF.Instance. removeStamps later pushes the ellipse and
        /// text block children into that instance's pools.
        /// </summary>
        public StackPanel CreateNumberedStamp(int number, double stampDia)
        {
            return WPF.Instance.CreateNumberedStamp(number, stampDia);
        }

        public void getWorksheet()
        {
            WPF.Instance.getWorksheet();
        }

        /// <summary>
        /// Goes to the first page: clears the image and stamps, sets the index to 0, loads the
        /// picture and then the stamps, and updates the navigation buttons.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            newImage.Source = null;
            getWorksheet();
            removeStamps();
            currentWorksheetIndex = 0;
            string wsname = "DimenproDrawing" + (currentWorksheetIndex + 1);
            getPic(wsname);
            loadStampsFromWorksheet();
            UpdateNavigationButtons();

        }

        

        /// <summary>
        /// While tracking is on, selecting a row of the workbook centres that row's balloon.
        /// </summary>
        private void balltracking_Checked(object sender, RoutedEventArgs e)
        {
            // Uses activeWorkbook, so InitializeData must already have run.
            activeWorkbook.SheetSelectionChange += Workbook_SheetSelectionChange;
        }

        private void balltracking_Unchecked(object sender, RoutedEventArgs e)
        {
            activeWorkbook.SheetSelectionChange -= Workbook_SheetSelectionChange;
        }

        /// <summary>
        /// Reads the balloon number from the selected row. The column is the second character of
        /// the NoCell setting's text, so with "AB12" a selection in row 7 reads B7. Any exception,
        /// such as a null Value2 on an empty cell, is caught and ends the handler without a
        /// message.
        /// </summary>
        private void Workbook_SheetSelectionChange(object Sh, Range target)
        {
            Worksheet worksheet = (Worksheet)Sh;
            try
            {
                char column = Properties.Settings.Default.NoCell.ToString()[1];
                Range usedCell = target.Worksheet.Range[$"{column}{target.Row}"];
                getNumber.Text = usedCell.Value2.ToString();
                getNumber_KeyDown();

                Marshal.ReleaseComObject(usedCell);
            }
            catch(Exception)
            {

            } 
        }

        /// <summary>
        /// Each wheel notch up multiplies the scale by 1.2 and each notch down divides it by 1.2,
        /// so one up and one down return to the same zoom. ScaleAtPrepend scales about the
        /// pointer's position in the element's own coordinates, which keeps that point in place.
        /// The cast throws if RenderTransform is not a MatrixTransform.
        /// </summary>
        private void Image_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            UIElement element = (UIElement)sender;
            Point mousePos = e.GetPosition(element);

            MatrixTransform transform = (MatrixTransform)element.RenderTransform;
            Matrix matrix = transform.Matrix;

            double scale = e.Delta >= 0 ? 1.2 : 1.0 / 1.2;
            matrix.ScaleAtPrepend(scale, scale, mousePos.X, mousePos.Y);

            transform.Matrix = matrix;
        }



        /// <summary>
        /// Runs only during a middle-button drag. Example with ActualWidth equal to Width and a
        /// drag factor of 1: moving the pointer from x = 100 to x = 130 raises the canvas's Left by
        /// 30.
        /// </summary>
        private void Image_MouseMove(object sender, MouseEventArgs e)
        {
            if (_isDragging && e.MiddleButton == MouseButtonState.Pressed)
            {
                
                var currentPosition = e.GetPosition(Canvas);

                // Calculate the new position based on the original canvas size
                var newPosition = e.GetPosition(Canvas);
                newPosition.X /= newCanvas.ActualWidth / newCanvas.Width;
                newPosition.Y /= newCanvas.ActualHeight / newCanvas.Height;

                var deltaX = (newPosition.X - _lastPosition.X)/_dragFactor;
                var deltaY = (newPosition.Y - _lastPosition.Y)/ _dragFactor;

                var newCanvasX = Canvas.GetLeft(newCanvas) + deltaX ;
                var newCanvasY = Canvas.GetTop(newCanvas) + deltaY ;

                
                Canvas.SetLeft(newCanvas, newCanvasX );
                Canvas.SetTop(newCanvas, newCanvasY );
                _lastPosition = currentPosition;
            }
           
        }

        /// <summary>
        /// Capturing the mouse keeps MouseMove and MouseUp arriving while the pointer is outside
        /// the canvas.
        /// </summary>
        private void newCanvas_MouseDown(object sender, MouseButtonEventArgs e)
        {
            
            if (e.MiddleButton == MouseButtonState.Pressed)
            {
                _lastPosition = e.GetPosition(Canvas);
                _isDragging = true;
                newCanvas.CaptureMouse();

                // Switch to software rendering during dragging
                RenderOptions.ProcessRenderMode = RenderMode.SoftwareOnly;
            }
        }

        private void newCanvas_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.MiddleButton == MouseButtonState.Released)
            {
                _isDragging = false;
                newCanvas.ReleaseMouseCapture();

                // Switch back to the default rendering mode
                RenderOptions.ProcessRenderMode = RenderMode.Default;
            }
        }
        private void Canvas_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
          
        }

        /// <summary>
        /// Every visibility change reloads the workbook, so the panel picks up whichever workbook
        /// is active when it is shown.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            InitializeData();
        }

        /// <summary>
        /// Back one page. UpdateNavigationButtons disables this button at index 0, which keeps the
        /// index from going below 0 through the UI.
        /// </summary>
        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            newImage.Source = null;
            removeStamps();
           
            currentWorksheetIndex--;
            loadStampsFromWorksheet();
            

            string wsname = "DimenproDrawing" + (currentWorksheetIndex + 1);
            getPic(wsname);
            UpdateNavigationButtons();
        }

        /// <summary>
        /// Forward one page. It is disabled on the last page, as counted by
        /// WPF.Instance.engineeringWorksheets.
        /// </summary>
        private void Button_Click_3(object sender, RoutedEventArgs e)
        {
            newImage.Source = null;
            removeStamps();
           



            currentWorksheetIndex++;
            loadStampsFromWorksheet();
            

            string wsname = "DimenproDrawing" + (currentWorksheetIndex + 1);
            getPic(wsname);
            UpdateNavigationButtons();
         
         
        }

        /// <summary>
        /// Walks backwards so that RemoveAt(i) never shifts a child not yet visited. Every
        /// StackPanel on the canvas is treated as a stamp with an Ellipse at index 0 and a
        /// TextBlock at index 1, and the casts throw otherwise. Children are detached before being
        /// pooled so they can be added to a new panel.
        /// </summary>
        public void removeStamps()
        {
            for (int i = newCanvas.Children.Count - 1; i >= 0; i--)
            {
                if (newCanvas.Children[i] is StackPanel stamp)
                {
                    Ellipse ellipse = (Ellipse)stamp.Children[0];
                    System.Windows.Controls.TextBlock textBlock = (System.Windows.Controls.TextBlock)stamp.Children[1];
                    
                    stamp.Children.Remove(ellipse);
                    stamp.Children.Remove(textBlock);
                    WPF.Instance.ellipsePool.Push(ellipse);
                    WPF.Instance.textBlockPool.Push(textBlock);
                    newCanvas.Children.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// With 3 worksheets: at index 0 only forward is enabled, at 1 both are, and at 2 only back
        /// is.
        /// </summary>
        private void UpdateNavigationButtons()
        {
            int totalWorksheets = WPF.Instance.engineeringWorksheets.Count;
            back.IsEnabled = currentWorksheetIndex > 0;
            forward.IsEnabled = currentWorksheetIndex < totalWorksheets - 1;
        }
     


        /// <summary>
        /// Does nothing when the page is already shown, so the stamps and the highlight stay as
        /// they are.
        /// </summary>
        private void PageChange(int Page)
        {
            if (currentWorksheetIndex == Page) return;
            currentWorksheetIndex = Page;
            newImage.Source = null;
            removeStamps();
            loadStampsFromWorksheet();
            var wsname = "DimenproDrawing" + (currentWorksheetIndex + 1);
            getPic(wsname);
            UpdateNavigationButtons();
        }

        /// <summary>
        /// Treats the balloon number as a row number on the first drawing sheet and centres and
        /// highlights its stamp.
        /// </summary>
        public void getNumber_KeyDown()
        {
            double deltaX;
            double deltaY;

            if (activeWorkbook.Worksheets.Cast<Worksheet>().Any(sheet => sheet.Name == "DimenproDrawing1"))
            {


                Worksheet drawingSheet = activeWorkbook.Sheets["DimenproDrawing1"];
                string balloonNumberNow = getNumber.Text;
                string pattern = @"(\d+)"; // Match one or more digits
                int balloonNumber = 0;

                // Uses the first run of digits that fits in an int, so "No. 12a" gives 12. With no
                // digits, balloonNumber stays 0 and reading "A0" throws.
                MatchCollection matches = Regex.Matches(balloonNumberNow, pattern);

                if (matches.Count > 0)
                {
                    foreach (Match match in matches)
                    {
                        if (int.TryParse(match.Value, out balloonNumber))
                        {
                          
                            break; 
                        }
                    }
                }

                double newCanvasXNow = 0;
                double newCanvasYNow = 0;
                int targetPage = 0;
                string[] columnLetters = new string[] { "A", "B", "C", "D" };
                foreach (var letter in columnLetters) {

                    string stringValue = drawingSheet.Range[letter+balloonNumber.ToString()].Value?.ToString();

                    if (letter == "B") newCanvasXNow = Convert.ToDouble(stringValue);
                    else if (letter == "C") newCanvasYNow = Convert.ToDouble(stringValue);
                    else if (letter == "D") targetPage = int.Parse(stringValue);

                    
                }

                Range stampDiaCell = drawingSheet.Range["E1"];
                // Half of the E1 diameter is added to move from the stamp's top-left corner to its
                // centre. For example, x = 300 with a diameter of 20 gives 310.
                double stampRadius = double.Parse(stampDiaCell.Value2.ToString()) / 2;



                newCanvasXNow += stampRadius;
                newCanvasYNow += stampRadius;
                // The page is switched first, so the highlight loop below sees that page's freshly
                // loaded stamps.
                PageChange(targetPage);

                var matrix = ((MatrixTransform)Canvas.RenderTransform).Matrix;
                // Zoom is uniform, so M11 and M22 match and their average is the current scale.
                var scale = (matrix.M11 + matrix.M22) / 2;
                var offsetXNow = matrix.OffsetX;
                var offsetYNow = matrix.OffsetY;
                var screenWidth = myGrid.Width;
                var screenHeight = myGrid.Height;
                // Converts the grid centre into unzoomed canvas coordinates. With a width of 800,
                // offset 0 and scale 2, the result is (400 − 0) / 2 = 200.
                var actualXNow= ((screenWidth/2) - offsetXNow)/ scale ;
                var actualYNow = ((screenHeight / 2) - offsetYNow) / scale;
                 deltaX = actualXNow - newCanvasXNow;
                 // Subtracting 100 / scale places the stamp 100 screen units above the centre at
                 // any zoom.
                 deltaY = (actualYNow - newCanvasYNow) - 100 / scale ;
               
                Marshal.ReleaseComObject(stampDiaCell);


                DoubleAnimation animationLeft = new DoubleAnimation(Canvas.GetLeft(newCanvas), deltaX, TimeSpan.FromMilliseconds(500));
                DoubleAnimation animationTop = new DoubleAnimation(Canvas.GetTop(newCanvas), deltaY, TimeSpan.FromMilliseconds(500));

              
                // The final values are set before the animations are removed. Clearing an
                // animation on its own would restore the old Left and Top, and an animation left
                // running would override later SetLeft and SetTop calls from dragging.
                animationTop.Completed += (s, e) =>
                {
                    Canvas.SetLeft(newCanvas, deltaX);
                    Canvas.SetTop(newCanvas, deltaY);
                  
                    newCanvas.BeginAnimation(Canvas.LeftProperty, null);
                    newCanvas.BeginAnimation(Canvas.TopProperty, null);
                };
                newCanvas.BeginAnimation(Canvas.LeftProperty, animationLeft);
                newCanvas.BeginAnimation(Canvas.TopProperty, animationTop);


                // The matching stamp turns yellow and any other yellow stamp is reset to
                // transparent, so only one stays highlighted. The match compares text with
                // balloonNumber.ToString(), so a label such as "007" would not match 7.
                foreach (var child in newCanvas.Children)
                {
                    if (child is StackPanel stackPanel && stackPanel.Children.Count >= 2)
                    {
                        
                        if (stackPanel.Children[1] is System.Windows.Controls.TextBlock textBlock && textBlock.Text == balloonNumber.ToString())
                        {
                           
                            if (stackPanel.Children[0] is Ellipse ellipse)
                            {
                                ellipse.Fill = new SolidColorBrush(Colors.Yellow);
                            }
                        }
                        else
                        {
                           
                            if (stackPanel.Children[0] is Ellipse ellipse && ellipse.Fill is SolidColorBrush solidColorBrush && solidColorBrush.Color == Colors.Yellow)
                            {
                                ellipse.Fill = new SolidColorBrush(Colors.Transparent);
                            }
                        }
                    }
                }
            }
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            
        }

        private void getNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
           
        }

        private void myGrid_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Gives the control keyboard focus whenever the pointer enters the grid.
            this.Focus();
        }

        /// <summary>
        /// Saves the task pane width. The save is skipped while the left button is held, as during
        /// a drag of the pane edge, so only a width set without the left button held is stored.
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {

            var activeWorkbookKey = Globals.ThisAddIn.GetActiveWorkbookKey();

            if (Globals.ThisAddIn.taskPanes[activeWorkbookKey] != null)
            {
                if (Mouse.LeftButton != MouseButtonState.Pressed)
                {
                    Properties.Settings.Default.taskPaneWidth = Globals.ThisAddIn.taskPanes[activeWorkbookKey].Width;
                    Properties.Settings.Default.Save();
                }
            }
        }

    }

}

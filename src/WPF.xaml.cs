/*
 * Code-behind for a WPF window that lets the user pan a canvas of numbered balloon stamps, drag
 * single stamps and store their positions in an Excel sheet. Image_MouseMove does three jobs in
 * turn. It pans stampsCanvas with the middle button, moves the stamp under the cursor with the
 * right button and saves that stamp's position to Excel when the right button is released. While
 * isFirstClick is set, it also turns a preview shape toward the cursor. DrawSpire builds a scaled
 * outline shape, and the tag box feeds an integer into the canvas Tag.
 */
using System.Runtime.InteropServices;
using Excel = Microsoft.Office.Interop.Excel;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Ink;
using System.ComponentModel.DataAnnotations;
using WPFBrushes = System.Windows.Media.Brushes;

namespace ExcelAddIn2
{
    /// <summary>
    /// Interaction logic for WPF.xaml
    /// </summary>
    public partial class WPF : Window
    {
        /// <summary>
        /// Holds the shape made by the latest DrawSpire call; each call replaces it.
        /// </summary>
        public System.Windows.Shapes.Path Path { get; private set; }

        private void Image_MouseMove(object sender, MouseEventArgs e)
        {
            if (_isDragging && e.MiddleButton == MouseButtonState.Pressed)
            {
                // Measured in myCanvas, not in the panned stampsCanvas, so the delta is in fixed
                // outer coordinates.
                Point mousePos = e.GetPosition(myCanvas);
                double dx = mousePos.X - _lastPosition.X;
                double dy = mousePos.Y - _lastPosition.Y;

                // stampsCanvas.RenderTransform must already be a MatrixTransform or this cast
                // throws. Matrix is a value type, so the translated copy has to be assigned back
                // in a new transform.
                Matrix matrix = ((MatrixTransform)stampsCanvas.RenderTransform).Matrix;
                matrix.Translate(dx, dy);
                stampsCanvas.RenderTransform = new MatrixTransform(matrix);

                _lastPosition = mousePos;
                // The ellipse stays hidden while the canvas is being panned.
                myEllipse.Visibility = Visibility.Hidden;
            }
            if (e.RightButton == MouseButtonState.Pressed && _isDraggingStamp)
            {
                Point currentPoint = e.GetPosition(stampsCanvas);

                Vector diff = currentPoint - startPoint;
                // The stamp's container is taken to be the visual parent of the hit element. If
                // that parent is not a StackPanel, nothing moves.
                var parentContainer = (stampsCanvas.InputHitTest(e.GetPosition(stampsCanvas)) is UIElement hit ? VisualTreeHelper.GetParent(hit) : null) as StackPanel;

                if (parentContainer != null)
                {
                    double newLeft = Canvas.GetLeft(parentContainer) + diff.X;
                    double newTop = Canvas.GetTop(parentContainer) + diff.Y;

                    Canvas.SetLeft(parentContainer, newLeft);
                    Canvas.SetTop(parentContainer, newTop);
                }
                // Resetting the start point makes each move add only the new increment.
                startPoint = currentPoint;
            }
            if (e.RightButton == MouseButtonState.Released && _isDraggingStamp)
            {
                var rightparentContainer = (stampsCanvas.InputHitTest(e.GetPosition(stampsCanvas)) is UIElement rightHit ? VisualTreeHelper.GetParent(rightHit) : null) as StackPanel;
                // Clearing the flag first means the position is written once per drag.
                _isDraggingStamp = false;
                if (rightparentContainer != null)
                {
                    var textBlock = rightparentContainer.Children.OfType<TextBlock>().FirstOrDefault();
                    double rightContainerLeft = Canvas.GetLeft(rightparentContainer);
                    double rightContainerTop = Canvas.GetTop(rightparentContainer);
                    // The balloon's text must be an integer, and it also picks the sheet row, so
                    // it must be at least 1.
                    int balloonNumber = int.Parse(textBlock.Text);
                    Excel.Worksheet worksheet = (Excel.Worksheet)InitialWorkbook.Worksheets["DimenproDrawing1"];
                    dynamic rng = worksheet.Range[worksheet.Cells[balloonNumber, 1], worksheet.Cells[balloonNumber, 4]];
                    // That row, columns A to D, gets the number, left, top and sheet index. For
                    // example, balloon 7 at (120, 45) on sheet 2 writes 7, 120, 45, 2 into A7:D7.
                    rng.Value2 = new object[,] { { balloonNumber, rightContainerLeft, rightContainerTop, currentWorksheetIndex } };
                    // Releases the COM references taken for this write.
                    Marshal.ReleaseComObject(rng);
                    Marshal.ReleaseComObject(worksheet);
                }
            }
            // While this flag is set, the preview turns about its centre by the angle from the
            // first click to the cursor.
            if (isFirstClick && isFirstClick)
            {
                previewspire.RenderTransform = rotateTransform;
                previewspire.RenderTransformOrigin = new Point(0.5, 0.5);
                Point secondClickPosition = e.GetPosition(stampsCanvas);
                double angle = CalculateRotationAngle(firstClickPosition, secondClickPosition);
                rotateTransform.Angle = angle;
            }
        }
        public System.Windows.Shapes.Path DrawSpire(Point BalloonPosition, double angle, StackPanel fullStamp, double diameter, System.Windows.Media.Brush Stroke)
        {
            Path = new System.Windows.Shapes.Path();
            Path.Data = Geometry.Parse(pathData);


            Path.Fill = WPFBrushes.Transparent;
            Path.Stroke = Stroke;


            // Scaling is uniform and about the centre. For example, a diameter of 2 gives a scale
            // of 6 on both axes.
            ScaleTransform SpireScale = new ScaleTransform(diameter * 3, diameter * 3);
            Path.RenderTransform = SpireScale;
            Path.RenderTransformOrigin = new Point(0.5, 0.5);
            return Path;

        }

        private void stampCanvas_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void StackPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void tagTextBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Text that is not an integer leaves the previous Tag value unchanged.
            if (int.TryParse(tagTextBox.Text, out int newValue))
            {
                stampsCanvas.Tag = newValue;
            }
        }
    }
}

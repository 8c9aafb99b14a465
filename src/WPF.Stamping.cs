/*
 * Places, deletes and renumbers numbered stamp panels on a WPF canvas and mirrors each one as a
 * row of a worksheet, where row N holds stamp N's number, X, Y and worksheet index, and E1 holds
 * the stamp diameter. The mouse-down handler picks the action from the pressed button and the
 * delete and stamp checkboxes; it also starts stamp dragging and canvas panning. The canvas Tag
 * carries the next stamp number: adding a stamp reads it and raises it by one, and after a
 * deletion GetLastStampNumber sets it again from the sheet's used row count.
 */
namespace ExcelAddIn2
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Shapes;
    using Excel = Microsoft.Office.Interop.Excel;

    public partial class WPF : Window, IComponentConnector
    {
        /// <summary>
        /// Handles mouse-down on the stamp canvas. The branches are not exclusive, so a middle
        /// press is also checked after the left-button paths, and the worksheet handle fetched at
        /// the start is released once at the end.
        /// </summary>
        private void stampsCanvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Point clickLocation = e.GetPosition(sender as System.Windows.UIElement);
            HitTestResult hitTest = System.Windows.Media.VisualTreeHelper.HitTest(sender as Visual, clickLocation);
            Excel.Worksheet stampsNumberingSheet = (Excel.Worksheet)InitialWorkbook.Worksheets["DimenproDrawing1"];
            if (e.RightButton == MouseButtonState.Pressed)
            {
                if (hitTest.VisualHit is StackPanel || hitTest.VisualHit is System.Windows.Shapes.Ellipse || hitTest.VisualHit is TextBlock)
                {
                    // Right-clicking any part of a stamp (panel, circle or number) arms stamp
                    // dragging from this canvas point.
                    _isDraggingStamp = true;
                    startPoint = e.GetPosition(this.stampsCanvas);
                }
            }
            else if (e.LeftButton == MouseButtonState.Pressed && ChkDelete.IsChecked == true)
            {

                if (hitTest.VisualHit is StackPanel || hitTest.VisualHit is System.Windows.Shapes.Ellipse || hitTest.VisualHit is TextBlock)
                {
                    // The hit element is the circle or text inside a stamp, so its visual parent
                    // is taken as the stamp's StackPanel.
                    var clickedStamp = System.Windows.Media.VisualTreeHelper.GetParent(this.stampsCanvas.InputHitTest(e.GetPosition(this.stampsCanvas)) as System.Windows.UIElement) as StackPanel;
                    int deletedStampNumber = int.Parse(clickedStamp.Children.OfType<TextBlock>().FirstOrDefault().Text);

                    // iterate thru remaining stamps and decrease their panel's number by 1
                    for (int i = 1; i < this.stampsCanvas.Children.Count; i++)
                    {
                        // Index 0 of the canvas children is skipped, and every later child is cast
                        // to StackPanel and has its first TextBlock parsed as an integer. Example:
                        // after deleting stamp 2 of 4, stamps 3 and 4 become 2 and 3.
                        TextBlock numberTextBlock = (this.stampsCanvas.Children[i] as StackPanel).Children.OfType<TextBlock>().FirstOrDefault();
                        int panelNumber = int.Parse(numberTextBlock.Text);
                        if (panelNumber > deletedStampNumber)
                        {
                            numberTextBlock.Text = (panelNumber - 1).ToString();
                        }
                    }

                    // find deleted stammps values in the Excel spreadsheet and after deleting them updtate remaining ones
                    int lastRowIndex = stampsNumberingSheet.Cells.SpecialCells(Excel.XlCellType.xlCellTypeLastCell).Row;


                    // Scans column A for the deleted number so that the sheet rows close up and
                    // row N keeps matching stamp N.
                    for (int row = 1; row <= lastRowIndex; row++)
                    {
                        Excel.Range rng = stampsNumberingSheet.Cells[row, 1];

                        // Fetched on every row and released at the end of the row, so each pass
                        // holds its own reference.
                        Excel.Range stampDiaCell = stampsNumberingSheet.Cells[1, 5];

                        if (rng.Value != null && rng.Value.ToString() == deletedStampNumber.ToString())
                        {

                            // Stamp 1's row also holds the diameter in column E, so that row is
                            // cleared as far as Z, while other rows only lose A:D. The diameter
                            // is then written back into E1 for the stamps that remain.
                            if (deletedStampNumber == 1)
                            {
                                Excel.Range stampRowRange = stampsNumberingSheet.Range[$"A{row.ToString()}", $"Z{row.ToString()}"];
                                stampRowRange.Delete(Type.Missing);
                                Marshal.ReleaseComObject(stampRowRange);
                                Marshal.ReleaseComObject(stampDiaCell);
                                // The earlier reference was released above, so E1 is fetched again
                                // before the diameter is written back; the release at the end of
                                // the row then applies to this new reference.
                                stampDiaCell = stampsNumberingSheet.Cells[1, 5];
                                stampDiaCell.Value2 = Properties.Settings.Default.stampDia;
                            }
                            else
                            {
                                Excel.Range stampRowRange = stampsNumberingSheet.Range[$"A{row.ToString()}", $"D{row.ToString()}"];
                                stampRowRange.Delete(Type.Missing);
                                Marshal.ReleaseComObject(stampRowRange);
                            }

                            // After the delete, the rows below the removed one have moved up, so
                            // rows from row to lastRowIndex-1 have their column A value lowered by
                            // one. Example: deleting 2 of 4 turns the values 3 and 4 into 2 and 3,
                            // matching the canvas.
                            for (int i = row; i <= lastRowIndex - 1; i++)
                            {
                                Excel.Range rng1 = stampsNumberingSheet.Cells[i, 1];

                                int newNumber = (int.Parse(rng1.Value.ToString()) - 1);
                                rng1.Value = newNumber.ToString();
                                Marshal.ReleaseComObject(rng1);
                            }
                        }
                        Marshal.ReleaseComObject(rng);
                        Marshal.ReleaseComObject(stampDiaCell);
                    }


                    // The panel leaves the canvas only after both the canvas numbers and the sheet
                    // have been renumbered.
                    this.stampsCanvas.Children.Remove(clickedStamp);
                }
                GetLastStampNumber(); //recalculate last stamp number after stamp deletion
            }
            if (e.LeftButton == MouseButtonState.Pressed && ChkDelete.IsChecked == false)
            {
                if (e.LeftButton == MouseButtonState.Pressed && ChkStamp.IsChecked == true)
                {
                    // The canvas Tag holds the number the next stamp will get.
                    int currentStampNumber = int.Parse(this.stampsCanvas.Tag.ToString());

                    // set the diameter of the stamp here
                    stampDia = Properties.Settings.Default.stampDia;

                    // creating the new stamp here
                    fullStamp = this.CreateNumberedStamp(currentStampNumber, stampDia);

                    // calculate the new marker's coordinates based on its zoomed in/out scale
                    this.firstClickPosition = e.GetPosition(this.stampsCanvas);
                    // Divides by the ratio of rendered size to declared size, which brings the
                    // click back into the canvas's own coordinates.
                    this.firstClickPosition.X /= this.stampsCanvas.ActualWidth / this.stampsCanvas.Width;
                    this.firstClickPosition.Y /= this.stampsCanvas.ActualHeight / this.stampsCanvas.Height;
                    var matrix1 = (this.stampsCanvas.RenderTransform as MatrixTransform).Matrix;
                    // The average of the two matrix scale factors is used for both axes. Example:
                    // stampDia 20 and M11 = M22 = 2 move the stamp 20 units left and up, centring
                    // it on the click.
                    double xScale = (matrix1.M11 + matrix1.M22) / 2;
                    this.firstClickPosition.X -= stampDia / 2 * xScale;
                    this.firstClickPosition.Y -= stampDia / 2 * xScale;
                    fullStamp.Orientation = Orientation.Vertical;
                    Canvas.SetLeft(fullStamp, firstClickPosition.X);
                    Canvas.SetTop(fullStamp, firstClickPosition.Y);

                    // adding just created stamp into stampsCanvas

                    this.stampsCanvas.Children.Add(fullStamp);
                    // Raising the Tag here means the next left click gets the following number.
                    this.stampsCanvas.Tag = currentStampNumber + 1;

                    // writing stamp number and its position in the stampsNumberingSheet

                    Excel.Range dataRange = stampsNumberingSheet.Range[stampsNumberingSheet.Cells[currentStampNumber, 1], stampsNumberingSheet.Cells[currentStampNumber, 4]];
                    // Row currentStampNumber takes number, X, Y and the current worksheet index in
                    // columns A to D.
                    object[,] stampNumberArray = { { currentStampNumber, this.firstClickPosition.X, this.firstClickPosition.Y, currentWorksheetIndex } };
                    dataRange.Value2 = stampNumberArray;

                    // write stamp diameter
                    if (currentStampNumber == 1)
                    {
                        Excel.Range stampDiaRange = stampsNumberingSheet.Cells[1, 5];
                        // The diameter is written only with the first stamp, into E1, which is
                        // shared by all stamps.
                        stampDiaRange.Value2 = stampDia;
                        Marshal.ReleaseComObject(stampDiaRange);
                    }
                    Marshal.ReleaseComObject(dataRange);
                }
            }
            if (e.MiddleButton == MouseButtonState.Pressed)
            {
                // A middle press starts canvas panning: it records the start point, captures the
                // mouse and switches to software rendering.
                this._lastPosition = e.GetPosition(this.myCanvas);
                this._isDragging = true;
                this.myCanvas.CaptureMouse();
                RenderOptions.ProcessRenderMode = System.Windows.Interop.RenderMode.SoftwareOnly;
            }


            Marshal.ReleaseComObject(stampsNumberingSheet);
        }

        /// <summary>
        /// Returns degrees in [0, 360): the Atan2 angle minus 90, wrapped once. Example: start
        /// (0,0) and end (10,0) give 0 - 90 = -90, which becomes 270; end (0,10) gives 90 - 90 = 0.
        /// </summary>
        private double CalculateRotationAngle(System.Windows.Point startPoint, System.Windows.Point endPoint)
        {
            // Calculate the angle between the two points in degrees
            double angle = Math.Atan2(endPoint.Y - startPoint.Y, endPoint.X - startPoint.X) * (180 / Math.PI);

            // Convert the angle to a clockwise orientation, starting from the top (0 degrees)
            angle -= 90;
            if (angle < 0)
            {
                angle += 360;
            }

            return angle;
        }


        private void myCanvas_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
        }

        // create the stamp's last index for next adding
        private int GetLastStampNumber()
        {
            // Reads the first entry of engineeringWorksheets rather than looking the sheet up by
            // name.
            Excel.Worksheet stampsNumberingSheet = this.engineeringWorksheets[0];

            Excel.Range usedRange = stampsNumberingSheet.UsedRange;
            Excel.Range firstCell = stampsNumberingSheet.Cells[1, 1];
            int usedRowCount = usedRange.Rows.Count;
            // When A1 has a value, the next number is the used row count plus one. Example: three
            // rows in use give 4.
            if (usedRowCount >= 1 && firstCell.Value2 != null)
            {
                this.stampsCanvas.Tag = usedRowCount + 1;
                lastStampIndex = usedRowCount + 1;
            }
            else if (usedRowCount == 1)
            {
                this.stampsCanvas.Tag = 1;
                lastStampIndex = 1;
            }
            // If neither branch matches, the Tag and lastStampIndex keep their previous values.
            return lastStampIndex;
        }
    }
}

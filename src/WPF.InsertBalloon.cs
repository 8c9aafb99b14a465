/*
 * Places a numbered balloon at a clicked point on the stamps canvas and renumbers the existing
 * balloons so the new one can go mid-sequence. The handler asks for a number, awaits a click from
 * GetMouseClickPositionAsync, raises every balloon numbered at or above that number by one, and
 * inserts the new StackPanel at the matching child index. It then repeats the insert in the
 * DimenproDrawing1 worksheet, where row N holds balloon N's number, position and worksheet index.
 * IsStamping, the cursor override and CurrentFunction are shared state that is reset on the exit
 * paths after the click wait.
 */
using Microsoft.Office.Interop.Excel;
using Spire.Pdf;
using Spire.Pdf.Graphics;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Path = System.IO.Path;
using Point = System.Windows.Point;
using Rectangle = System.Drawing.Rectangle;



namespace ExcelAddIn2
{
	public partial class WPF : System.Windows.Window
	{
		private async void ButtonInserStamp_Click(object sender, RoutedEventArgs e)
		{
			CurrentFunction.Text = ExcelAddIn2.Language.strings.ButtonInserStamp_ClickMouseLeftButtonToInsertABalloonOrClickTheMouseRightButtonToCancel;

			// Balloons start at child index 1, as the renumbering loop also assumes, so a count of
			// one means there are no balloons yet.
			if (stampsCanvas.Children.Count == 1)
			{
				MessageBox.Show(ExcelAddIn2.Language.strings.NoBalloonsPleaseAdd);
				return;
			}

			if (ChkStamp.IsChecked == true)
			{
				ChkStamp.IsChecked = false;
			}

			string enteredNumber = Microsoft.VisualBasic.Interaction.InputBox(ExcelAddIn2.Language.strings.enternumber, ExcelAddIn2.Language.strings.addballoon, "", -1, -1);
			if (enteredNumber == "")
			{
				return;
			}

			IsStamping = true;
			Point clickPosition = await GetMouseClickPositionAsync();

			// Another handler can clear IsStamping during the await, and the insert is then
			// dropped without a message.
			if (IsStamping == false)
			{
				Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
				return;
			}

			// The click wait returns (-1,-1) when the user cancels, which the prompt ties to the
			// right mouse button.
			if (clickPosition.X == -1 && clickPosition.Y == -1)
			{
				IsStamping = false;
				CurrentFunction.Text = "";
				MessageBox.Show(ExcelAddIn2.Language.strings.ButtonInserStamp_Cancelled);
				return;
			}

			// Accepts only positive integers with no leading zero.
			string pattern = @"^[1-9]\d*$";
			bool isValid = Regex.IsMatch(enteredNumber, pattern);

			if (isValid)
			{
				int currentStampsCount = stampsCanvas.Children.Count - 1;
				TextBlock currentBalloonNumberBlock = (stampsCanvas.Children[currentStampsCount] as StackPanel).Children.OfType<TextBlock>().FirstOrDefault();
				// Offset maps balloon numbers to child indices. For example, a last child at index
				// 5 numbered 7 gives an offset of 2, so entering 4 gives insertIndex 2.
				int offset = int.Parse(currentBalloonNumberBlock.Text) - currentStampsCount;

				int insertIndex = int.Parse(enteredNumber) - offset;

				int newNumber = int.Parse(enteredNumber);
				// A new number may go at most one past the current highest, so the sequence has no
				// gaps.
				if (newNumber > int.Parse(currentBalloonNumberBlock.Text) + 1)
				{
					Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
					CurrentFunction.Text = "";
					IsStamping = false;
					MessageBox.Show(ExcelAddIn2.Language.strings.numberSequential);
					return;
				}

				if (insertIndex <= 0)
				{
					Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
					CurrentFunction.Text = "";
					IsStamping = false;
					MessageBox.Show(ExcelAddIn2.Language.strings.insertednumbermesg);
					return;
				}
				else
				{
					// Existing numbers at or above the new one move up by one, which keeps every
					// number unique.
					for (int i = 1; i < stampsCanvas.Children.Count; i++)
					{
						TextBlock entryNumberInCanvas = (stampsCanvas.Children[i] as StackPanel).Children.OfType<TextBlock>().FirstOrDefault();
						if (int.Parse(entryNumberInCanvas.Text) >= newNumber)
						{
							entryNumberInCanvas.Text = (int.Parse(entryNumberInCanvas.Text) + 1).ToString();
						}
					}

					double stampDia = Properties.Settings.Default.stampDia;
					StackPanel newStamp = CreateNumberedStamp(newNumber, stampDia);
					// Subtracting half the diameter centres the balloon on the click.
					Canvas.SetLeft(newStamp, clickPosition.X - stampDia / 2);
					Canvas.SetTop(newStamp, clickPosition.Y - stampDia / 2);

					stampsCanvas.Children.Insert(insertIndex, newStamp);

					//Update the Drawings sheet
					Microsoft.Office.Interop.Excel.Worksheet xlDrawingsSheet = InitialWorkbook.Worksheets["DimenproDrawing1"];
					// The sheet's last shape is taken as this balloon.
					Microsoft.Office.Interop.Excel.Shape balloon = xlDrawingsSheet.Shapes.Item(xlDrawingsSheet.Shapes.Count);
					Microsoft.Office.Interop.Excel.Range rng = xlDrawingsSheet.Range["A" + newNumber.ToString(), "D" + newNumber.ToString()];
					// Shifting A:D down at row newNumber keeps row N matched to balloon N.
					rng.Insert(XlInsertShiftDirection.xlShiftDown);
					Microsoft.Office.Interop.Excel.Range valuesRange = xlDrawingsSheet.Range[xlDrawingsSheet.Cells[newNumber, 1], xlDrawingsSheet.Cells[newNumber, 4]];
					object[,] values =  { {
										newNumber,
										clickPosition.X - stampDia / 2,
										clickPosition.Y - stampDia / 2,
										currentWorksheetIndex } };

					valuesRange.Value2 = values;

					Microsoft.Office.Interop.Excel.Range usedRange = xlDrawingsSheet.UsedRange;
					int usedRowCount = usedRange.Rows.Count;

					// Rewrites column A so each row's number equals its row index after the shift.
					for (int i = newNumber; i <= usedRowCount; i++)
					{
						Microsoft.Office.Interop.Excel.Range xlRange = xlDrawingsSheet.Cells[i, 1];
						xlRange.Value = i;
						Marshal.ReleaseComObject(xlRange);
					}

					balloon.Locked = false;
					if (balloon.Left != 0)
					{
						balloon.Left = 0;
					}
					if (balloon.Top != 0)
					{
						balloon.Top = 0;
					}

					// Each COM reference is released explicitly, and GC.Collect then clears any
					// wrappers still pending.
					Marshal.ReleaseComObject(balloon);
					Marshal.ReleaseComObject(usedRange);
					Marshal.ReleaseComObject(valuesRange);
					Marshal.ReleaseComObject(rng);
					Marshal.ReleaseComObject(xlDrawingsSheet);
					GC.Collect();
					// The loop has already raised the last block's text when newNumber is at or
					// below the old highest, so both branches set Tag to the old highest plus 2.
					// For example, with a highest of 7, inserting 4 makes the last block read 8
					// and Tag 9, and inserting 8 also gives Tag 9.
					if (newNumber == int.Parse(currentBalloonNumberBlock.Text) + 1) //the Stamp number is level with the highest curent Tag
					{
						stampsCanvas.Tag = newNumber + 1;
					}
					else
					{
						stampsCanvas.Tag = int.Parse(currentBalloonNumberBlock.Text) + 1;
					}
					newStamp.Orientation = System.Windows.Controls.Orientation.Vertical;
				}
				GetLastStampNumber();
			}
			else
			{
				// Non-numeric input is only reported after the click has been taken.
				System.Windows.MessageBox.Show(ExcelAddIn2.Language.strings.inputnumbers, ExcelAddIn2.Language.strings.inputerror, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
			}
			Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
			CurrentFunction.Text = "";
			IsStamping = false;
		}
	}
}

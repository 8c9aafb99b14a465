/*
 * Keeps a task pane in step with the active Excel cell and writes edits back to the sheet. Each
 * selection change reads the cell in the dimension column, between DimCell's row and the last row
 * that Ribbon1.GetLastRow reports. It fills the tolerance tab when the text is braced or ends in
 * Æ, and the value/note tab otherwise; EnterBut_Click writes the same fields back in the matching
 * format. The ToleranceSetting flag decides whether the note shares the value's cell, after a
 * space, or sits in the cell to the right with line breaks shown as "/". A separate tab lists
 * measuring instruments from a text file, lets one be moved up or down in both the list and the
 * file, and writes the chosen one into the ToolCell column of the active row.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using Excel = Microsoft.Office.Interop.Excel;
using ListBox = System.Windows.Controls.ListBox;
using Forms = System.Windows.Forms;
using System.Linq;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;

namespace ExcelAddIn2
{
    public partial class inputPaneControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Last data row of the dimension column. GetLastRow refreshes it, and fills dataList,
        /// before each bounds check.
        /// </summary>
        private int endRow;
        private List<int> dataList;
        /// <summary>
        /// Full instrument list as loaded from the file, held apart from listBox1's items.
        /// MoveSelectedItem replaces it with the rewritten file lines so both keep the same order.
        /// </summary>
        private List<string> originalItems = new List<string>();
        /// <summary>
        /// The measuring instruments, one a line.
        /// </summary>
        private string toolfilePath = Path.Combine(ThisAddIn.LicPathWithoutFile, "MeasuringInstrument.txt");
        private bool _isUpdatingTextBox;

        public inputPaneControl()
        {
            InitializeComponent();
            // The handler ignores the sheet and target arguments and reads ActiveCell and
            // Selection itself, so every selection change runs the full refresh.
            Globals.ThisAddIn.Application.SheetSelectionChange += (Sh, Target) => SheetSelectionChange();
        }

        private void getMeasureTool()
        {
            // A missing file gives an empty list rather than an error. Each line becomes one
            // instrument, blank lines included.
            originalItems = File.Exists(toolfilePath) ? File.ReadAllLines(toolfilePath).ToList() : new List<string>();
            // Runs the filter box's TextChanged handler directly, so whatever it does on a text
            // change also happens after every reload.
            FilterTextBox_TextChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Step -1 moves toward the top of the list; MoveDownSelectedItem uses +1.
        /// </summary>
        private void MoveUpSelectedItem()
        {
            MoveSelectedItem(-1);
        }

        private void MoveDownSelectedItem()
        {
            MoveSelectedItem(1);
        }

        /// <summary>
        /// Swaps the selected instrument with its neighbour in the list, and the same two lines in
        /// the file, and keeps it selected. At either end nothing moves.
        /// </summary>
        private void MoveSelectedItem(int step)
        {
            int index = listBox1.SelectedIndex;
            int target = index + step;
            // No selection gives index -1. With three items and the last one selected, moving down
            // gives target 3, which equals Count, so nothing changes.
            if (index < 0 || target < 0 || target >= listBox1.Items.Count)
            {
                return;
            }
            string item = listBox1.Items[index].ToString();
            string neighbour = listBox1.Items[target].ToString();
            listBox1.Items[index] = neighbour;
            listBox1.Items[target] = item;

            // The file is read again and the two lines are found by trimmed text rather than by
            // position. The swap therefore lands on the right lines even when the list shows only
            // some of the file's lines; with duplicate text the first match is used.
            List<string> lines = File.ReadAllLines(toolfilePath).ToList();
            int itemLine = lines.FindIndex(line => line.Trim() == item.Trim());
            int neighbourLine = lines.FindIndex(line => line.Trim() == neighbour.Trim());
            lines[itemLine] = neighbour;
            lines[neighbourLine] = item;
            File.WriteAllLines(toolfilePath, lines);
            originalItems = lines;

            // Reselecting at the target lets repeated clicks keep moving the same instrument.
            listBox1.SelectedIndex = target;
        }

        /// <summary>
        /// Writes the pane back into the sheet, the inverse of SheetSelectionChange within the same
        /// bounds: the value and note, or the braced tolerance, into the dimension cell. On the
        /// instrument tab, the chosen instrument goes into the ToolCell column of the active row.
        /// </summary>
        private void EnterBut_Click(object sender, EventArgs e)
        {
            Range activeCell = Globals.ThisAddIn.Application.ActiveCell;
            // The instrument tab is handled first and returns early, so the dimension bounds are
            // not read for it.
            if (tabControl1.SelectedTab == tabPage4)
            {
                if (listBox1.SelectedItem != null)
                {
                    Range toolCell = Globals.ThisAddIn.Application.Range[Properties.Settings.Default.ToolCell];
                    // The row comes from the active cell and the column from the ToolCell setting,
                    // so the instrument can be entered from any column of the row.
                    Range targetCell = Globals.ThisAddIn.Application.Cells[activeCell.Row, toolCell.Column];
                    targetCell.Value = listBox1.SelectedItem.ToString();
                    Marshal.ReleaseComObject(targetCell);
                    Marshal.ReleaseComObject(toolCell);
                }
                Marshal.ReleaseComObject(activeCell);
                return;
            }

            Range dimCell = Globals.ThisAddIn.Application.Range[Properties.Settings.Default.DimCell];
            Range NoCell = Globals.ThisAddIn.Application.Range[Properties.Settings.Default.NoCell];
            // Refreshes endRow so the bounds check below uses the sheet's current last row.
            Globals.Ribbons.Ribbon1.GetLastRow(dimCell, NoCell, out endRow, out dataList);
            // Only cells in the dimension column between DimCell's row and endRow are written; a
            // cell outside these bounds leaves the sheet untouched.
            if (activeCell.Row >= dimCell.Row && activeCell.Row <= endRow && activeCell.Column == dimCell.Column)
            {
                if (tabControl1.SelectedTab == tabPage2)
                {
                    // "{h|0.1|-0.2||}", with a trailing "Æ" when textBox3 ends with one.
                    activeCell.Value = "{" + comboBox4.SelectedItem + "|" + string.Join("|", textBox4.Text, textBox5.Text, textBox6.Text, textBox7.Text) + "}"
                        + (textBox3.Text.EndsWith("Æ") ? "Æ" : "");
                }
                else if (Properties.Settings.Default.ToleranceSetting)
                {
                    // Value and note share one cell, separated by a space: "10" and "H7" give "10
                    // H7". An empty note gives "10" with no trailing space.
                    activeCell.Value = textBox2.Text.Length == 0 ? textBox1.Text : textBox1.Text + " " + textBox2.Text;
                }
                else
                {
                    // The note goes to the cell to the right, and each "/" becomes a line break.
                    // This reverses how SheetSelectionChange shows multi-line notes.
                    Range noteCell = activeCell.Offset[0, 1];
                    activeCell.Value = textBox1.Text;
                    noteCell.Value = textBox2.Text.Replace("/", "\n");
                    Marshal.ReleaseComObject(noteCell);
                }
            }
            // The COM references are released even when the active cell was outside the bounds and
            // nothing was written.
            Marshal.ReleaseComObject(NoCell);
            Marshal.ReleaseComObject(dimCell);
            Marshal.ReleaseComObject(activeCell);
        }

        private void SheetSelectionChange()
        {
            //use corner cell from settings
            Microsoft.Office.Interop.Excel.Range dimCell = Globals.ThisAddIn.Application.Range[ExcelAddIn2.Properties.Settings.Default.DimCell];
            Microsoft.Office.Interop.Excel.Range NoCell = Globals.ThisAddIn.Application.Range[ExcelAddIn2.Properties.Settings.Default.NoCell];
            // Refreshes endRow before the bounds check, as EnterBut_Click does.
            Globals.Ribbons.Ribbon1.GetLastRow(dimCell, NoCell, out endRow, out dataList);
            Range currentSelectedCell = Globals.ThisAddIn.Application.ActiveCell;
            if (currentSelectedCell.Row >= dimCell.Row && currentSelectedCell.Row <= endRow &&
                currentSelectedCell.Column >= dimCell.Column && currentSelectedCell.Column == dimCell.Column)
            {
                // Any exception from COM access or parsing inside this block is swallowed by the
                // empty catch, leaving the pane filled up to the failing step.
                try
                {
                    string selectionValue = null;
                    Range selection = Globals.ThisAddIn.Application.Selection as Range;
                    // A merged cell selects as several cells, so MergeCells is checked to let it
                    // through. Any other multi-cell selection leaves the pane as it is.
                    bool isMerged = selection.MergeCells != null && Convert.ToBoolean(selection.MergeCells);
                    if (!isMerged && selection != null && selection.Count != 1)
                    {
                        return;
                    }

                    // The range one column to the right holds the note when ToleranceSetting is
                    // off.
                    Range secondCell = selection.Offset[0, 1];

                    if (!Properties.Settings.Default.ToleranceSetting)
                    {
                        string valueSecondCell = null;
                        // An empty or blank-string cell goes to the clear-all branch below, which
                        // empties the fields but leaves the current tab selected.
                        if (selection.get_Value(Type.Missing) != null && !string.IsNullOrEmpty(selection.get_Value(Type.Missing).ToString()))
                        {
                            if (isMerged)
                            {
                                // Value2 of a merged range is a 1-based 2D array, and the content
                                // sits in its top-left element [1, 1], null when it is empty.
                                selectionValue = Convert.ToString(((object[,])selection.Value2)[1, 1]);
                            }
                            else
                            {
                                selectionValue = selection.get_Value(Type.Missing).ToString();
                            }

                            // && binds tighter than ||, so a value ending in Æ counts as a
                            // tolerance even when it does not end in "}". That is the form
                            // EnterBut_Click writes when textBox3 ends with Æ.
                            if (selectionValue != null && selectionValue.StartsWith("{") && selectionValue.EndsWith("}") || selectionValue.EndsWith("Æ"))
                            {
                                textBox1.Text = "";
                                textBox2.Text = "";
                                tabControl1.SelectedIndex = 1;

                                // FindString returns -1 when no item starts with this character,
                                // which leaves the combo box unselected, as a lone "Æ" does.
                                comboBox4.SelectedIndex = selectionValue.Length > 1 ? comboBox4.FindString(selectionValue[1].ToString()) : -1;   //letter of tolerance
                                // Trim strips braces only at the ends. For "{h|0.1|-0.2||}Æ" the
                                // closing brace sits before the Æ and is removed by the last
                                // Replace, leaving "h|0.1|-0.2||Æ".
                                selectionValue = selectionValue.Trim('{', '}').Replace("~", "")
                                    .Replace("`", "").Replace("_", "").Replace("}", "");                //all symbols except tolerance bands

                                // Part 0 is the tolerance letter, already shown in comboBox4.
                                // Parts 1 to 4 fill the four bounds, and a missing part becomes
                                // empty; the example gives "0.1", "-0.2", "" and "Æ".
                                string[] valueTolerances = selectionValue.Split('|');

                                textBox4.Text = valueTolerances.Length > 1 ? valueTolerances[1] : "";
                                textBox5.Text = valueTolerances.Length > 2 ? valueTolerances[2] : "";
                                textBox6.Text = valueTolerances.Length > 3 ? valueTolerances[3] : "";
                                textBox7.Text = valueTolerances.Length > 4 ? valueTolerances[4] : "";

                                // A trailing Æ ends up in the last split part. It is stripped from
                                // textBox7 and appended to textBox3, once.
                                if (selectionValue.EndsWith("Æ"))
                                {
                                    textBox3.Text = textBox3.Text.Replace("Æ", "") + "Æ";
                                    textBox7.Text = textBox7.Text.Replace("Æ", "");
                                }
                                else
                                {
                                    textBox3.Text = textBox3.Text.Replace("Æ", "");
                                }
                            }
                            else
                            {
                                comboBox4.SelectedIndex = -1;
                                textBox3.Text = "";
                                textBox4.Text = "";
                                textBox5.Text = "";
                                textBox6.Text = "";
                                textBox7.Text = "";

                                tabControl1.SelectedIndex = 0;

                                // Convert.ToString turns an empty note cell (null) into "", so the
                                // Replace below does not fail. A merged selection takes the
                                // top-left element of the neighbour's Value2 array.
                                valueSecondCell = Convert.ToString(isMerged ? ((object[,])secondCell.Value2)[1, 1] : secondCell.get_Value(Type.Missing));

                                textBox1.Text = selectionValue;
                                // Line breaks in the note show as "/", which EnterBut_Click turns
                                // back into line breaks.
                                textBox2.Text = valueSecondCell.Replace("\n", "/");
                            }
                        }
                        else
                        {
                            //clear all
                            textBox1.Text = "";
                            textBox2.Text = "";
                            comboBox4.SelectedIndex = -1;
                            textBox3.Text = "";
                            textBox4.Text = "";
                            textBox5.Text = "";
                            textBox6.Text = "";
                            textBox7.Text = "";
                        }
                    }
                    else
                    {
                        // With ToleranceSetting on, the note is read from the same cell, so the
                        // neighbouring cell is not read.
                        if (selection.get_Value(Type.Missing) != null && !string.IsNullOrEmpty(selection.get_Value(Type.Missing).ToString()))
                        {
                            if (isMerged)
                            {
                                selectionValue = Convert.ToString(((object[,])selection.Value2)[1, 1]);
                            }
                            else
                            {
                                selectionValue = selection.get_Value(Type.Missing).ToString();
                            }

                            // Same tolerance parsing as in the branch above, so a braced value
                            // reads identically under either setting.
                            if (selectionValue != null && selectionValue.StartsWith("{") && selectionValue.EndsWith("}") || selectionValue.EndsWith("Æ"))
                            {
                                textBox1.Text = "";
                                textBox2.Text = "";
                                tabControl1.SelectedIndex = 1;

                                comboBox4.SelectedIndex = selectionValue.Length > 1 ? comboBox4.FindString(selectionValue[1].ToString()) : -1;   //letter of tolerance
                                selectionValue = selectionValue.Trim('{', '}').Replace("~", "")
                                    .Replace("`", "").Replace("_", "").Replace("}", "");                //all symbols except tolerance bands

                                string[] valueTolerances = selectionValue.Split('|');

                                textBox4.Text = valueTolerances.Length > 1 ? valueTolerances[1] : "";
                                textBox5.Text = valueTolerances.Length > 2 ? valueTolerances[2] : "";
                                textBox6.Text = valueTolerances.Length > 3 ? valueTolerances[3] : "";
                                textBox7.Text = valueTolerances.Length > 4 ? valueTolerances[4] : "";

                                if (selectionValue.EndsWith("Æ"))
                                {
                                    textBox3.Text = textBox3.Text.Replace("Æ", "") + "Æ";
                                    textBox7.Text = textBox7.Text.Replace("Æ", "");
                                }
                                else
                                {
                                    textBox3.Text = textBox3.Text.Replace("Æ", "");
                                }
                            }
                            else if (secondCell != null)
                            {
                                comboBox4.SelectedIndex = -1;
                                textBox3.Text = "";
                                textBox4.Text = "";
                                textBox5.Text = "";
                                textBox6.Text = "";
                                textBox7.Text = "";

                                tabControl1.SelectedIndex = 0;

                                // Splits at single spaces: "10 H7" gives "10" and "H7". A third
                                // part is dropped, and a double space leaves textBox2 empty
                                // because the part between the two spaces is "".
                                string[] output = selectionValue.Split(' ');   //space

                                textBox1.Text = output[0];
                                textBox2.Text = output.Length > 1 ? output[1] : "";
                            }
                        }
                        else
                        {
                            //clear all
                            textBox1.Text = "";
                            textBox2.Text = "";
                            comboBox4.SelectedIndex = -1;
                            textBox3.Text = "";
                            textBox4.Text = "";
                            textBox5.Text = "";
                            textBox6.Text = "";
                            textBox7.Text = "";
                        }
                    }

                    Marshal.ReleaseComObject(selection);
                    Marshal.ReleaseComObject(secondCell);
                    Marshal.ReleaseComObject(currentSelectedCell);
                }
                catch
                {

                }
            }
            else
            {
                // Only the value and note boxes are cleared here; the tolerance fields and the
                // selected tab keep their state.
                textBox1.Text = string.Empty;
                textBox2.Text = string.Empty;
            }
        }
    }
}

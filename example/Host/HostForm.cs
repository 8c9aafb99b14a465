// The example host's one window: the add-in's ribbon at the top, the active sheet in a grid, and
// the visible custom task panes at the right, each shown again whenever it changes.
using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ExcelAddIn2;
using Microsoft.Office.Tools;
using Microsoft.Office.Tools.Ribbon;
using Excel = Microsoft.Office.Interop.Excel;

namespace Host
{
    /// <summary>
    /// Mirrors the add-in on screen: the ribbon as WinForms buttons, check boxes and combo boxes,
    /// the active sheet in the grid, and the visible task panes. It redraws from Application.Idle
    /// only when the Snapshot string differs from the last one drawn. Clicks, grid selections and
    /// cell edits go back into the ribbon controls or the Excel sheet.
    /// </summary>
    internal sealed class HostForm : Form
    {
        /// <summary>
        /// The application given by Program; every sheet read goes through its active workbook.
        /// </summary>
        private readonly Excel.Application excel;
        private readonly FlowLayoutPanel ribbonPanel = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
        private readonly FlowLayoutPanel panePanel = new FlowLayoutPanel { Dock = DockStyle.Right, AutoSize = true, FlowDirection = FlowDirection.TopDown, WrapContents = false };
        private readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false };
        private Ribbon1 ribbon;
        /// <summary>
        /// The last Snapshot drawn; ShowChanges redraws only when a new snapshot differs from it.
        /// </summary>
        private string shown = "";
        /// <summary>
        /// True while a redraw runs, so grid events raised by the redraw itself are not sent back
        /// to the sheet.
        /// </summary>
        private bool showing;

        public HostForm(Excel.Application excel)
        {
            this.excel = excel;
            Text = "Excel stand-in";
            Size = new Size(1280, 800);
            // Docking follows reverse z-order, so adding the grid first makes it fill what remains
            // after the ribbon takes the full top width and the panes take the right side.
            Controls.Add(grid);
            Controls.Add(panePanel);
            Controls.Add(ribbonPanel);
            grid.SelectionChanged += Grid_SelectionChanged;
            grid.CellEndEdit += Grid_CellEndEdit;
            // The add-in starts only once the form loads; until then ribbon is null and
            // ShowChanges returns at once.
            Load += (sender, e) => ribbon = Program.StartAddIn(excel);
            // Runs after each batch of messages, so changes made anywhere (the add-in, COM calls,
            // timers) are picked up without explicit notification.
            Application.Idle += (sender, e) => ShowChanges();
        }

        /// <summary>
        /// Shared by Perform and by Program's ThreadException handler.
        /// </summary>
        internal static void ShowFailure(Exception exception)
        {
            MessageBox.Show(exception.Message, "The add-in failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Read anew on each use, so a sheet or workbook switch made by the add-in is followed.
        /// </summary>
        private Excel.Worksheet Sheet => excel.ActiveWorkbook.ActiveSheet;

        /// <summary>
        /// Shows the ribbon, the sheet and the panes again when any of them has changed.
        /// </summary>
        private void ShowChanges()
        {
            if (ribbon == null || showing)
            {
                return;
            }
            string state = Snapshot();
            if (state == shown)
            {
                return;
            }
            shown = state;
            // Assigning grid.CurrentCell in ShowSheet raises SelectionChanged; the flag stops that
            // from selecting on the sheet again.
            showing = true;
            ShowRibbon();
            ShowSheet();
            ShowPanes();
            showing = false;
        }

        private string Snapshot()
        {
            // Holds exactly what the three Show methods draw, so any change to it forces a redraw
            // and anything left out of it never does.
            StringBuilder state = new StringBuilder(excel.ActiveWorkbook.Name + "|" + Sheet.Name + "|" + ribbon.RibbonUI.Invalidations);
            foreach (RibbonGroup group in ribbon.Tabs.SelectMany(tab => tab.Groups))
            {
                state.Append(group.Visible);
                foreach (RibbonControl control in group.Items)
                {
                    // For anything but a toggle the null-conditional yields null, which appends
                    // nothing.
                    state.Append("|" + control.Label + control.Enabled + control.Visible + (control as RibbonToggleButton)?.Checked);
                    if (control is RibbonDropDown dropDown)
                    {
                        // The index and the joined item labels make a refilled list redraw even
                        // when its selection stays the same.
                        state.Append(dropDown.SelectedItemIndex + string.Join(",", dropDown.Items.Select(item => item.Label)));
                    }
                }
            }
            // Only cells in UsedRange count, with the same four properties that ShowSheet copies
            // into the grid.
            foreach (dynamic cell in Sheet.UsedRange)
            {
                state.Append("|" + cell.Value + cell.Font.Bold + cell.Font.Color + cell.Interior.Color);
            }
            // Only pane visibility counts: the pane controls themselves are hosted live, so
            // changes inside them need no redraw.
            foreach (CustomTaskPane pane in Globals.ThisAddIn.CustomTaskPanes)
            {
                state.Append(pane.Visible);
            }
            return state.ToString();
        }

        private void ShowRibbon()
        {
            // Disposing a control removes it from the panel, so the loop runs over a copy of the
            // collection.
            foreach (Control old in ribbonPanel.Controls.Cast<Control>().ToList())
            {
                old.Dispose();
            }
            foreach (RibbonTab tab in ribbon.Tabs)
            {
                ribbonPanel.Controls.Add(new Label { Text = tab.Label, AutoSize = true, Font = new Font(Font, FontStyle.Bold), Margin = new Padding(6, 24, 6, 0) });
                foreach (RibbonGroup group in tab.Groups.Where(group => group.Visible))
                {
                    FlowLayoutPanel items = new FlowLayoutPanel { Location = new Point(6, 18), AutoSize = true, WrapContents = false };
                    // Hidden controls are dropped here and hidden groups by the Where above, so
                    // neither takes up space.
                    items.Controls.AddRange(group.Items.Where(control => control.Visible).Select(ShowControl).ToArray());
                    GroupBox box = new GroupBox { Text = group.Label, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
                    box.Controls.Add(items);
                    ribbonPanel.Controls.Add(box);
                }
            }
        }

        /// <summary>
        /// The toggle case comes before the plain button case; any kind not matched becomes a plain
        /// label with the control's text.
        /// </summary>
        private Control ShowControl(RibbonControl control)
        {
            switch (control)
            {
                case RibbonToggleButton toggle:
                    // The check box toggles itself on click, but the next redraw takes its state
                    // from toggle.Checked again.
                    CheckBox check = new CheckBox { Appearance = Appearance.Button, Text = toggle.Label, Checked = toggle.Checked, Enabled = toggle.Enabled, AutoSize = true };
                    check.Click += (sender, e) => Perform(toggle.PerformClick);
                    return check;
                case RibbonButton button:
                    Button push = new Button { Text = button.Label, Enabled = button.Enabled, AutoSize = true };
                    push.Click += (sender, e) => Perform(button.PerformClick);
                    return push;
                case RibbonDropDown dropDown:
                    ComboBox combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Enabled = dropDown.Enabled, Width = 180 };
                    combo.Items.AddRange(dropDown.Items.Select(item => (object)item.Label).ToArray());
                    // An index past the end gives -1, no selection, instead of an exception; for
                    // example an index of 3 with 2 items shows nothing selected.
                    combo.SelectedIndex = dropDown.SelectedItemIndex < combo.Items.Count ? dropDown.SelectedItemIndex : -1;
                    // Fires only on a user's choice, not on the SelectedIndex set above, so a
                    // redraw never triggers the add-in.
                    combo.SelectionChangeCommitted += (sender, e) => Perform(() => dropDown.PerformSelect(combo.SelectedIndex));
                    return combo;
                default:
                    return new Label { Text = control.Label, AutoSize = true, Margin = new Padding(3, 8, 3, 3) };
            }
        }

        /// <summary>
        /// A failure in the add-in's handler shows in a message box and does not end the event; the
        /// redraw then follows at once instead of waiting for idle.
        /// </summary>
        private void Perform(Action click)
        {
            try
            {
                click();
            }
            catch (Exception exception)
            {
                ShowFailure(exception);
            }
            ShowChanges();
        }

        private void ShowSheet()
        {
            Excel.Range used = Sheet.UsedRange;
            // Column count is one past the used range's last column plus 2, with at least 15; for
            // a used range at column 1 spanning 20 columns that is 1 + 20 + 2 = 23.
            grid.ColumnCount = Math.Max(used.Column + used.Columns.Count + 2, 15);
            grid.RowCount = Math.Max(used.Row + used.Rows.Count + 10, 40);
            for (int column = 0; column < grid.ColumnCount; column++)
            {
                // An absolute address such as $AB$1 splits on '$' into "", "AB" and "1", so
                // element 1 is the column letters.
                grid.Columns[column].HeaderText = ((Excel.Range)Sheet.Cells[1, column + 1]).Address.Split('$')[1];
                // Sorting would move grid rows away from the sheet rows they index.
                grid.Columns[column].SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            foreach (DataGridViewRow row in grid.Rows)
            {
                row.HeaderCell.Value = (row.Index + 1).ToString();
                foreach (DataGridViewCell cell in row.Cells)
                {
                    dynamic range = Sheet.Cells[row.Index + 1, cell.ColumnIndex + 1];
                    cell.Value = range.Value;
                    // Excel holds colours as OLE integers, which FromOle turns into .NET colours.
                    cell.Style.ForeColor = ColorTranslator.FromOle(Convert.ToInt32(range.Font.Color));
                    cell.Style.BackColor = ColorTranslator.FromOle(Convert.ToInt32(range.Interior.Color));
                    // A null font falls back to the grid's own font.
                    cell.Style.Font = Convert.ToBoolean(range.Font.Bold) ? new Font(grid.Font, FontStyle.Bold) : null;
                }
            }
            Excel.Range active = excel.ActiveCell;
            // The current cell follows the sheet's active cell only when that cell lies inside the
            // grid.
            if (active.Row <= grid.RowCount && active.Column <= grid.ColumnCount)
            {
                grid.CurrentCell = grid[active.Column - 1, active.Row - 1];
            }
        }

        private void ShowPanes()
        {
            // Clear removes without disposing, so the add-in's pane controls survive and are added
            // again below.
            panePanel.Controls.Clear();
            foreach (CustomTaskPane pane in Globals.ThisAddIn.CustomTaskPanes.Where(pane => pane.Visible))
            {
                panePanel.Controls.Add(new Label { Text = pane.Title, AutoSize = true });
                panePanel.Controls.Add(pane.Control);
            }
        }

        /// <summary>
        /// Selecting cells selects them on the sheet, which raises the selection events.
        /// </summary>
        private void Grid_SelectionChanged(object sender, EventArgs e)
        {
            if (showing || grid.SelectedCells.Count == 0)
            {
                return;
            }
            DataGridViewCell[] cells = grid.SelectedCells.Cast<DataGridViewCell>().ToArray();
            // The selection becomes its bounding rectangle, 1-based; grid cells (row 0, column 0)
            // and (row 2, column 1) select A1:B3.
            Sheet.Range[Sheet.Cells[cells.Min(c => c.RowIndex) + 1, cells.Min(c => c.ColumnIndex) + 1],
                Sheet.Cells[cells.Max(c => c.RowIndex) + 1, cells.Max(c => c.ColumnIndex) + 1]].Select();
        }

        private void Grid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            ((Excel.Range)Sheet.Cells[e.RowIndex + 1, e.ColumnIndex + 1]).Value = Program.ToCellValue(Convert.ToString(grid[e.ColumnIndex, e.RowIndex].Value));
            ShowChanges();
        }
    }
}

/*
 * Exercises the add-in's input task pane through the ribbon toggle and the pane's WinForms
 * controls, with each test wrapped in AddIn.Run so it runs on the shared STA thread against a
 * freshly started Excel. OpenPane seeds a list with three kinds of tolerance cells, writes the
 * instrument file, forces the toggle on and clicks it, then hosts the pane's control in a shown
 * Form. The helpers find controls by their designer names, so renaming a control in the pane
 * breaks every test that reaches it by that name. WithToleranceSetting changes a process-wide user
 * setting for the length of one action and then sets it back to false.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ExcelAddIn2.Language;
using ExcelAddIn2.Properties;
using Microsoft.Office.Tools;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace ExcelAddIn2.Tests
{
    public class InputPaneTests
    {
        /// <summary>
        /// The instrument file's contents in order; the list-box and file assertions below compare
        /// against this order.
        /// </summary>
        private static readonly string[] Instruments = { "Caliper", "Micrometer", "Height gauge" };

        /// <summary>
        /// Resolved through AddIn.Folder, which Start deletes and recreates, so this file has to be
        /// written after Start.
        /// </summary>
        private static string ToolFile => Path.Combine(AddIn.Folder, "MeasuringInstrument.txt");

        /// <summary>
        /// Starts on a list whose rows 3 to 5 hold a value with its note beside it, a value and
        /// note in one cell, and a braced tolerance; then opens the input pane from behind the
        /// licence and shows it in a window, as the host shows it.
        /// </summary>
        private static UserControl OpenPane(out Excel.Application excel)
        {
            // List(4) puts the header at index 0 and serials 1 to 4 in sheet rows 2 to 5, so
            // indices 2, 3 and 4 here are sheet rows 3, 4 and 5, replacing the serials 2, 3 and 4
            // rows whose dimensions were 20, 30 and 40.
            object[][] rows = AddIn.List(4);
            rows[2] = new object[] { 2, "12", "+0.1\n-0.2" };
            // Value and note in one cell; the pane splits "30 H7" at the space only while
            // ToleranceSetting is true.
            rows[3] = new object[] { 3, "30 H7" };
            // The pipe-separated braced form; selecting it moves the pane to tab index 1 and
            // spreads the parts over comboBox4, textBox4 and textBox5.
            rows[4] = new object[] { 4, "{h|0.1|-0.2}" };
            excel = AddIn.Start(rows);
            File.WriteAllLines(ToolFile, Instruments);
            // After Start the group is hidden and the toggle disabled, so both are forced on here
            // to reach the pane without activating a licence.
            Globals.Ribbons.Ribbon1.group2.Visible = true;
            Globals.Ribbons.Ribbon1.toggleButton2.Enabled = true;
            Globals.Ribbons.Ribbon1.toggleButton2.PerformClick();
            // Panes are stored by workbook name, so the active workbook's name picks the pane the
            // toggle just created.
            UserControl pane = Globals.ThisAddIn.inputPanes[excel.ActiveWorkbook.Name].Control;
            // AddIn.Run disposes every open form after the test, which also disposes this window
            // together with the pane inside it.
            Form window = new Form();
            window.Controls.Add(pane);
            window.Show();
            return pane;
        }

        /// <summary>
        /// Find searches all descendants and calls Single, so these helpers throw if no control, or
        /// more than one, has the name.
        /// </summary>
        private static string Text(Control pane, string box)
        {
            return AddIn.Find<Control>(pane, box).Text;
        }

        private static void Type(Control pane, string box, string text)
        {
            AddIn.Find<Control>(pane, box).Text = text;
        }

        private static void Click(Control pane, string button)
        {
            AddIn.Find<Button>(pane, button).PerformClick();
        }

        private static TabControl Tabs(Control pane)
        {
            return AddIn.Find<TabControl>(pane, "tabControl1");
        }

        private static ListBox List(Control pane)
        {
            return AddIn.Find<ListBox>(pane, "listBox1");
        }

        private static void WithToleranceSetting(bool sameCell, Action test)
        {
            // The finally block sets the setting to false even when the action throws, so a
            // failing test does not leave the same-cell mode on for the tests after it.
            Settings.Default.ToleranceSetting = sameCell;
            try
            {
                test();
            }
            finally
            {
                Settings.Default.ToleranceSetting = false;
            }
        }

        [Fact]
        public void TheToggleShowsAndHidesEachWorkbooksPane()
        {
            AddIn.Run(() =>
            {
                Excel.Application excel = AddIn.Start();
                Microsoft.Office.Tools.Ribbon.RibbonToggleButton toggle = Globals.Ribbons.Ribbon1.toggleButton2;

                // The first click creates Book1's pane and shows it at the width stored in
                // Settings.Default.inputwidth; the next two clicks hide and show that same pane.
                toggle.PerformClick();
                CustomTaskPane first = Globals.ThisAddIn.inputPanes["Book1"];
                Assert.True(first.Visible);
                Assert.Equal(strings.InputPane, first.Title);
                Assert.Equal(Settings.Default.inputwidth, first.Width);
                toggle.PerformClick();
                Assert.False(first.Visible);
                toggle.PerformClick();
                Assert.True(first.Visible);

                // A second workbook gets its own pane on the next click instead of reusing
                // Book1's, which leaves two task panes in all.
                excel.Workbooks.Add();
                toggle.PerformClick();
                Assert.NotSame(first, Globals.ThisAddIn.inputPanes["Book2"]);
                Assert.True(Globals.ThisAddIn.inputPanes["Book2"].Visible);
                Assert.Equal(2, Globals.ThisAddIn.CustomTaskPanes.Count());
            });
        }

        [Fact]
        public void SelectingACellFillsThePane()
        {
            AddIn.Run(() =>
            {
                UserControl pane = OpenPane(out Excel.Application excel);

                // B3 holds "12" with the two-line note in C3; the pane joins the note's two lines
                // with a slash.
                excel.Range["B3"].Select();
                Assert.Equal(new[] { "12", "+0.1/-0.2" }, new[] { Text(pane, "textBox1"), Text(pane, "textBox2") });

                // Only the selection runs inside the setting, since that is the moment the pane
                // reads and splits B4.
                WithToleranceSetting(true, () => excel.Range["B4"].Select());
                Assert.Equal(new[] { "30", "H7" }, new[] { Text(pane, "textBox1"), Text(pane, "textBox2") });

                // B5 has three parts, so the fourth and fifth boxes stay empty.
                excel.Range["B5"].Select();
                Assert.Equal(1, Tabs(pane).SelectedIndex);
                Assert.Equal(new[] { "h", "0.1", "-0.2", "", "" }, new[] { "comboBox4", "textBox4", "textBox5", "textBox6", "textBox7" }.Select(box => Text(pane, box)));

                // A lone marker is a tolerance without bands, so B5's bands are cleared.
                excel.Range["B2"].Value = "Æ";
                // textBox3 receives the marker itself.
                excel.Range["B2"].Select();
                Assert.Equal(new[] { "", "", "Æ" }, new[] { "textBox4", "textBox5", "textBox3" }.Select(box => Text(pane, box)));

                excel.Range["B3"].Select();
                // Selecting E3 after B3 leaves both boxes empty rather than keeping the row's
                // values.
                excel.Range["E3"].Select();
                Assert.Equal(new[] { "", "" }, new[] { Text(pane, "textBox1"), Text(pane, "textBox2") });
            });
        }

        [Fact]
        public void EnterWritesEachTabBackIntoTheSheet()
        {
            AddIn.Run(() =>
            {
                UserControl pane = OpenPane(out Excel.Application excel);

                excel.Range["B3"].Select();
                Type(pane, "textBox1", "15");
                Type(pane, "textBox2", "+0.2/-0.1");
                // Enter turns the slash back into a line break, so "+0.2/-0.1" lands in C3 as
                // "+0.2\n-0.1", with the value written to B3 as text.
                Click(pane, "EnterBut");
                Assert.Equal(new object[] { "15", "+0.2\n-0.1" }, new[] { excel.Range["B3"].Value, excel.Range["C3"].Value });

                // Selection and Enter both run in same-cell mode: only the note box changes, and
                // Enter rebuilds B4 as "30", a space, then "h7".
                WithToleranceSetting(true, () =>
                {
                    excel.Range["B4"].Select();
                    Type(pane, "textBox2", "h7");
                    Click(pane, "EnterBut");
                });
                Assert.Equal("30 h7", excel.Range["B4"].Value);

                excel.Range["B5"].Select();
                ((ComboBox)AddIn.Find<Control>(pane, "comboBox4")).SelectedItem = "g";
                Type(pane, "textBox4", "0.05");
                Type(pane, "textBox3", "Æ");
                // The combo's "g" and textBox4's "0.05" replace the first two parts, textBox5
                // keeps "-0.2" from the cell, the empty fourth and fifth boxes become empty parts,
                // and textBox3 is appended after the closing brace.
                Click(pane, "EnterBut");
                Assert.Equal("{g|0.05|-0.2||}Æ", excel.Range["B5"].Value);
                excel.Range["B4"].Select();
                // Selecting B4 and then B5 again makes the pane read back the cell it just wrote,
                // checking the round trip; textBox6 stays empty.
                excel.Range["B5"].Select();
                Assert.Equal(new[] { "g", "0.05", "-0.2", "" }, new[] { "comboBox4", "textBox4", "textBox5", "textBox6" }.Select(box => Text(pane, box)));

                Tabs(pane).SelectedIndex = 2;
                List(pane).SelectedIndex = 1;
                // On tab 2 the second instrument is written to column D of the selected row, the
                // header's Tool column.
                Click(pane, "EnterBut");
                Assert.Equal("Micrometer", excel.Range["D5"].Value);

                // Enter in the value box submits a range.
                Tabs(pane).SelectedIndex = 0;
                excel.Range["B2"].Select();
                Type(pane, "textBox1", "10～12");
                // Raise calls OnKeyDown directly, so the Return key reaches the text box's handler
                // without focus or a real keystroke.
                AddIn.Raise(AddIn.Find<Control>(pane, "textBox1"), "OnKeyDown", new KeyEventArgs(Keys.Return));
                Assert.Equal("10～12", excel.Range["B2"].Value);
            });
        }

        [Fact]
        public void TheInstrumentListLoadsFiltersRenamesAndReorders()
        {
            AddIn.Run(() =>
            {
                UserControl pane = OpenPane(out _);
                ListBox list = List(pane);

                Tabs(pane).SelectedIndex = 2;
                Assert.Equal(Instruments, list.Items.Cast<string>());
                // "ER" keeps the two entries containing "er", so the filter ignores case; clearing
                // it restores all three before the edits.
                Type(pane, "filterTextBox", "ER");
                Assert.Equal(new[] { "Caliper", "Micrometer" }, list.Items.Cast<string>());
                Type(pane, "filterTextBox", "");

                list.SelectedIndex = 0;
                // The answers are used in order across both clicks; naming an entry after an
                // existing one brings up strings.itemrepeat, which Texts[1] holds after the first
                // input box's text.
                using (Dialogs dialogs = new Dialogs("Micrometer", null, "Vernier caliper"))
                {
                    Click(pane, "buttonEdit");
                    Assert.Equal(strings.itemrepeat, dialogs.Texts[1]);
                    Click(pane, "buttonEdit");
                }
                // The rename is saved to the file at the entry's own position.
                Assert.Equal(new[] { "Vernier caliper", "Micrometer", "Height gauge" }, File.ReadAllLines(ToolFile));

                // The results fit button26 doing nothing on the top entry and button27 moving the
                // selected entry down one place: [Vernier caliper, Micrometer, Height gauge]
                // becomes Micrometer first at index 1, then Height gauge second at index 2, and
                // the last click on the bottom entry leaves index 2.
                Click(pane, "button26");
                Click(pane, "button27");
                Assert.Equal(1, list.SelectedIndex);
                Click(pane, "button27");
                Click(pane, "button27");
                Assert.Equal(2, list.SelectedIndex);
                Assert.Equal(new[] { "Micrometer", "Height gauge", "Vernier caliper" }, list.Items.Cast<string>());
                // Each move is written back to the file as well.
                Assert.Equal(list.Items.Cast<string>(), File.ReadAllLines(ToolFile));
            });
        }

        [Fact]
        public void TheEntryHelpersWork()
        {
            AddIn.Run(() =>
            {
                UserControl pane = OpenPane(out _);

                Type(pane, "textBox1", "12");
                // button29 adds a prefix character, takes it off on a second click, and puts it
                // inside an opening parenthesis when the text has one.
                Click(pane, "button29");
                Assert.Equal("Ô12", Text(pane, "textBox1"));
                Click(pane, "button29");
                Assert.Equal("12", Text(pane, "textBox1"));
                Type(pane, "textBox1", "(12)");
                Click(pane, "button29");
                Assert.Equal("(Ô12)", Text(pane, "textBox1"));

                // Setting the text alone turns "+-" into "±", so the replacement happens on text
                // change and not on a button.
                Type(pane, "textBox2", "1+-0.1");
                Assert.Equal("1±0.1", Text(pane, "textBox2"));

                KeyPressEventArgs letter = new KeyPressEventArgs('a');
                KeyPressEventArgs digit = new KeyPressEventArgs('5');
                // Raise passes these same argument objects, so Handled is read straight back: the
                // letter is refused and the digit let through.
                AddIn.Raise(AddIn.Find<Control>(pane, "QtyBox"), "OnKeyPress", letter);
                AddIn.Raise(AddIn.Find<Control>(pane, "QtyBox"), "OnKeyPress", digit);
                Assert.True(letter.Handled);
                Assert.False(digit.Handled);

                TabControl tabs = Tabs(pane);
                // Ctrl+Tab advances one tab and wraps from the last tab back to 0, while Ctrl+3
                // jumps straight to index 2, the third tab.
                AddIn.Raise(tabs, "OnPreviewKeyDown", new PreviewKeyDownEventArgs(Keys.Control | Keys.Tab));
                Assert.Equal(1, tabs.SelectedIndex);
                AddIn.Raise(tabs, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.D3));
                Assert.Equal(2, tabs.SelectedIndex);
                AddIn.Raise(tabs, "OnPreviewKeyDown", new PreviewKeyDownEventArgs(Keys.Control | Keys.Tab));
                Assert.Equal(0, tabs.SelectedIndex);

                tabs.SelectedIndex = 1;
                Type(pane, "textBox3", "⌀0.1");
                // The empty Dialogs closes whatever message the copy shows; clipboard access needs
                // the STA thread that AddIn.Run provides.
                using (new Dialogs())
                {
                    Click(pane, "notionStyleButton28");
                }
                Assert.Equal("⌀0.1", Clipboard.GetText());
            });
        }
    }
}

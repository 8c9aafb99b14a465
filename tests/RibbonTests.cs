/*
 * Checks the ribbon's state right after start and the buttons that edit a numbered list seeded by
 * AddIn.List, where column A holds serials from row 2 and column B holds serial times 10. After
 * each edit the tests read columns back with AddIn.Column and compare them with the expected
 * renumbered sequence. The ribbon is reached through Globals, so each test calls Start first to
 * get a fresh add-in state. Buttons that ask for input are answered by Dialogs, and colour checks
 * compare OLE colour values.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using ExcelAddIn2.Language;
using ExcelAddIn2.Properties;
using Microsoft.Office.Tools.Ribbon;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace ExcelAddIn2.Tests
{
    public class RibbonTests
    {
        private static Ribbon1 Ribbon => Globals.Ribbons.Ribbon1;

        [Fact]
        public void StartTurnsTheLicensedFeaturesOffAndListsTheTemplates()
        {
            AddIn.Run(() =>
            {
                // Turning this on makes the quick-add buttons visible; finally turns it off again
                // for the tests that follow.
                Settings.Default.enableQuickAdds = true;
                try
                {
                    // Two files go into the folder, but only the .xls one is listed, after a blank
                    // first entry.
                    AddIn.Start(null, "Report.xls", "notes.txt");

                    Assert.Equal("Dimen Pro", Ribbon.tab1.Label);
                    // Every licensed button is disabled and both groups hidden until a licence is
                    // active.
                    Assert.False(Ribbon.button6.Enabled || Ribbon.button8.Enabled || Ribbon.toggleButton1.Enabled || Ribbon.toggleButton2.Enabled);
                    Assert.False(Ribbon.group2.Visible || Ribbon.group3.Visible);
                    Assert.Equal(new[] { "", "Report.xls" }, Ribbon.dropDown1.Items.Select(item => item.Label));
                    Assert.True(Ribbon.button3.Visible && Ribbon.button4.Visible && Ribbon.button7.Visible);
                }
                finally
                {
                    Settings.Default.enableQuickAdds = false;
                }
            });
        }

        [Fact]
        public void ChoosingATemplateOpensAWorkbookFromIt()
        {
            AddIn.Run(() =>
            {
                Excel.Application excel = AddIn.Start(null, "Report.xls");

                // Choosing an entry opens a workbook from it, then resets the drop-down to its
                // blank entry and activates the add-ins tab.
                Ribbon.dropDown1.PerformSelect(1);

                Assert.Equal("Report2", excel.ActiveWorkbook.Name);
                Assert.Equal(0, Ribbon.dropDown1.SelectedItemIndex);
                Assert.Equal("TabAddIns", Ribbon.RibbonUI.ActiveTabMso);

                // The blank first entry opens nothing.
                Ribbon.dropDown1.PerformSelect(0);
                Assert.Equal("Report2", excel.ActiveWorkbook.Name);
            });
        }

        [Fact]
        public void InsertARowCopiesTheSelectedRowBelowAndRenumbers()
        {
            AddIn.Run(() =>
            {
                Excel.Application excel = AddIn.Start();

                excel.Range["B3"].Select();
                // B3 is serial 2; its copy goes into row 4, so column B becomes 10, 20, 20, 30, 40
                // and column A is renumbered 1 to 5.
                Ribbon.button3.PerformClick();
                Assert.Equal(new object[] { 1, 2, 3, 4, 5 }, AddIn.Column(excel, "A", 2, 6));
                Assert.Equal(new object[] { 10, 20, 20, 30, 40 }, AddIn.Column(excel, "B", 2, 6));

                // On the last row the copy goes into the row below the list.
                excel.Range["A6"].Select();
                // A6 holds the last serial, 5, so its copy becomes serial 6 in row 7 with the same
                // dimension 40.
                Ribbon.button3.PerformClick();
                Assert.Equal(new object[] { 5, 6 }, AddIn.Column(excel, "A", 6, 7));
                Assert.Equal(40, excel.Range["B7"].Value);

                // Past the end of the list nothing changes.
                excel.Range["A9"].Select();
                // A9 lies past the last filled row, 7, so nothing is written into A8.
                Ribbon.button3.PerformClick();
                Assert.Null(excel.Range["A8"].Value);
            });
        }

        [Fact]
        public void AListEndsAtTheEmptyRowAfterAHyphenatedSerial()
        {
            AddIn.Run(() =>
            {
                object[][] rows = AddIn.List(3);
                // Index 3 is sheet row 4, so column A reads 1, 2, "2-1" with dimensions 10, 20,
                // 25; inserting below row 2 shifts them down and leaves row 6 empty, with nothing
                // numbered past the hyphenated serial.
                rows[3] = new object[] { "2-1", 25 };
                Excel.Application excel = AddIn.Start(rows);

                excel.Range["B2"].Select();
                Ribbon.button3.PerformClick();

                Assert.Equal(new object[] { 10, 10, 20, 25, null }, AddIn.Column(excel, "B", 2, 6));
                Assert.Null(excel.Range["A6"].Value);
            });
        }

        [Fact]
        public void RemoveARowDeletesItAndRenumbersTheRest()
        {
            AddIn.Run(() =>
            {
                Excel.Application excel = AddIn.Start();

                excel.Range["B3"].Select();
                // Removing serial 2 moves 30 and 40 up, renumbers them 2 and 3, and empties row 5.
                Ribbon.button4.PerformClick();

                Assert.Equal(new object[] { 1, 2, 3, null }, AddIn.Column(excel, "A", 2, 5));
                Assert.Equal(new object[] { 10, 30, 40, null }, AddIn.Column(excel, "B", 2, 5));
            });
        }

        [Fact]
        public void InsertMultipleRowsAddsRowsUpToTheAnsweredSerial()
        {
            AddIn.Run(() =>
            {
                Excel.Application excel = AddIn.Start();

                using (Dialogs dialogs = new Dialogs("7"))
                {
                    Ribbon.button7.PerformClick();
                    // The prompt starts with strings.lastserialnumber followed by the current last
                    // serial, 4; answering 7 adds serials 5 to 7, and B8, serial 7's row, holds
                    // 40, the old last row's dimension.
                    Assert.StartsWith(strings.lastserialnumber + "4", dialogs.Texts.Single());
                }
                Assert.Equal(new object[] { 1, 2, 3, 4, 5, 6, 7, null }, AddIn.Column(excel, "A", 2, 9));
                Assert.Equal(40, excel.Range["B8"].Value);
            });
        }

        [Fact]
        public void InsertMultipleRowsRefusesNoneAndMoreThan200()
        {
            AddIn.Run(() =>
            {
                Excel.Application excel = AddIn.Start();

                using (Dialogs dialogs = new Dialogs("4", "205"))
                {
                    Ribbon.button7.PerformClick();
                    Ribbon.button7.PerformClick();
                    // "4" equals the last serial, so nothing is added and strings.enternumbertip
                    // follows the prompt; "205" would take 205 - 4 = 201 rows, over the 200 limit,
                    // so Texts[3] holds that refusal, and A6 stays empty.
                    Assert.Equal(strings.enternumbertip, dialogs.Texts[1]);
                    Assert.Equal(strings.TheOperationWillAddMoreThan200RowsAtOncePleaseReduceTheNumber, dialogs.Texts[3]);
                }
                Assert.Null(excel.Range["A6"].Value);
            });
        }

        [Fact]
        public void MarkingColoursTheSelectedCells()
        {
            AddIn.Run(() =>
            {
                Excel.Application excel = AddIn.Start();
                excel.Range["E2:F3"].Select();

                // Each button sets font and fill on all four selected cells: bold green text with
                // no fill, then pink fill with plain black text, then plain black text with no
                // fill.
                Ribbon.button11.PerformClick();
                AssertMarked(excel, true, Color.Green, Color.Transparent);
                Ribbon.button12.PerformClick();
                AssertMarked(excel, false, Color.Black, Color.LightPink);
                Ribbon.button13.PerformClick();
                AssertMarked(excel, false, Color.Black, Color.Transparent);
            });
        }

        private static void AssertMarked(Excel.Application excel, bool bold, Color font, Color fill)
        {
            // Iterating a Range yields untyped cells, hence dynamic; colours are compared in the
            // OLE form that ColorTranslator.ToOle produces.
            foreach (dynamic cell in excel.Range["E2:F3"])
            {
                Assert.Equal(bold, (bool)cell.Font.Bold);
                Assert.Equal(ColorTranslator.ToOle(font), (int)cell.Font.Color);
                Assert.Equal(ColorTranslator.ToOle(fill), (int)cell.Interior.Color);
            }
        }
    }
}

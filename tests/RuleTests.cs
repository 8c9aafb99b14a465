/*
 * Checks two rules behind the ribbon's calculation: ParseTolerance turning dimension text into
 * optional upper and lower limits, and the private HighlightOutOfRangeCells marking a cell against
 * them. The second theory prepares cell E2, invokes the marker through reflection on the Globals
 * ribbon instance, then reads back bold, font colour and fill.
 */
using System.Drawing;
using System.Reflection;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace ExcelAddIn2.Tests
{
    /// <summary>
    /// The rules that Calculate (button8) rests on. Calculate itself goes through SettingWPF, a
    /// WPF window, and does not run here.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Null expects that limit absent, e.g. "10 +0.1 -0.2" gives 10.1 and 9.8, while "100 +5%"
        /// gives neither.
        /// </summary>
        [Theory]
        [InlineData("10～12.5", 12.5, 10.0)]
        [InlineData("{-7ä~│23.698*Ý}", 0.0, 23.698)]
        [InlineData("10 +0.1 -0.2", 10.1, 9.8)]
        [InlineData("100 +5% -3%", 105.0, 97.0)]
        [InlineData("10 ±0.1", 10.1, 9.9)]
        [InlineData("10 Max", 10.0, 0.0)]
        [InlineData("10 Min", null, 10.0)]
        [InlineData("100 ±5%", 105.0, 95.0)]
        [InlineData("100 +5%", null, null)]
        [InlineData("abc", null, null)]
        [InlineData("-1 +0.1 -0.2", null, null)]
        public void ParseToleranceGivesTheLimits(string dimension, double? upper, double? lower)
        {
            (double? U, double? L) = Ribbon1.ParseTolerance(dimension);

            // Presence is checked first, so a present zero such as the lower limit of "10 Max" is
            // not confused with a missing one.
            Assert.Equal(upper.HasValue, U.HasValue);
            Assert.Equal(lower.HasValue, L.HasValue);
            // Null becomes 0 only after presence has matched; comparison uses 9 decimal places.
            Assert.Equal(upper ?? 0, U ?? 0, 9);
            Assert.Equal(lower ?? 0, L ?? 0, 9);
        }

        /// <summary>
        /// The measured cell starts bold on yellow, so that a reset shows.
        /// </summary>
        [Theory]
        [InlineData("ng", null, null, "NG")]
        [InlineData(7.0, 10.0, 5.0, "OK")]
        [InlineData(11.0, 10.0, 5.0, "NG")]
        [InlineData(5.0, null, 5.0, "OK")]
        [InlineData(4.0, null, 5.0, "NG")]
        [InlineData(11.0, 10.0, null, "NG")]
        [InlineData(9.0, 10.0, null, "plain")]
        [InlineData(9.0, null, null, "plain")]
        [InlineData("x", 10.0, 5.0, "plain")]
        [InlineData(null, 10.0, 5.0, "unchanged")]
        public void AMeasuredCellIsMarkedAgainstTheLimits(object measured, double? upper, double? lower, string mark)
        {
            AddIn.Run(() =>
            {
                Excel.Application excel = AddIn.Start();
                dynamic cell = excel.Range["E2"];
                cell.Value = measured;
                cell.Font.Bold = true;
                cell.Interior.Color = ColorTranslator.ToOle(Color.Yellow);

                // The method is private, so a rename makes GetMethod return null and Invoke throw;
                // arguments go as upper, lower, range.
                typeof(Ribbon1).GetMethod("HighlightOutOfRangeCells", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(Globals.Ribbons.Ribbon1, new object[] { upper, lower, excel.Range["E2"] });

                // OK keeps bold with green font and clear fill, NG gives pink fill, plain clears
                // both, unchanged keeps yellow; e.g. 11 above upper 10 is NG.
                bool ok = mark == "OK";
                Assert.Equal(ok || mark == "unchanged", (bool)cell.Font.Bold);
                Assert.Equal(ColorTranslator.ToOle(ok ? Color.Green : Color.Black), (int)cell.Font.Color);
                Assert.Equal(ColorTranslator.ToOle(mark == "NG" ? Color.LightPink : mark == "unchanged" ? Color.Yellow : Color.Transparent), (int)cell.Interior.Color);
            });
        }
    }
}

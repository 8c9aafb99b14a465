namespace ExcelAddIn2
{
    public sealed partial class ThisAddIn : Microsoft.Office.Tools.AddInBase
    {
        internal Microsoft.Office.Interop.Excel.Application Application;

        public ThisAddIn(Microsoft.Office.Interop.Excel.Application application)
        {
            this.Application = application;
            Globals.ThisAddIn = this;
            this.InternalStartup();
        }
    }

    internal sealed partial class Globals
    {
        private Globals()
        {
        }

        internal static ThisAddIn ThisAddIn { get; set; }

        internal static ThisRibbonCollection Ribbons { get; } = new ThisRibbonCollection();

        internal static Microsoft.Office.Tools.Excel.ApplicationFactory Factory { get; } = new Microsoft.Office.Tools.Excel.ApplicationFactory();
    }

    internal sealed partial class ThisRibbonCollection
    {
    }
}

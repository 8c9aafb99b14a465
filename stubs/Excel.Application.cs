// Stand-in for Excel (Microsoft.Office.Interop.Excel), which is not to be had here: a plain
// in-memory model of the application, its workbooks and their sheets, with the members the
// add-in calls. No formulas, no file formats, no merged cells.
namespace Microsoft.Office.Interop.Excel
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using Microsoft.VisualBasic;

    public delegate void AppEvents_SheetSelectionChangeEventHandler(object Sh, Range Target);

    public class Application
    {
        /// <summary>
        /// The range that Range.Copy() marked; while it is set, Range.Insert inserts its cells.
        /// </summary>
        internal Range copied;

        public Application()
        {
            Workbooks = new Workbooks(this);
        }

        public event AppEvents_SheetSelectionChangeEventHandler SheetSelectionChange;

        public Workbooks Workbooks { get; }
        public Workbook ActiveWorkbook { get; internal set; }
        public object ActiveSheet => ActiveWorkbook.ActiveSheet;
        public dynamic Selection => ActiveWorkbook.activeSheet.selection;
        public Range ActiveCell => ActiveWorkbook.activeSheet.selection.Cell(1, 1);
        public RangeIndexer Range => ActiveWorkbook.activeSheet.Range;
        public Range Cells => ActiveWorkbook.activeSheet.Cells;

        public bool Interactive { get; set; } = true;
        public bool DisplayAlerts { get; set; } = true;
        public bool EnableEvents { get; set; } = true;
        public bool ScreenUpdating { get; set; } = true;
        public bool Visible { get; set; } = true;
        public XlCalculation Calculation { get; set; } = XlCalculation.xlCalculationAutomatic;

        public XlCutCopyMode CutCopyMode
        {
            get { return copied == null ? 0 : XlCutCopyMode.xlCopy; }
            set { if (value == 0) copied = null; }
        }

        /// <summary>
        /// Type 8 asks for a cell address and answers with that range of the active sheet, or
        /// false when the prompt is cancelled.
        /// </summary>
        public object InputBox(string Prompt, object Title = null, object Default = null, object Left = null, object Top = null, object HelpFile = null, object HelpContextID = null, object Type = null)
        {
            string answer = Interaction.InputBox(Prompt, Convert.ToString(Title), Convert.ToString(Default));
            if (answer.Length == 0)
            {
                return false;
            }
            return Range[answer];
        }

        internal void OnSheetSelectionChange(Worksheet sheet, Range target)
        {
            SheetSelectionChange?.Invoke(sheet, target);
            sheet.Parent.OnSheetSelectionChange(sheet, target);
        }
    }

    public class Workbooks
    {
        private readonly Application application;
        private readonly List<Workbook> list = new List<Workbook>();

        internal Workbooks(Application application)
        {
            this.application = application;
        }

        /// <summary>
        /// A new workbook takes its name from the template's file, or "Book" without one, plus a
        /// number, and becomes the active workbook. The template's content is not read.
        /// </summary>
        public Workbook Add(object Template = null)
        {
            string name = Template is string path ? Path.GetFileNameWithoutExtension(path) : "Book";
            Workbook workbook = new Workbook(application, name + (list.Count + 1));
            list.Add(workbook);
            application.ActiveWorkbook = workbook;
            return workbook;
        }

        public Workbook this[object Index]
        {
            get
            {
                return Index is string name ? list.FirstOrDefault(w => w.Name == name) ?? throw new COMException("No workbook named " + name)
                    : list[Convert.ToInt32(Index) - 1];
            }
        }
    }

    public class Workbook
    {
        internal readonly List<Worksheet> sheetList = new List<Worksheet>();
        internal Worksheet activeSheet;
        internal int sheetCounter;

        internal Workbook(Application application, string name)
        {
            Application = application;
            Name = name;
            Sheets = new Sheets(this);
            Sheets.Add();
        }

        public event AppEvents_SheetSelectionChangeEventHandler SheetSelectionChange;

        public Application Application { get; }
        public string Name { get; }
        public Sheets Sheets { get; }
        public Sheets Worksheets => Sheets;
        public dynamic ActiveSheet => activeSheet;
        public Windows Windows => new Windows(this);

        public void Activate()
        {
            Application.ActiveWorkbook = this;
        }

        internal void OnSheetSelectionChange(Worksheet sheet, Range target)
        {
            SheetSelectionChange?.Invoke(sheet, target);
        }
    }

    public class Sheets : IEnumerable
    {
        private readonly Workbook workbook;

        internal Sheets(Workbook workbook)
        {
            this.workbook = workbook;
        }

        public int Count => workbook.sheetList.Count;

        /// <summary>
        /// By name (as Excel, ignoring case) or by 1-based position; a sheet that is not there
        /// throws COMException.
        /// </summary>
        public dynamic this[object Index]
        {
            get
            {
                Worksheet sheet = Index is string name
                    ? workbook.sheetList.FirstOrDefault(w => string.Equals(w.Name, name, StringComparison.OrdinalIgnoreCase))
                    : workbook.sheetList.ElementAtOrDefault(Convert.ToInt32(Index) - 1);
                return sheet ?? throw new COMException("No sheet " + Index);
            }
        }

        /// <summary>
        /// The new sheet goes after After, before Before, or else before the active sheet, and
        /// becomes the active sheet.
        /// </summary>
        public object Add(object Before = null, object After = null, object Count = null, object Type = null)
        {
            Worksheet sheet = new Worksheet(workbook, "Sheet" + ++workbook.sheetCounter);
            List<Worksheet> list = workbook.sheetList;
            int index = After is Worksheet after ? list.IndexOf(after) + 1
                : Before is Worksheet before ? list.IndexOf(before)
                : workbook.activeSheet == null ? 0 : list.IndexOf(workbook.activeSheet);
            list.Insert(index, sheet);
            workbook.activeSheet = sheet;
            return sheet;
        }

        /// <summary>
        /// Walks a copy, so that a sheet can be deleted inside the loop.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return workbook.sheetList.ToList().GetEnumerator();
        }
    }

    public class Windows
    {
        private readonly Workbook workbook;

        internal Windows(Workbook workbook)
        {
            this.workbook = workbook;
        }

        public Window this[object Index] => new Window(workbook);
    }

    public class Window
    {
        private readonly Workbook workbook;

        internal Window(Workbook workbook)
        {
            this.workbook = workbook;
        }

        public object Activate()
        {
            workbook.Activate();
            return true;
        }
    }
}

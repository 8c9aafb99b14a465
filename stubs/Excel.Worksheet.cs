// Stand-in for Excel (Microsoft.Office.Interop.Excel): a worksheet holds its cells in memory,
// and its pictures as shapes anchored at a cell. See Excel.Application.cs.
namespace Microsoft.Office.Interop.Excel
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using Microsoft.Office.Core;

    public class Worksheet
    {
        internal const int MaxRows = 1048576;
        internal const int MaxColumns = 16384;

        /// <summary>
        /// One entry per cell that holds a value or a format.
        /// </summary>
        internal readonly Dictionary<(int Row, int Column), Cell> cells = new Dictionary<(int Row, int Column), Cell>();
        internal readonly List<Shape> shapes = new List<Shape>();
        internal Range selection;

        internal Worksheet(Workbook parent, string name)
        {
            Parent = parent;
            Name = name;
            selection = new Range(this, 1, 1, 1, 1);
        }

        internal Workbook Parent { get; }
        public Application Application => Parent.Application;
        public string Name { get; set; }
        public XlSheetVisibility Visible { get; set; } = XlSheetVisibility.xlSheetVisible;
        public RangeIndexer Range => new RangeIndexer(Resolve);
        public Range Cells => new Range(this, 1, 1, MaxRows, MaxColumns);
        public Range Rows => new Range(this, 1, 1, MaxRows, MaxColumns, RangeKind.Rows);
        public Shapes Shapes => new Shapes(shapes);

        /// <summary>
        /// From the first to the last row and column that hold anything; A1 on an empty sheet.
        /// </summary>
        public Range UsedRange
        {
            get
            {
                if (cells.Count == 0)
                {
                    return new Range(this, 1, 1, 1, 1);
                }
                return new Range(this, cells.Keys.Min(k => k.Row), cells.Keys.Min(k => k.Column), cells.Keys.Max(k => k.Row), cells.Keys.Max(k => k.Column));
            }
        }

        /// <summary>
        /// Index is ignored: this stub always returns the whole list of pictures, whereas Excel
        /// returns the single picture that Index names when one is given.
        /// </summary>
        public object Pictures(object Index = null)
        {
            return new PictureList(shapes);
        }

        public void Activate()
        {
            Parent.activeSheet = this;
        }

        /// <summary>
        /// The sheet is removed with no prompt, even when it is the workbook's last sheet; Excel
        /// asks for confirmation while alerts are on and refuses to delete the only visible sheet.
        /// </summary>
        public void Delete()
        {
            Parent.sheetList.Remove(this);
            if (Parent.activeSheet == this)
            {
                Parent.activeSheet = Parent.sheetList.FirstOrDefault();
            }
        }

        public bool ProtectContents { get; private set; }

        /// <summary>
        /// The password is ignored here, and Unprotect below clears protection whatever password it
        /// gets; in Excel, unprotecting a sheet that was protected with a password fails unless the
        /// same password is given.
        /// </summary>
        public void Protect(object Password = null)
        {
            ProtectContents = true;
        }

        public void Unprotect(object Password = null)
        {
            ProtectContents = false;
        }

        /// <summary>
        /// Places the clipboard's picture at the cell given first (the add-in passes the
        /// destination there), or else at the selection.
        /// </summary>
        public void PasteSpecial(object Format = null, object Link = null, object DisplayAsIcon = null, object IconFileName = null, object IconIndex = null, object IconLabel = null, object NoHTMLFormatting = null)
        {
            System.Drawing.Image image = System.Windows.Forms.Clipboard.GetImage();
            if (image != null)
            {
                shapes.Add(new Shape(this, image, (Format as Range ?? selection).Cell(1, 1)));
            }
        }

        /// <summary>
        /// Reads "B3", "$B$3" or "A5:AB5", or spans two corners (addresses or ranges).
        /// </summary>
        internal Range Resolve(object Cell1, object Cell2)
        {
            Range first = Cell1 as Range ?? Parse(Convert.ToString(Cell1));
            if (Cell2 == null || Cell2 is System.Reflection.Missing)
            {
                return first;
            }
            Range second = Cell2 as Range ?? Parse(Convert.ToString(Cell2));
            return new Range(this, Math.Min(first.Row, second.Row), Math.Min(first.Column, second.Column),
                Math.Max(first.LastRow, second.LastRow), Math.Max(first.LastColumn, second.LastColumn));
        }

        private Range Parse(string address)
        {
            string[] corners = address.Split(':');
            Match a = Regex.Match(corners[0], @"^\$?([A-Za-z]+)\$?(\d+)$");
            Match b = Regex.Match(corners[corners.Length - 1], @"^\$?([A-Za-z]+)\$?(\d+)$");
            if (!a.Success || !b.Success)
            {
                throw new System.Runtime.InteropServices.COMException("Not a cell address: " + address);
            }
            // Rows and columns are not checked against MaxRows and MaxColumns, so an address past
            // the sheet's last row or column still gives a range here, whereas Excel rejects it.
            return new Range(this, int.Parse(a.Groups[2].Value), ColumnNumber(a.Groups[1].Value), int.Parse(b.Groups[2].Value), ColumnNumber(b.Groups[1].Value));
        }

        private static int ColumnNumber(string letters)
        {
            return letters.ToUpperInvariant().Aggregate(0, (n, c) => n * 26 + c - 'A' + 1);
        }

        internal static string ColumnName(int column)
        {
            string name = "";
            for (; column > 0; column = (column - 1) / 26)
            {
                name = (char)('A' + (column - 1) % 26) + name;
            }
            return name;
        }

        internal sealed class Cell
        {
            public object Value;
            public object Bold;
            public object FontColor;
            public object InteriorColor;

            public Cell Clone()
            {
                return (Cell)MemberwiseClone();
            }
        }

        private sealed class PictureList : Pictures
        {
            private readonly List<Shape> shapes;

            public PictureList(List<Shape> shapes)
            {
                this.shapes = shapes;
            }

            public IEnumerator GetEnumerator()
            {
                return shapes.ToList().GetEnumerator();
            }
        }
    }

    public class Shapes
    {
        private readonly List<Shape> list;

        internal Shapes(List<Shape> list)
        {
            this.list = list;
        }

        public int Count => list.Count;

        /// <summary>
        /// Only a 1-based number is accepted here; Excel's Shapes.Item also takes a shape's name,
        /// which this stub turns away because Convert.ToInt32 cannot read it.
        /// </summary>
        public Shape Item(object Index)
        {
            return list[Convert.ToInt32(Index) - 1];
        }
    }

    public class ShapeRange : Shapes
    {
        internal ShapeRange(Shape shape) : base(new List<Shape> { shape })
        {
        }
    }

    /// <summary>
    /// A picture on a sheet. The stand-in keeps each picture at its own size, so selecting and
    /// scaling change nothing.
    /// </summary>
    public class Shape : Picture
    {
        private readonly Worksheet sheet;
        internal readonly System.Drawing.Image image;

        internal Shape(Worksheet sheet, System.Drawing.Image image, Range anchor)
        {
            this.sheet = sheet;
            this.image = image;
            TopLeftCell = anchor;
        }

        public Range TopLeftCell { get; }
        public ShapeRange ShapeRange => new ShapeRange(this);
        public MsoTriState LockAspectRatio { get; set; }
        public bool Locked { get; set; } = true;
        public float Left { get; set; }
        public float Top { get; set; }

        public object Copy()
        {
            System.Windows.Forms.Clipboard.SetImage(image);
            return true;
        }

        public object Delete()
        {
            sheet.shapes.Remove(this);
            return true;
        }

        public void Select(object Replace = null)
        {
        }

        object Picture.Select(object Replace)
        {
            return true;
        }

        public void ScaleHeight(float Factor, MsoTriState RelativeToOriginalSize, object Scale = null)
        {
        }

        public void ScaleWidth(float Factor, MsoTriState RelativeToOriginalSize, object Scale = null)
        {
        }
    }
}

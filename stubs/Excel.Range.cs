// Stand-in for Excel (Microsoft.Office.Interop.Excel): a range is a rectangle of cells on a
// worksheet. See Excel.Application.cs.
namespace Microsoft.Office.Interop.Excel
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;

    internal enum RangeKind
    {
        Cells,
        Rows,
        Columns
    }

    /// <summary>
    /// Gives C# the indexed-property syntax of COM: Range[...] and Offset[...].
    /// </summary>
    public sealed class RangeIndexer
    {
        private readonly Func<object, object, Range> get;

        internal RangeIndexer(Func<object, object, Range> get)
        {
            this.get = get;
        }

        public Range this[object Cell1, object Cell2 = null] => get(Cell1, Cell2);
    }

    public class Range : IEnumerable
    {
        private readonly RangeKind kind;

        internal Range(Worksheet sheet, int row, int column, int lastRow, int lastColumn, RangeKind kind = RangeKind.Cells)
        {
            if (row < 1 || column < 1 || lastRow > Worksheet.MaxRows || lastColumn > Worksheet.MaxColumns)
            {
                throw new COMException("The range lies outside the sheet.");
            }
            Worksheet = sheet;
            Row = row;
            Column = column;
            LastRow = lastRow;
            LastColumn = lastColumn;
            this.kind = kind;
        }

        public Worksheet Worksheet { get; }
        public int Row { get; }
        public int Column { get; }
        internal int LastRow { get; }
        internal int LastColumn { get; }
        private int Height => LastRow - Row + 1;
        private int Width => LastColumn - Column + 1;

        public int Count => kind == RangeKind.Rows ? Height : kind == RangeKind.Columns ? Width : Height * Width;
        public Range Cells => new Range(Worksheet, Row, Column, LastRow, LastColumn);
        public Range Rows => new Range(Worksheet, Row, Column, LastRow, LastColumn, RangeKind.Rows);
        public Range Columns => new Range(Worksheet, Row, Column, LastRow, LastColumn, RangeKind.Columns);
        public Range EntireRow => new Range(Worksheet, Row, 1, LastRow, Worksheet.MaxColumns);
        public RangeIndexer Offset => new RangeIndexer((r, c) => new Range(Worksheet, Row + Convert.ToInt32(r), Column + Convert.ToInt32(c), LastRow + Convert.ToInt32(r), LastColumn + Convert.ToInt32(c)));
        public object MergeCells => false;
        public Range MergeArea => this;
        /// <summary>
        /// Stored on this Range object only. Every property here builds a new Range, so a height
        /// set here reaches neither the sheet nor any other range, unlike Excel, which resizes the
        /// rows.
        /// </summary>
        public object RowHeight { get; set; }
        public Font Font => new CellFont(this);
        public Interior Interior => new CellInterior(this);
        public string Address => get_Address();

        /// <summary>
        /// 1-based and relative to the range. With one index, Rows and Columns give a whole row
        /// or column and Cells counts cell by cell along the rows.
        /// </summary>
        public dynamic this[object RowIndex, object ColumnIndex = null]
        {
            get
            {
                int i = Convert.ToInt32(RowIndex) - 1;
                if (ColumnIndex != null && !(ColumnIndex is System.Reflection.Missing))
                {
                    return Cell(i + 1, Convert.ToInt32(ColumnIndex));
                }
                if (kind == RangeKind.Rows)
                {
                    return new Range(Worksheet, Row + i, Column, Row + i, LastColumn);
                }
                if (kind == RangeKind.Columns)
                {
                    return new Range(Worksheet, Row, Column + i, LastRow, Column + i);
                }
                return Cell(i / Width + 1, i % Width + 1);
            }
        }

        /// <summary>
        /// One cell's value, or a 1-based object[,] for several cells.
        /// </summary>
        public object Value
        {
            get
            {
                if (Height == 1 && Width == 1)
                {
                    return First().Value;
                }
                object[,] values = (object[,])Array.CreateInstance(typeof(object), new[] { Height, Width }, new[] { 1, 1 });
                foreach (KeyValuePair<(int Row, int Column), Worksheet.Cell> entry in Entries())
                {
                    values[entry.Key.Row - Row + 1, entry.Key.Column - Column + 1] = entry.Value.Value;
                }
                return values;
            }
            set
            {
                if (value is object[,] values)
                {
                    for (int r = values.GetLowerBound(0); r <= values.GetUpperBound(0); r++)
                    {
                        for (int c = values.GetLowerBound(1); c <= values.GetUpperBound(1); c++)
                        {
                            Edit(Row + r - values.GetLowerBound(0), Column + c - values.GetLowerBound(1), cell => cell.Value = values[r, c]);
                        }
                    }
                    return;
                }
                // As in Excel, an empty text empties the cell.
                ForEachCell(cell => cell.Value = value is string text && text.Length == 0 ? null : value);
            }
        }

        /// <summary>
        /// Same as Value in this stub, unlike Excel, where Value2 gives dates and currency as plain
        /// numbers.
        /// </summary>
        public dynamic Value2
        {
            get { return Value; }
            set { Value = value; }
        }

        public object get_Value(object RangeValueDataType = null)
        {
            return Value;
        }

        public string get_Address(object RowAbsolute = null, object ColumnAbsolute = null, XlReferenceStyle ReferenceStyle = XlReferenceStyle.xlA1, object External = null, object RelativeTo = null)
        {
            // All arguments are ignored and the address is always absolute A1 style, unlike Excel,
            // which leaves a part relative when RowAbsolute or ColumnAbsolute is false.
            string first = "$" + Worksheet.ColumnName(Column) + "$" + Row;
            return Height == 1 && Width == 1 ? first : first + ":$" + Worksheet.ColumnName(LastColumn) + "$" + LastRow;
        }

        /// <summary>
        /// Only xlUp is needed: the nearest cell above that holds a value, or row 1.
        /// </summary>
        public Range get_End(XlDirection Direction)
        {
            // Direction is ignored. Excel's xlUp from inside a filled block stops at the block's
            // top cell, while this stub stops at the nearest filled cell above: with A1:A5 filled,
            // A5 gives A4 here and A1 in Excel.
            int row = Row - 1;
            while (row > 1 && !(Worksheet.cells.TryGetValue((row, Column), out Worksheet.Cell cell) && cell.Value != null))
            {
                row--;
            }
            return new Range(Worksheet, Math.Max(row, 1), Column, Math.Max(row, 1), Column);
        }

        /// <summary>
        /// Only xlCellTypeLastCell is needed: the last cell of the used range.
        /// </summary>
        public Range SpecialCells(XlCellType Type, object Value = null)
        {
            // Type and Value are ignored, so any cell type gives the last cell of the used range.
            Range used = Worksheet.UsedRange;
            return new Range(Worksheet, used.LastRow, used.LastColumn, used.LastRow, used.LastColumn);
        }

        /// <summary>
        /// Without a destination the range is marked as copied; with one, its values and formats
        /// are copied there.
        /// </summary>
        public object Copy(object Destination = null)
        {
            if (Destination is Range destination)
            {
                List<KeyValuePair<(int Row, int Column), Worksheet.Cell>> source = Entries().ToList();
                destination.Resize(Height, Width).Clear();
                foreach (KeyValuePair<(int Row, int Column), Worksheet.Cell> entry in source)
                {
                    destination.Worksheet.cells[(entry.Key.Row - Row + destination.Row, entry.Key.Column - Column + destination.Column)] = entry.Value.Clone();
                }
            }
            else
            {
                Worksheet.Application.copied = this;
            }
            return true;
        }

        /// <summary>
        /// Shifts the cells from this range down, within its columns. While a copy is pending, the
        /// copied cells fill the new room instead of blank ones, and the copy ends.
        /// </summary>
        public object Insert(object Shift = null, object CopyOrigin = null)
        {
            // Shift and CopyOrigin are ignored: cells always move down, where Excel shifts them
            // right for xlShiftToRight.
            Move(Row, Height);
            Range copied = Worksheet.Application.copied;
            if (copied != null)
            {
                Worksheet.Application.copied = null;
                copied.Copy(this);
            }
            return true;
        }

        /// <summary>
        /// Empties the range and shifts the cells below it up, within its columns.
        /// </summary>
        public object Delete(object Shift = null)
        {
            // Shift is ignored: cells always move up, where Excel shifts them left for
            // xlShiftToLeft.
            Clear();
            Move(LastRow + 1, -Height);
            return true;
        }

        public object Clear()
        {
            foreach ((int Row, int Column) key in Entries().Select(e => e.Key).ToList())
            {
                Worksheet.cells.Remove(key);
            }
            return true;
        }

        /// <summary>
        /// Makes this range the sheet's selection and raises the selection events.
        /// </summary>
        public object Select()
        {
            Worksheet.selection = this;
            Worksheet.Application.OnSheetSelectionChange(Worksheet, this);
            return true;
        }

        public IEnumerator GetEnumerator()
        {
            for (int r = Row; r <= LastRow; r++)
            {
                for (int c = Column; c <= LastColumn; c++)
                {
                    yield return new Range(Worksheet, r, c, r, c);
                }
            }
        }

        internal Range Cell(int row, int column)
        {
            return new Range(Worksheet, Row + row - 1, Column + column - 1, Row + row - 1, Column + column - 1);
        }

        private Range Resize(int height, int width)
        {
            return new Range(Worksheet, Row, Column, Row + height - 1, Column + width - 1);
        }

        private IEnumerable<KeyValuePair<(int Row, int Column), Worksheet.Cell>> Entries()
        {
            return Worksheet.cells.Where(e => e.Key.Row >= Row && e.Key.Row <= LastRow && e.Key.Column >= Column && e.Key.Column <= LastColumn);
        }

        /// <summary>
        /// Moves every cell of this range's columns from the given row on by the given number of
        /// rows.
        /// </summary>
        private void Move(int fromRow, int rows)
        {
            List<KeyValuePair<(int Row, int Column), Worksheet.Cell>> moving = Worksheet.cells
                .Where(e => e.Key.Row >= fromRow && e.Key.Column >= Column && e.Key.Column <= LastColumn).ToList();
            foreach (KeyValuePair<(int Row, int Column), Worksheet.Cell> entry in moving)
            {
                Worksheet.cells.Remove(entry.Key);
            }
            foreach (KeyValuePair<(int Row, int Column), Worksheet.Cell> entry in moving)
            {
                Worksheet.cells[(entry.Key.Row + rows, entry.Key.Column)] = entry.Value;
            }
        }

        private void Edit(int row, int column, Action<Worksheet.Cell> change)
        {
            if (!Worksheet.cells.TryGetValue((row, column), out Worksheet.Cell cell))
            {
                cell = Worksheet.cells[(row, column)] = new Worksheet.Cell();
            }
            change(cell);
            if (cell.Value == null && cell.Bold == null && cell.FontColor == null && cell.InteriorColor == null)
            {
                Worksheet.cells.Remove((row, column));
            }
        }

        private void ForEachCell(Action<Worksheet.Cell> change)
        {
            for (int r = Row; r <= LastRow; r++)
            {
                for (int c = Column; c <= LastColumn; c++)
                {
                    Edit(r, c, change);
                }
            }
        }

        private Worksheet.Cell First()
        {
            return Worksheet.cells.TryGetValue((Row, Column), out Worksheet.Cell cell) ? cell : new Worksheet.Cell();
        }

        /// <summary>
        /// Font and fill are kept per cell; reading gives the first cell's.
        /// </summary>
        internal sealed class CellFont : Font
        {
            private readonly Range range;

            public CellFont(Range range)
            {
                this.range = range;
            }

            public object Bold
            {
                get { return range.First().Bold ?? false; }
                set { range.ForEachCell(cell => cell.Bold = value); }
            }

            public object Color
            {
                get { return range.First().FontColor ?? 0; }
                set { range.ForEachCell(cell => cell.FontColor = value); }
            }

            /// <summary>
            /// Kept on this object only. Range.Font builds a new CellFont on each read, so a name
            /// set here is lost, unlike Excel, which applies it to the cells.
            /// </summary>
            public object Name { get; set; }
        }

        internal sealed class CellInterior : Interior
        {
            private readonly Range range;

            public CellInterior(Range range)
            {
                this.range = range;
            }

            public object Color
            {
                get { return range.First().InteriorColor ?? 16777215; }
                set { range.ForEachCell(cell => cell.InteriorColor = value); }
            }
        }
    }
}

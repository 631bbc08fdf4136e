// Stand-in for the Excel automation host (Microsoft.Office.Interop.Excel; a host program this project does not rebuild): only the members this program calls, written from its callers. Cells live in memory; files are plain tab-separated text, not real XLS or PDF.

using System;
using System.Collections.Generic;
using System.Reflection;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Either the whole sheet (Worksheet.Cells) or one cell of it.
    /// </summary>
    public class Range
    {
        private readonly Worksheet sheet;
        private readonly bool wholeSheet;

        internal Range(Worksheet sheet, int row, int column, bool wholeSheet)
        {
            this.sheet = sheet;
            Row = row;
            Column = column;
            this.wholeSheet = wholeSheet;
        }

        /// <summary>
        /// Row of the first cell, counted from 1.
        /// </summary>
        public int Row { get; private set; }

        /// <summary>
        /// Column of the first cell, counted from 1.
        /// </summary>
        public int Column { get; private set; }

        /// <summary>
        /// Get: a Range for the cell at (row, column), counted from 1 relative to this range's first
        /// cell. Set: stores the value in that cell.
        /// </summary>
        public object this[object row, object column]
        {
            get
            {
                return new Range(sheet, Row + Index(row) - 1, Column + Index(column) - 1, false);
            }
            set
            {
                sheet.SetValue(Row + Index(row) - 1, Column + Index(column) - 1, value);
            }
        }

        /// <summary>
        /// The value of the first cell; null when it is empty.
        /// </summary>
        public object Value2
        {
            get { return sheet.GetValue(Row, Column); }
            set { sheet.SetValue(Row, Column, value); }
        }

        /// <summary>
        /// Stored only. A cell without its own format reports the whole sheet's, else "General".
        /// </summary>
        public object NumberFormat
        {
            get
            {
                CellStyle style = sheet.Style(Key, false);
                if ((style == null || style.NumberFormat == null) && !wholeSheet)
                {
                    style = sheet.Style(Worksheet.WholeSheet, false);
                }
                return style != null && style.NumberFormat != null ? style.NumberFormat : "General";
            }
            set
            {
                sheet.Style(Key, true).NumberFormat = value;
            }
        }

        public Interior Interior
        {
            get { return sheet.Style(Key, true).Interior; }
        }

        public Font Font
        {
            get { return sheet.Style(Key, true).Font; }
        }

        /// <summary>
        /// Does nothing: there are no column widths.
        /// </summary>
        public object AutoFit()
        {
            return null;
        }

        /// <summary>
        /// Returns the first cell of this range whose text contains what, going row by row from
        /// the cell after "after" (from the start when after is not a Range) and wrapping round;
        /// null when none. Case is ignored unless matchCase is true. Only searchDirection is
        /// honoured among the other options.
        /// </summary>
        public Range Find(object what, object after, object lookIn, object lookAt, object searchOrder, XlSearchDirection searchDirection, object matchCase, object matchByte, object searchFormat)
        {
            if (what == null || what is Missing)
            {
                return null;
            }
            string term = what.ToString();
            StringComparison comparison = matchCase is bool && (bool)matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;

            List<(int, int)> hits = new List<(int, int)>();
            foreach ((int, int) key in sheet.FilledCells())
            {
                if ((wholeSheet || key == Key) && sheet.GetValue(key.Item1, key.Item2).ToString().IndexOf(term, comparison) >= 0)
                {
                    hits.Add(key);
                }
            }
            if (hits.Count == 0)
            {
                return null;
            }

            int step = 1;
            if (searchDirection == XlSearchDirection.xlPrevious)
            {
                hits.Reverse();
                step = -1;
            }
            (int, int) found = hits[0];
            Range start = after as Range;
            if (start != null)
            {
                foreach ((int, int) key in hits)
                {
                    int order = key.Item1 != start.Row ? key.Item1.CompareTo(start.Row) : key.Item2.CompareTo(start.Column);
                    if (order * step > 0)
                    {
                        found = key;
                        break;
                    }
                }
            }
            return new Range(sheet, found.Item1, found.Item2, false);
        }

        private (int, int) Key
        {
            get { return wholeSheet ? Worksheet.WholeSheet : (Row, Column); }
        }

        private static int Index(object index)
        {
            int value = Convert.ToInt32(index);
            if (value < 1)
            {
                throw new ArgumentOutOfRangeException("index", "Rows and columns are counted from 1");
            }
            return value;
        }
    }

    /// <summary>
    /// Fill of a cell; the colour is stored only.
    /// </summary>
    public class Interior
    {
        public object Color { get; set; }
    }

    /// <summary>
    /// Font of a cell; the colour is stored only.
    /// </summary>
    public class Font
    {
        public object Color { get; set; }
    }
}

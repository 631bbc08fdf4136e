// Stand-in for the Excel automation host (Microsoft.Office.Interop.Excel; a host program this project does not rebuild): only the members this program calls, written from its callers. Cells live in memory; files are plain tab-separated text, not real XLS or PDF.

using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// A sheet whose cells are kept in memory, keyed by (row, column), both counted from 1.
    /// </summary>
    public class Worksheet
    {
        // Key (0, 0) holds the formatting set on the whole sheet.
        internal static readonly (int, int) WholeSheet = (0, 0);

        private readonly Dictionary<(int, int), object> values = new Dictionary<(int, int), object>();
        private readonly Dictionary<(int, int), CellStyle> styles = new Dictionary<(int, int), CellStyle>();
        private readonly Range cells;

        internal Worksheet()
        {
            cells = new Range(this, 1, 1, true);
        }

        /// <summary>
        /// Every cell of the sheet.
        /// </summary>
        public Range Cells
        {
            get { return cells; }
        }

        /// <summary>
        /// Every column of the sheet; only AutoFit is of use, and it changes nothing.
        /// </summary>
        public Range Columns
        {
            get { return cells; }
        }

        internal object GetValue(int row, int column)
        {
            object value;
            values.TryGetValue((row, column), out value);
            return value;
        }

        /// <summary>
        /// Null or an empty string leaves the cell empty.
        /// </summary>
        internal void SetValue(int row, int column, object value)
        {
            if (value == null || (value is string && ((string)value).Length == 0))
            {
                values.Remove((row, column));
            }
            else
            {
                values[(row, column)] = value;
            }
        }

        /// <summary>
        /// The filled cells in row-major order.
        /// </summary>
        internal List<(int, int)> FilledCells()
        {
            return values.Keys.OrderBy(k => k.Item1).ThenBy(k => k.Item2).ToList();
        }

        internal CellStyle Style((int, int) key, bool create)
        {
            CellStyle style;
            if (!styles.TryGetValue(key, out style) && create)
            {
                style = new CellStyle();
                styles[key] = style;
            }
            return style;
        }

        /// <summary>
        /// Writes rows 1 to the last filled row, each with columns 1 to the last filled column,
        /// cells separated by tabs; tabs and line breaks inside a value become spaces.
        /// </summary>
        internal void WriteText(string path)
        {
            int maxRow = values.Count == 0 ? 0 : values.Keys.Max(k => k.Item1);
            int maxColumn = values.Count == 0 ? 0 : values.Keys.Max(k => k.Item2);
            List<string> lines = new List<string>();
            for (int row = 1; row <= maxRow; row++)
            {
                string[] fields = new string[maxColumn];
                for (int column = 1; column <= maxColumn; column++)
                {
                    object value = GetValue(row, column);
                    string text = value == null ? "" : value.ToString();
                    fields[column - 1] = text.Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' ');
                }
                lines.Add(string.Join("\t", fields));
            }
            File.WriteAllLines(path, lines, new UTF8Encoding(false));
        }

        /// <summary>
        /// Reads a file written by WriteText; every non-empty field becomes a text cell.
        /// </summary>
        internal static Worksheet ReadText(string path)
        {
            Worksheet sheet = new Worksheet();
            string[] lines = File.ReadAllLines(path, Encoding.UTF8);
            for (int row = 1; row <= lines.Length; row++)
            {
                string[] fields = lines[row - 1].Split('\t');
                for (int column = 1; column <= fields.Length; column++)
                {
                    sheet.SetValue(row, column, fields[column - 1]);
                }
            }
            return sheet;
        }
    }

    internal class CellStyle
    {
        public object NumberFormat;
        public readonly Interior Interior = new Interior();
        public readonly Font Font = new Font();
    }
}

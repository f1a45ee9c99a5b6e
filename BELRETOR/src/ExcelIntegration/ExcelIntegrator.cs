using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using ExcelDataReader;

namespace BELRETOR.ExcelIntegration
{
    /// <summary>Reads cell texts of an .xls or .xlsx workbook.</summary>
    public class ExcelIntegrator
    {
        private Stream stream;
        private IExcelDataReader reader;
        private readonly List<string> sheetNames = new List<string>();
        private readonly Dictionary<string, List<object[]>> sheets = new Dictionary<string, List<object[]>>(StringComparer.OrdinalIgnoreCase);

        public ExcelIntegrator(string filename)
        {
            stream = File.Open(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            reader = ExcelReaderFactory.CreateReader(stream);
            do
            {
                List<object[]> rows = new List<object[]>();
                while (reader.Read())
                {
                    object[] row = new object[reader.FieldCount];
                    for (int i = 0; i < row.Length; i++)
                        row[i] = reader.GetValue(i);
                    rows.Add(row);
                }
                sheetNames.Add(reader.Name);
                sheets[reader.Name] = rows;
            }
            while (reader.NextResult());
        }

        /// <summary>The text of the cell, empty when the object names no cell.</summary>
        public string getValue(ExcelObject xlObject)
        {
            if (String.IsNullOrEmpty(xlObject.Cell))
                return String.Empty;
            int row, column;
            ParseCell(xlObject.Cell, out column, out row);
            return CellText(Sheet(xlObject.Sheet), row, column);
        }

        /// <summary>
        /// One list of cell texts per row (in the order of columns), from the table's first row
        /// down to the first row whose mapped cells are all empty.
        /// </summary>
        public List<List<string>> getRanges(ExcelObject table, List<ExcelObject> columns)
        {
            List<List<string>> ranges = new List<List<string>>();
            if (String.IsNullOrEmpty(table.Cell))
                return ranges;
            int row, column;
            ParseCell(table.Cell, out column, out row);
            List<object[]> sheet = Sheet(table.Sheet);
            int[] indexes = new int[columns.Count];
            for (int i = 0; i < columns.Count; i++)
            {
                int unused;
                indexes[i] = -1;
                if (!String.IsNullOrEmpty(columns[i].Cell))
                    ParseCell(columns[i].Cell, out indexes[i], out unused);
            }
            for (; ; row++)
            {
                List<string> values = new List<string>();
                bool empty = true;
                foreach (int index in indexes)
                {
                    string value = index < 0 ? String.Empty : CellText(sheet, row, index);
                    empty &= value.Trim().Length == 0;
                    values.Add(value);
                }
                if (empty)
                    return ranges;
                ranges.Add(values);
            }
        }

        public void ReleaseExcel()
        {
            reader.Close();
            stream.Close();
        }

        private List<object[]> Sheet(string name)
        {
            return sheets[String.IsNullOrEmpty(name) ? sheetNames[0] : name];
        }

        private static string CellText(List<object[]> sheet, int row, int column)
        {
            if (row >= sheet.Count || column >= sheet[row].Length)
                return String.Empty;
            return Convert.ToString(sheet[row][column], CultureInfo.CurrentCulture);
        }

        // "C12" gives column 2 and row 11 (zero-based), "C" gives column 2 and row -1.
        private static void ParseCell(string cell, out int column, out int row)
        {
            column = 0;
            int i = 0;
            for (; i < cell.Length && Char.IsLetter(cell[i]); i++)
                column = column * 26 + Char.ToUpperInvariant(cell[i]) - 'A' + 1;
            column--;
            row = i < cell.Length ? Int32.Parse(cell.Substring(i)) - 1 : -1;
        }
    }
}

using System;

namespace BELRETOR.ExcelIntegration
{
    /// <summary>
    /// Where a value sits in a workbook: a sheet name and a cell reference ("B3"). For a table,
    /// the cell of its first data row; for a table's field, its column ("C").
    /// </summary>
    [Serializable]
    public class ExcelObject
    {
        public string Sheet { get; set; }

        public string Cell { get; set; }
    }
}

// Stand-in for SQL Server Compact's SqlCeDataAdapter: fills a table with the rows of its
// select command, one column a result column, typed as the reader types them.
namespace System.Data.SqlServerCe
{
    public sealed class SqlCeDataAdapter
    {
        private readonly SqlCeCommand selectCommand;

        public SqlCeDataAdapter(SqlCeCommand selectCommand)
        {
            this.selectCommand = selectCommand;
        }

        public int Fill(DataSet dataSet)
        {
            return Fill(dataSet.Tables.Add("Table"));
        }

        /// <summary>Fills srcTable with at most maxRecords rows, from the row startRecord on.</summary>
        public int Fill(DataSet dataSet, int startRecord, int maxRecords, string srcTable)
        {
            return Fill(dataSet.Tables.Add(srcTable), startRecord, maxRecords);
        }

        public int Fill(DataTable dataTable, int startRecord = 0, int maxRecords = int.MaxValue)
        {
            SqlCeDataReader reader = selectCommand.ExecuteReader();
            try
            {
                object[] values = new object[reader.FieldCount];
                for (int i = 0; i < values.Length; i++)
                    dataTable.Columns.Add(reader.GetName(i), reader.GetFieldType(i));
                for (int skipped = 0; skipped < startRecord && reader.Read(); skipped++) ;
                int count = 0;
                for (; count < maxRecords && reader.Read(); count++)
                {
                    for (int i = 0; i < values.Length; i++)
                        values[i] = reader[i];
                    dataTable.LoadDataRow(values, true);
                }
                return count;
            }
            finally
            {
                reader.Close();
            }
        }
    }
}

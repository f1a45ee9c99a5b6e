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

        public int Fill(DataTable dataTable)
        {
            SqlCeDataReader reader = selectCommand.ExecuteReader();
            try
            {
                object[] values = new object[reader.FieldCount];
                for (int i = 0; i < values.Length; i++)
                    dataTable.Columns.Add(reader.GetName(i), reader.GetFieldType(i));
                int count = 0;
                for (; reader.Read(); count++)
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

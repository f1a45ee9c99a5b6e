// Stand-in for SQL Server Compact's SqlCeDataReader over an SQLite reader. Values come with
// the .NET type of the column's SQL Server type; an INTEGER (identity) column is SQL
// Server's 32-bit int, where SQLite would give a 64-bit number.
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeDataReader
    {
        private readonly SqliteDataReader inner;

        internal SqlCeDataReader(SqliteDataReader inner)
        {
            this.inner = inner;
        }

        public object this[int ordinal]
        {
            get
            {
                object value = inner.GetValue(ordinal);
                return value is long && GetFieldType(ordinal) == typeof(int) ? Convert.ToInt32(value) : value;
            }
        }

        public object this[string name]
        {
            get { return this[inner.GetOrdinal(name)]; }
        }

        internal int FieldCount
        {
            get { return inner.FieldCount; }
        }

        public bool Read()
        {
            return inner.Read();
        }

        public string GetString(int ordinal)
        {
            return inner.GetString(ordinal);
        }

        public void Close()
        {
            inner.Close();
        }

        internal string GetName(int ordinal)
        {
            return inner.GetName(ordinal);
        }

        internal Type GetFieldType(int ordinal)
        {
            return "INTEGER".Equals(inner.GetDataTypeName(ordinal), StringComparison.OrdinalIgnoreCase)
                ? typeof(int) : inner.GetFieldType(ordinal);
        }
    }
}

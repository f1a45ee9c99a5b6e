// Stand-in for SQL Server Compact's SqlCeCommand: runs the statement on SQLite after
// rewriting the SQL Server Compact forms SQLite lacks (TOP, @@IDENTITY, INFORMATION_SCHEMA).
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeCommand : IDisposable
    {
        private const string Tables =
            "(SELECT name AS TABLE_NAME FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite%')";

        // DATA_TYPE is the type name without its length; CHARACTER_OCTET_LENGTH is set for text
        // and binary types only (two bytes a character for the n- types), CHARACTER_MAXIMUM_LENGTH
        // for those with a declared length; COLUMN_DEFAULT gives a quoted default without its quotes.
        private const string Columns =
            "(SELECT m.name AS TABLE_NAME, c.name AS COLUMN_NAME, " +
            "lower(rtrim(substr(c.type, 1, instr(c.type || '(', '(') - 1))) AS DATA_TYPE, " +
            "CASE WHEN lower(c.type) GLOB '*char(*' OR lower(c.type) GLOB '*binary(*' " +
            "THEN CAST(substr(c.type, instr(c.type, '(') + 1) AS INTEGER) * (CASE WHEN lower(c.type) GLOB 'n*' THEN 2 ELSE 1 END) " +
            "WHEN lower(c.type) IN ('ntext', 'text', 'image') THEN 1073741823 END AS CHARACTER_OCTET_LENGTH, " +
            "CASE WHEN lower(c.type) GLOB '*char(*' OR lower(c.type) GLOB '*binary(*' " +
            "THEN CAST(substr(c.type, instr(c.type, '(') + 1) AS INTEGER) END AS CHARACTER_MAXIMUM_LENGTH, " +
            "c.dflt_value IS NOT NULL AS COLUMN_HASDEFAULT, " +
            "CASE WHEN c.dflt_value LIKE '''%''' THEN replace(substr(c.dflt_value, 2, length(c.dflt_value) - 2), '''''', '''') " +
            "ELSE c.dflt_value END AS COLUMN_DEFAULT, " +
            "CASE WHEN c.\"notnull\" = 0 AND c.pk = 0 THEN 'YES' ELSE 'NO' END AS IS_NULLABLE " +
            "FROM sqlite_master AS m, pragma_table_info(m.name) AS c WHERE m.type = 'table' AND m.name NOT LIKE 'sqlite%')";

        private static readonly Regex Top = new Regex(@"^\s*SELECT\s+TOP\s*\(\s*(\d+)\s*\)", RegexOptions.IgnoreCase);

        private readonly SqliteCommand inner;

        internal SqlCeCommand(SqlCeConnection connection)
        {
            inner = connection.Inner.CreateCommand();
        }

        public string CommandText { get; set; }

        public CommandType CommandType { get; set; }

        /// <summary>SQLite runs every command of the connection in its transaction already.</summary>
        public SqlCeTransaction Transaction { get; set; }

        public SqlCeParameterCollection Parameters { get; } = new SqlCeParameterCollection();

        public int ExecuteNonQuery()
        {
            return Prepare().ExecuteNonQuery();
        }

        public object ExecuteScalar()
        {
            return Prepare().ExecuteScalar();
        }

        public SqlCeDataReader ExecuteReader()
        {
            return new SqlCeDataReader(Prepare().ExecuteReader());
        }

        public void Dispose()
        {
            inner.Dispose();
        }

        private SqliteCommand Prepare()
        {
            inner.CommandText = ToSqlite(CommandText);
            inner.Parameters.Clear();
            foreach (SqlCeParameter parameter in Parameters)
                inner.Parameters.Add(new SqliteParameter(parameter.ParameterName, parameter.Value));
            return inner;
        }

        private static string ToSqlite(string sql)
        {
            Match top = Top.Match(sql);
            if (top.Success)
                sql = "SELECT" + sql.Substring(top.Length) + " LIMIT " + top.Groups[1].Value;
            sql = Regex.Replace(sql, "@@IDENTITY", "last_insert_rowid()", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"INFORMATION_SCHEMA\.TABLES\b", Tables, RegexOptions.IgnoreCase);
            return Regex.Replace(sql, @"INFORMATION_SCHEMA\.COLUMNS\b", Columns, RegexOptions.IgnoreCase);
        }
    }
}

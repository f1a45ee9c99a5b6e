// Stand-in for SQL Server Compact's SqlCeConnection: the .SDF file is an SQLite database,
// opened through Mono.Data.Sqlite.
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeConnection : IDisposable
    {
        internal readonly SqliteConnection Inner;

        /// <summary>
        /// Takes "Data Source = path". The path may be written with backslashes, as the program
        /// builds it; like SQL Server Compact, a missing file is an error, not a new database.
        /// </summary>
        public SqlCeConnection(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;
            string path = builder["Data Source"].ToString().Replace('\\', Path.DirectorySeparatorChar);
            Inner = new SqliteConnection(String.Format("Data Source={0};FailIfMissing=True", path));
        }

        public ConnectionState State
        {
            get { return Inner.State; }
        }

        public void Open()
        {
            Inner.Open();
        }

        public void Close()
        {
            Inner.Close();
        }

        public SqlCeCommand CreateCommand()
        {
            return new SqlCeCommand(this);
        }

        /// <summary>
        /// SQLite keeps one transaction per connection, so every command of this connection runs
        /// inside it until it is committed or disposed.
        /// </summary>
        public SqlCeTransaction BeginTransaction()
        {
            return new SqlCeTransaction(Inner.BeginTransaction());
        }

        public void Dispose()
        {
            Inner.Dispose();
        }
    }
}

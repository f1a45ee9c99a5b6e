// Stand-in for SQL Server Compact's SqlCeTransaction: an SQLite transaction; disposed
// without Commit, it rolls back.
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeTransaction : IDisposable
    {
        private readonly SqliteTransaction inner;

        internal SqlCeTransaction(SqliteTransaction inner)
        {
            this.inner = inner;
        }

        public void Commit()
        {
            inner.Commit();
        }

        public void Dispose()
        {
            inner.Dispose();
        }
    }
}

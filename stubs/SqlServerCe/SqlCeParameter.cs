// Stand-in for SQL Server Compact's SqlCeParameter and its collection: a named value bound
// to the SQLite statement when the command runs.
using System.Collections.ObjectModel;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeParameter
    {
        public SqlCeParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        public string ParameterName { get; }

        public object Value { get; }
    }

    public sealed class SqlCeParameterCollection : Collection<SqlCeParameter>
    {
    }
}

// Stand-in for System.Data.SqlServerCe.SqlCeDataReader (SQL Server Compact 4.0). Without an engine no command
// yields a reader, so only the type with its CE-specific member is declared.
using System.Data.Common;
using System.Data.SqlTypes;

namespace System.Data.SqlServerCe
{
    public abstract class SqlCeDataReader : DbDataReader
    {
        public virtual SqlInt16 GetSqlInt16(int ordinal) => IsDBNull(ordinal) ? SqlInt16.Null : new SqlInt16(GetInt16(ordinal));
    }
}

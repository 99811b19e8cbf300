// Stand-in for System.Data.SqlServerCe.SqlCeException (SQL Server Compact 4.0): the error every stand-in call raises.
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    [Serializable]
    public class SqlCeException : DbException
    {
        public SqlCeException(string message) : base(message) { }

        public int NativeError { get; }
    }
}

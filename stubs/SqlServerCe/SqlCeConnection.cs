// Stand-in for System.Data.SqlServerCe.SqlCeConnection (SQL Server Compact 4.0, a Windows-only engine that no
// package serves). There is no engine behind it: Open always refuses with a SqlCeException.
using System.Data;
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeConnection : DbConnection
    {
        public SqlCeConnection() { }

        public SqlCeConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString { get; set; }

        public override string Database => DataSource;

        public override string DataSource
        {
            get
            {
                var builder = new DbConnectionStringBuilder { ConnectionString = ConnectionString ?? string.Empty };
                return builder.TryGetValue("Data Source", out var source) ? source as string : string.Empty;
            }
        }

        public override string ServerVersion => string.Empty;

        public override ConnectionState State => ConnectionState.Closed;

        public override void Open() => throw NoEngine();

        public override void Close() { }

        public override void ChangeDatabase(string databaseName) => throw NoEngine();

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => throw NoEngine();

        protected override DbCommand CreateDbCommand() => new SqlCeCommand { Connection = this };

        internal static SqlCeException NoEngine() =>
            new SqlCeException("SQL Server Compact is not available on this system.");
    }
}

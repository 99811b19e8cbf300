// Stand-in for System.Data.SqlServerCe.SqlCeEngine and RepairOption (SQL Server Compact 4.0): there is no engine
// to verify, repair or shrink a database file, so each of these refuses with a SqlCeException.
namespace System.Data.SqlServerCe
{
    public enum RepairOption
    {
        RecoverCorruptedRows,
    }

    public sealed class SqlCeEngine : IDisposable
    {
        public SqlCeEngine(string connectionString) { }

        public bool Verify() => throw SqlCeConnection.NoEngine();

        public void Repair(string connectionString, RepairOption options) => throw SqlCeConnection.NoEngine();

        public void Shrink() => throw SqlCeConnection.NoEngine();

        public void Dispose() { }
    }
}

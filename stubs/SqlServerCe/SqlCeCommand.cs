// Stand-in for System.Data.SqlServerCe.SqlCeCommand, SqlCeParameter and SqlCeParameterCollection (SQL Server Compact 4.0).
// Commands keep their text and parameters; executing one refuses, as no connection can be opened.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeCommand : DbCommand
    {
        private readonly SqlCeParameterCollection _parameters = new SqlCeParameterCollection();

        public SqlCeCommand() { }

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override UpdateRowSource UpdatedRowSource { get; set; }
        public override bool DesignTimeVisible { get; set; }

        public new SqlCeConnection Connection { get; set; }

        public new SqlCeParameterCollection Parameters => _parameters;

        protected override DbConnection DbConnection
        {
            get => Connection;
            set => Connection = (SqlCeConnection)value;
        }

        protected override DbParameterCollection DbParameterCollection => _parameters;
        protected override DbTransaction DbTransaction { get; set; }

        public override void Cancel() { }
        public override void Prepare() => throw SqlCeConnection.NoEngine();
        protected override DbParameter CreateDbParameter() => new SqlCeParameter();

        public new SqlCeDataReader ExecuteReader() => throw SqlCeConnection.NoEngine();
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => throw SqlCeConnection.NoEngine();
        public override int ExecuteNonQuery() => throw SqlCeConnection.NoEngine();
        public override object ExecuteScalar() => throw SqlCeConnection.NoEngine();
    }

    public sealed class SqlCeParameter : DbParameter
    {
        public SqlCeParameter() { }

        public SqlCeParameter(string name, object value)
        {
            ParameterName = name;
            Value = value;
        }

        public override DbType DbType { get; set; }
        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override object Value { get; set; }
        public override int Size { get; set; }
        public override void ResetDbType() => DbType = DbType.Object;
    }

    public sealed class SqlCeParameterCollection : DbParameterCollection
    {
        private readonly List<SqlCeParameter> _items = new List<SqlCeParameter>();

        public SqlCeParameter Add(SqlCeParameter value)
        {
            _items.Add(value);
            return value;
        }

        public SqlCeParameter AddWithValue(string parameterName, object value) => Add(new SqlCeParameter(parameterName, value));

        public override int Add(object value)
        {
            Add((SqlCeParameter)value);
            return _items.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (var value in values) Add(value);
        }

        public override void Clear() => _items.Clear();
        public override bool Contains(object value) => _items.Contains(value as SqlCeParameter);
        public override bool Contains(string value) => IndexOf(value) >= 0;
        public override void CopyTo(Array array, int index) => ((ICollection)_items).CopyTo(array, index);
        public override int Count => _items.Count;
        public override IEnumerator GetEnumerator() => _items.GetEnumerator();
        public override object SyncRoot => ((ICollection)_items).SyncRoot;
        public override int IndexOf(object value) => _items.IndexOf(value as SqlCeParameter);
        public override int IndexOf(string parameterName) => _items.FindIndex(p => p.ParameterName == parameterName);
        public override void Insert(int index, object value) => _items.Insert(index, (SqlCeParameter)value);
        public override void Remove(object value) => _items.Remove(value as SqlCeParameter);
        public override void RemoveAt(int index) => _items.RemoveAt(index);
        public override void RemoveAt(string parameterName) => _items.RemoveAt(IndexOf(parameterName));
        protected override DbParameter GetParameter(int index) => _items[index];
        protected override DbParameter GetParameter(string parameterName) => _items[IndexOf(parameterName)];
        protected override void SetParameter(int index, DbParameter value) => _items[index] = (SqlCeParameter)value;
        protected override void SetParameter(string parameterName, DbParameter value) => _items[IndexOf(parameterName)] = (SqlCeParameter)value;
    }
}

// Stand-in for the Jet/ACE OLE DB database engine: a connection to the SQLite database file,
// whose commands are rewritten from Jet SQL (see JetDatabase).
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;

namespace JetOleDb
{
    internal sealed class JetConnection : DbConnection
    {
        private string _connectionString;
        internal readonly SqliteConnection Inner = new SqliteConnection();

        public JetConnection(string jetConnectionString)
        {
            ConnectionString = jetConnectionString;
        }

        public override string ConnectionString
        {
            get { return _connectionString; }
            set
            {
                _connectionString = value;
                var path = JetDatabase.GetDataSource(value) ?? string.Empty;
                if (Path.DirectorySeparatorChar == '/')
                    path = path.Replace('\\', '/');
                Inner.ConnectionString = new SqliteConnectionStringBuilder { DataSource = path, FailIfMissing = true, DefaultTimeout = 30 }.ConnectionString;
            }
        }

        /// <summary>The database file path, as Jet's OLE DB connection gives it.</summary>
        public override string DataSource
        {
            get { return JetDatabase.GetDataSource(_connectionString); }
        }

        public override string Database { get { return string.Empty; } }
        public override string ServerVersion { get { return Inner.ServerVersion; } }
        public override ConnectionState State { get { return Inner.State; } }
        public override void ChangeDatabase(string databaseName) { throw new NotSupportedException(); }
        public override void Open() { Inner.Open(); }
        public override void Close() { Inner.Close(); }
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { return Inner.BeginTransaction(isolationLevel); }
        protected override DbCommand CreateDbCommand() { return new JetCommand(this); }
        /// <summary>
        /// Schema collections come straight from SQLite, so their names and columns follow SQLite's
        /// provider rather than the OLE DB schema rowsets a Jet connection returns.
        /// </summary>
        public override DataTable GetSchema(string collectionName) { return Inner.GetSchema(collectionName); }
        public override DataTable GetSchema(string collectionName, string[] restrictionValues) { return Inner.GetSchema(collectionName, restrictionValues); }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    internal sealed class JetCommand : DbCommand
    {
        private JetConnection _connection;
        internal readonly SqliteCommand Inner = new SqliteCommand();

        public JetCommand(JetConnection connection)
        {
            DbConnection = connection;
        }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get { return Inner.CommandTimeout; } set { Inner.CommandTimeout = value; } }
        public override CommandType CommandType { get { return Inner.CommandType; } set { Inner.CommandType = value; } }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbParameterCollection DbParameterCollection { get { return Inner.Parameters; } }

        protected override DbConnection DbConnection
        {
            get { return _connection; }
            set
            {
                _connection = (JetConnection)value;
                Inner.Connection = _connection == null ? null : _connection.Inner;
            }
        }

        protected override DbTransaction DbTransaction
        {
            get { return Inner.Transaction; }
            set { Inner.Transaction = (SqliteTransaction)value; }
        }

        public override void Cancel() { Inner.Cancel(); }
        /// <summary>
        /// Prepare does nothing in this stub, whereas OleDbCommand.Prepare builds a prepared form
        /// of the command on the provider and needs an open connection.
        /// </summary>
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() { return Inner.CreateParameter(); }
        public override int ExecuteNonQuery() { return Prepared().ExecuteNonQuery(); }
        public override object ExecuteScalar() { return Prepared().ExecuteScalar(); }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return Prepared().ExecuteReader(behavior); }

        /// <summary>The SQLite command with the translated text; a True parameter becomes Jet's -1.</summary>
        private SqliteCommand Prepared()
        {
            Inner.CommandText = JetDatabase.TranslateSql(CommandText);
            foreach (var parameter in Inner.Parameters.Cast<SqliteParameter>().Where(p => p.Value is bool))
            {
                parameter.Value = (bool)parameter.Value ? -1 : 0;
                parameter.DbType = DbType.Int32;
            }
            return Inner;
        }
    }
}

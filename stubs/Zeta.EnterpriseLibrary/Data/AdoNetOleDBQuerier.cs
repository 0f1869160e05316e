// Stand-in for Zeta.EnterpriseLibrary (not served by NuGet): the OLE DB querier and its row
// updater. They hand every statement on to the Jet database engine stand-in (stubs/JetOleDb).
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using JetOleDb;

namespace Zeta.EnterpriseLibrary.Data
{
    /// <summary>How Update treats the identity (AUTOINCREMENT) column of added rows.</summary>
    public enum IdentityControl
    {
        UseIdentity,
        KeepIdentity,
        DontGetIdentity
    }

    /// <summary>Reads rows of one table, lets them be changed or added, and writes them back.</summary>
    public interface IAdoNetUpdater : IDisposable
    {
        void Open(string sql);
        void Open(SmartConnectionString connectionString, string sql);
        /// <summary>The first row read, or a new row when none was read.</summary>
        DataRow CheckGetOrAddNewRow();
        DataRow AddNewRow();
        void Update();
        void Update(IdentityControl identityControl);
    }
}

namespace Zeta.EnterpriseLibrary.Data.OleDB
{
    public class AdoNetOleDBQuerier
    {
        public SmartConnectionString ConnectionString { get; set; }

        public static SmartConnectionString GetJetFilePathConnectionString(FileInfo filePath)
        {
            return new SmartConnectionString(string.Format(@"Provider=Microsoft.Jet.OLEDB.4.0; Data Source={0}; Persist Security Info=False;", filePath.FullName));
        }

        public bool ContainsTable(SmartConnectionString connectionString, string tableName)
        {
            using (var connection = open(connectionString))
                return JetDatabase.ContainsTable(connection, tableName);
        }

        public int ExecuteNonQuery(SmartConnectionString connectionString, string sql)
        {
            using (var connection = open(connectionString))
            using (var command = connection.CreateCommand())
            {
                command.CommandText = sql;
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>The first column of the first row, or null when there is no row.</summary>
        public object ExecuteValue(SmartConnectionString connectionString, string sql)
        {
            using (var connection = open(connectionString))
            using (var command = connection.CreateCommand())
            {
                command.CommandText = sql;
                return command.ExecuteScalar();
            }
        }

        /// <summary>The first row, or null when there is no row.</summary>
        public DataRow ExecuteRow(SmartConnectionString connectionString, string sql)
        {
            var table = ExecuteTable(connectionString, sql);
            return table.Rows.Count > 0 ? table.Rows[0] : null;
        }

        public DataTable ExecuteTable(SmartConnectionString connectionString, string sql)
        {
            using (var connection = open(connectionString))
            using (var command = connection.CreateCommand())
            {
                command.CommandText = sql;
                var table = new DataTable();
                using (var reader = command.ExecuteReader())
                    table.Load(reader);
                return table;
            }
        }

        public IAdoNetUpdater CreateUpdater()
        {
            return new Updater(this);
        }

        private static DbConnection open(SmartConnectionString connectionString)
        {
            var connection = JetDatabase.CreateConnection(connectionString.ConnectionString);
            connection.Open();
            return connection;
        }

        private sealed class Updater : IAdoNetUpdater
        {
            private readonly AdoNetOleDBQuerier _querier;
            private DbConnection _connection;
            private DbDataAdapter _adapter;

            public Updater(AdoNetOleDBQuerier querier)
            {
                _querier = querier;
            }

            public DataTable Table { get; private set; }

            public void Open(string sql)
            {
                Open(_querier.ConnectionString, sql);
            }

            public void Open(SmartConnectionString connectionString, string sql)
            {
                Dispose();
                _connection = open(connectionString);
                _adapter = JetDatabase.CreateUpdatingAdapter(_connection, sql);
                Table = new DataTable();
                _adapter.Fill(Table);
            }

            public DataRow CheckGetOrAddNewRow()
            {
                return Table.Rows.Count > 0 ? Table.Rows[0] : AddNewRow();
            }

            public DataRow AddNewRow()
            {
                var row = Table.NewRow();
                Table.Rows.Add(row);
                return row;
            }

            public void Update()
            {
                _adapter.Update(Table);
            }

            public void Update(IdentityControl identityControl)
            {
                Update();
            }

            public void Dispose()
            {
                if (_adapter != null) _adapter.Dispose();
                if (_connection != null) _connection.Dispose();
                _adapter = null;
                _connection = null;
            }
        }
    }
}

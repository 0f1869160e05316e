using System;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Data.Common;
using JetOleDb;

namespace AlbeBex.Configurator.DAL.Access.AlbeBexAccessDataSetTableAdapters
{
    /// <summary>
    /// Reads and writes one table of albebex.mdb. The connection string is the one named
    /// ConnectionStringName in the configuration file (e.g. albebex_Configurator.exe.config); its
    /// Data Source may begin with |DataDirectory|, the folder of the program unless the AppDomain's
    /// "DataDirectory" names another.
    /// </summary>
    public abstract class AlbeBexTableAdapter<TTable> : Component where TTable : DataTable, new()
    {
        public const string ConnectionStringName = "AlbeBex.Configurator.DAL.Access.Properties.Settings.albebexConnectionString";

        private readonly string tableName;
        private DbConnection connection;
        private DbDataAdapter adapter;

        protected AlbeBexTableAdapter(string tableName)
        {
            this.tableName = tableName;
            ClearBeforeFill = true;
        }

        /// <summary>Fill replaces the rows of the table (pending changes included) unless this is false.</summary>
        public bool ClearBeforeFill { get; set; }

        /// <summary>A closed connection to the database; its DataSource is the database file path.</summary>
        public DbConnection Connection
        {
            get
            {
                if (connection == null)
                {
                    var setting = ConfigurationManager.ConnectionStrings[ConnectionStringName];
                    if (setting == null)
                        throw new ConfigurationErrorsException(string.Format("The connection string \"{0}\" is missing from the configuration file.", ConnectionStringName));
                    connection = JetDatabase.CreateConnection(setting.ConnectionString);
                }
                return connection;
            }
        }

        /// <summary>Inserts, updates and deletes are made from the table's key by the database engine.</summary>
        private DbDataAdapter Adapter
        {
            get { return adapter ?? (adapter = JetDatabase.CreateUpdatingAdapter(Connection, "SELECT * FROM [" + tableName + "]")); }
        }

        public virtual int Fill(TTable dataTable)
        {
            if (ClearBeforeFill)
                dataTable.Clear();
            return Adapter.Fill(dataTable);
        }

        /// <summary>Writes the added, changed and deleted rows back; an added row gets its new ID.</summary>
        public virtual int Update(TTable dataTable)
        {
            return Adapter.Update(dataTable);
        }

        public virtual int Update(DataRow dataRow)
        {
            return Adapter.Update(new[] { dataRow });
        }

        /// <summary>The rows of a query whose values are given as parameters @p0, @p1, ….</summary>
        protected TTable GetData(string sql, params object[] values)
        {
            var result = new TTable();
            using (var query = JetDatabase.CreateUpdatingAdapter(Connection, sql))
            {
                for (var i = 0; i < values.Length; i++)
                {
                    var parameter = query.SelectCommand.CreateParameter();
                    parameter.ParameterName = "@p" + i;
                    parameter.Value = values[i] ?? DBNull.Value;
                    query.SelectCommand.Parameters.Add(parameter);
                }
                query.Fill(result);
            }
            return result;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (adapter != null)
                    adapter.Dispose();
                if (connection != null)
                    connection.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    public class SettingsTableAdapter : AlbeBexTableAdapter<AlbeBexAccessDataSet.SettingsDataTable>
    {
        public SettingsTableAdapter() : base("Settings") { }
    }

    public class InternalSettingsTableAdapter : AlbeBexTableAdapter<AlbeBexAccessDataSet.InternalSettingsDataTable>
    {
        public InternalSettingsTableAdapter() : base("InternalSettings") { }
    }

    public class DefaultDeliveryTypeTableAdapter : AlbeBexTableAdapter<AlbeBexAccessDataSet.DefaultDeliveryTypeDataTable>
    {
        public DefaultDeliveryTypeTableAdapter() : base("DefaultDeliveryType") { }
    }

    public class UsersTableAdapter : AlbeBexTableAdapter<AlbeBexAccessDataSet.UsersDataTable>
    {
        public UsersTableAdapter() : base("Users") { }
    }

    public class AvailablePrintersTableAdapter : AlbeBexTableAdapter<AlbeBexAccessDataSet.AvailablePrintersDataTable>
    {
        public AvailablePrintersTableAdapter() : base("AvailablePrinters") { }
    }

    public class DefaultMetaDataTableAdapter : AlbeBexTableAdapter<AlbeBexAccessDataSet.DefaultMetaDataDataTable>
    {
        public DefaultMetaDataTableAdapter() : base("DefaultMetaData") { }
    }

    public class EventsTableAdapter : AlbeBexTableAdapter<AlbeBexAccessDataSet.EventsDataTable>
    {
        public EventsTableAdapter() : base("Events") { }
    }

    public class Event_TypesTableAdapter : AlbeBexTableAdapter<AlbeBexAccessDataSet.Event_TypesDataTable>
    {
        public Event_TypesTableAdapter() : base("Event_Types") { }
    }

    public class MailServiceProviderTableAdapter : AlbeBexTableAdapter<AlbeBexAccessDataSet.MailServiceProviderDataTable>
    {
        public MailServiceProviderTableAdapter() : base("MailServiceProvider") { }

        /// <summary>The providers whose domain mapping is addressProviderString (case-insensitive), e.g. "gmx.de".</summary>
        public virtual AlbeBexAccessDataSet.MailServiceProviderDataTable GetDataByAddressProviderString(string addressProviderString)
        {
            return GetData(@"SELECT [MailServiceProvider].* FROM [MailServiceProvider]
                INNER JOIN [MailServiceProviderMapping] ON [MailServiceProviderMapping].[MailServiceProviderID] = [MailServiceProvider].[ID]
                WHERE [MailServiceProviderMapping].[AddressProviderString] = @p0
                ORDER BY [MailServiceProviderMapping].[ID]", addressProviderString);
        }
    }
}

/*
 * Each call builds a fresh Settings table adapter and returns the connection string it is
 * configured with or, for the filename, that connection's data source.
 */
using AlbeBex.Configurator.DAL.Access.AlbeBexAccessDataSetTableAdapters;

namespace AlbeBex.Configurator.DAL.Access.Database
{
    public static class DatabaseHelper
    {
        public static string GetConnectionString()
        {
            var tableAdapter = new SettingsTableAdapter();

            return tableAdapter.Connection.ConnectionString;
        }


        public static string GetDatabaseFilename()
        {
            var tableAdapter = new SettingsTableAdapter();

            return tableAdapter.Connection.DataSource;
        }
    }
}

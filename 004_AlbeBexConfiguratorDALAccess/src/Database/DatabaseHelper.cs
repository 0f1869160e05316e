namespace AlbeBex.Configurator.DAL.Access.Database
{
    public static class DatabaseHelper
    {
        /// <summary>
        /// The connection string comes from a throwaway table adapter, so it matches what the
        /// repositories use.
        /// </summary>
        public static string GetConnectionString()
        {
            var repDS = new AlbeBex.Configurator.DAL.Access.AlbeBexAccessDataSetTableAdapters.SettingsTableAdapter();

            return repDS.Connection.ConnectionString;
        }


        public static string GetDatabaseFilename()
        {
            var repDS = new AlbeBex.Configurator.DAL.Access.AlbeBexAccessDataSetTableAdapters.SettingsTableAdapter();

            var connection = repDS.Connection;

            // DataSource of the OLE DB connection is the database file path.
            return connection.DataSource;
        }
    }
}

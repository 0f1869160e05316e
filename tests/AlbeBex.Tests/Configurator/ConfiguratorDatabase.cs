using System;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using AlbeBex.Configurator.DAL.Access.Database;
using JetOleDb;

namespace AlbeBex.Tests.Configurator
{
    /// <summary>
    /// A fresh copy of the shipped albebex.mdb as the Configurator's database, and printer queues
    /// in a folder of their own. The database folder (the AppDomain's DataDirectory) is the same
    /// for every Configurator test, since the product keeps repositories in static fields.
    /// </summary>
    public sealed class ConfiguratorDatabase : IDisposable
    {
        private static readonly string folder = Path.Combine(Path.GetTempPath(), "albebex-configurator-tests-" + Process.GetCurrentProcess().Id);
        private readonly TempFolder queues = new TempFolder();

        public ConfiguratorDatabase()
        {
            Directory.CreateDirectory(folder);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "albebex.mdb"), Path.Combine(folder, "albebex.mdb"), true);
            AppDomain.CurrentDomain.SetData("DataDirectory", folder);
            Environment.SetEnvironmentVariable("ALBEBEX_PRINTER_QUEUES", queues.Path);
        }

        public string Queue(string printerName)
        {
            return Path.Combine(queues.Path, printerName);
        }

        public int Execute(string sql, params object[] values)
        {
            return Run(sql, values, command => command.ExecuteNonQuery());
        }

        public object Value(string sql, params object[] values)
        {
            return Run(sql, values, command => command.ExecuteScalar());
        }

        public string Setting(int id)
        {
            return Value("SELECT SettingsValue FROM Settings WHERE ID = ?", id) as string;
        }

        public void SetSetting(int id, string value)
        {
            Execute("UPDATE Settings SET SettingsValue = ? WHERE ID = ?", value, id);
        }

        /// <summary>Runs the SQL with its values on the database DataDirectory names.</summary>
        internal static T Run<T>(string sql, object[] values, Func<DbCommand, T> run)
        {
            using (var connection = JetDatabase.CreateConnection(DatabaseHelper.GetConnectionString()))
            using (var command = connection.CreateCommand())
            {
                connection.Open();
                command.CommandText = sql;
                foreach (var value in values)
                {
                    var parameter = command.CreateParameter();
                    parameter.Value = value;
                    command.Parameters.Add(parameter);
                }
                return run(command);
            }
        }

        /// <summary>Leaves the control, as moving the focus away does.</summary>
        public static void Leave(Control control)
        {
            typeof(Control).GetMethod("OnLeave", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
        }

        public void Dispose()
        {
            AppDomain.CurrentDomain.SetData("DataDirectory", null);
            Environment.SetEnvironmentVariable("ALBEBEX_PRINTER_QUEUES", null);
            queues.Dispose();
            try { Directory.Delete(folder, true); } catch (IOException) { }
        }
    }
}

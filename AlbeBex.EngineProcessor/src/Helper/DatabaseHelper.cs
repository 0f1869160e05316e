/*
 * Finds an Access database file, builds an OLE DB connection string for it, and runs SQL text
 * through one shared querier object. Opening is lazy: each Execute method and the ConnectionString
 * getter first call checkOpenDatabase, which runs OpenDB only while no connection string has been
 * set. Callers therefore never need to call OpenDB themselves, and every later call on the same
 * instance reuses the stored connection string.
 */
using System;
using System.Reflection;
using System.Security.Cryptography;
using System.IO;
using System.Data;
using System.Data.OleDb;

using Zeta.EnterpriseLibrary;
using Zeta.EnterpriseLibrary.Logging;
using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.OleDB;
using Zeta.EnterpriseLibrary.Common.IO;

namespace AlbeBex.EngineProcessor.Code.Helper
{
	public sealed class DatabaseHelper
	{
        private readonly AdoNetOleDBQuerier _querier;
        private SmartConnectionString _connectionString;

		public DatabaseHelper()
		{
            _querier=new AdoNetOleDBQuerier();
		}

        /// <summary>
        /// A file path given as the second command-line argument takes priority. Otherwise it looks
        /// next to the entry assembly, preferring albebex.accdb over albebex.mdb.
        /// </summary>
        public void OpenDB()
        {
            // Index 1 is the second command-line argument; when it is present it wins over any
            // file found beside the program.
            var args = AlbeBex.EngineProcessor.Code.CoreProcessing.Processor.CommandLineArgs;
            string dbMdbFilePath;
            if (args!=null && args.Length>1)
            {
                dbMdbFilePath = args[1];
            }
            else
            {
                var accdbFilePath = PathHelper.Combine(PathHelper.SplitPath(Assembly.GetEntryAssembly().Location).DriveOrShareAndDirectory, "albebex.accdb");
                if (File.Exists(accdbFilePath))
                {
                    dbMdbFilePath = accdbFilePath;
                }
                else
                {
                    dbMdbFilePath = PathHelper.Combine(PathHelper.SplitPath(Assembly.GetEntryAssembly().Location).DriveOrShareAndDirectory, "albebex.mdb");
                }
            }

            LogCentral.Current.LogInfo(string.Format("Using MDB file path '{0}'.", dbMdbFilePath));

            // An empty second command-line argument is one way to end up here, because the
            // fallback paths always append a file name.
            if (string.IsNullOrEmpty(dbMdbFilePath))
            {
                throw new Exception(Properties.Resources.SR_DatabaseHelper_OpenDB_NoMDBFilePathSpecifiedOnTheCommandLine);
            }

            if (!File.Exists(dbMdbFilePath))
            {
                throw new Exception(string.Format(Properties.Resources.SR_DatabaseHelper_OpenDB_SpecifiedOnTheCommandLineDoesNotExist, dbMdbFilePath));
            }

            // The extension test ignores case, so "DATA.ACCDB" gets the ACE provider, while
            // "data.mdb" or any other extension gets the Jet connection string.
            if (dbMdbFilePath.EndsWith(".accdb", StringComparison.InvariantCultureIgnoreCase))
                _connectionString =
                    new SmartConnectionString(string.Format(
                        @"Provider=Microsoft.ACE.OLEDB.12.0; Data Source={0}; Persist Security Info=False;",
                        dbMdbFilePath));
            else
                _connectionString =
                    AdoNetOleDBQuerier.GetJetFilePathConnectionString(new FileInfo(dbMdbFilePath));
        }

        public void ExecuteNonQuery(string sql)
        {
            checkOpenDatabase();
            _querier.ExecuteNonQuery(_connectionString, sql);
        }

        public object ExecuteValue(string sql)
        {
            checkOpenDatabase();
            return _querier.ExecuteValue(_connectionString, sql);
        }

        public DataRow ExecuteRow(string sql)
        {
            checkOpenDatabase();
            return _querier.ExecuteRow(_connectionString, sql);
        }

        public DataTable ExecuteTable(string sql)
        {
            checkOpenDatabase();
            return _querier.ExecuteTable(_connectionString, sql);
        }

		/// <summary>
		/// Reading this property also opens the database on first use.
		/// </summary>
		public SmartConnectionString ConnectionString
        {
		    get
		    {
                checkOpenDatabase();
                return  _connectionString;
            }
		}
        
        /// <summary>
        /// Unlike the other members, this getter does not open the database, so the connection
        /// string can still be null here.
        /// </summary>
        public AdoNetOleDBQuerier Querier
        {
		    get
		    {
		        return _querier;
		    }
        }

		/// <summary>
		/// The field stays null until OpenDB succeeds. If OpenDB throws, the next call tries the
		/// whole lookup again.
		/// </summary>
		private void checkOpenDatabase()
        {
            if (_connectionString == null)
                OpenDB();
        }
	}
}

/*
 * Stores string settings as name/value rows in an InternalSettings table, reached over OLE DB
 * through a connection string that a subclass supplies. The table must exist before GetValue or
 * SetValue run, and CheckCreateInternalSettingsTable creates it when it is missing. Values are
 * kept either as plain text or encrypted through StringHelper. The fax replacement list is kept as
 * XML text under one name, and the retry count and delay read by RetryCounter and RetryQueue are
 * constants here.
 */
using System;
using Zeta.EnterpriseLibrary.Logging;
using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.OleDB;
using System.Data.OleDb;
using System.ComponentModel;
using Zeta.EnterpriseLibrary.Tools;
using AlbeBex.Runtime.Code.FaxReplacements;

namespace AlbeBex.Runtime.Code.Settings
{
    public abstract class InternalSettingsBase
    {
        #region connection properties

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract SmartConnectionString ConnectionString
        {
            get;
        }

        /// <summary>
        /// Asks the querier whether the database lists a table with this name.
        /// </summary>
        private bool areInternalSettingsAvailable()
        {
            var querier = new AdoNetOleDBQuerier();
            return querier.ContainsTable(ConnectionString, @"InternalSettings");
        }

        public void CheckCreateInternalSettingsTable()
        {

            if (areInternalSettingsAvailable())
            {
                LogCentral.Current.LogInfo(@"Internal settings table IS present.");
            }
            else
            {
                LogCentral.Current.LogInfo(@"Internal settings table is NOT present. Creating table now.");

                AdoNetOleDBQuerier querier = new AdoNetOleDBQuerier();
                // Creates the two-column table first. A separate statement then makes Name the
                // primary key, so each setting name has at most one row.
                querier.ExecuteNonQuery(ConnectionString, @"CREATE TABLE [InternalSettings]
					(
						[Name] NVARCHAR (255) NOT NULL,
						[Value] MEMO
					)");

                querier.ExecuteNonQuery(ConnectionString, @"ALTER TABLE [InternalSettings]
					ADD
					CONSTRAINT [Primary Key] PRIMARY KEY ([Name])");
            }
        }
        #endregion

        #region actual settings

        /// <summary>
        /// Doubles single quotes so a key can sit inside a quoted SQL literal; for example, it's
        /// becomes it''s. Null stays null.
        /// </summary>
        private static string escapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Reads the Value column of the row whose Name matches the key and converts it to a string
        /// through ConvertHelper.
        /// </summary>
        public string GetValue(string key)
        {
            return Zeta.EnterpriseLibrary.Common.ConvertHelper.ToString(new AdoNetOleDBQuerier().ExecuteValue(
                ConnectionString,
                string.Format(@"SELECT [Value]
                        FROM [InternalSettings]
                        WHERE [Name]='{0}'", escapeSqlValue(key))));
        }

        /// <summary>
        /// Reads from a separate Settings table and its SettingsValue column, not from
        /// InternalSettings.
        /// </summary>
        private string GetValueFromSettings(string key)
        {
            return Zeta.EnterpriseLibrary.Common.ConvertHelper.ToString(new AdoNetOleDBQuerier().ExecuteValue(
                ConnectionString,
                string.Format(@"SELECT [SettingsValue]
                        FROM [Settings]
                        WHERE [Name]='{0}'", escapeSqlValue(key))));
        }

        /// <summary>
        /// Opens the rows matching the key and writes Name and Value into the row that
        /// CheckGetOrAddNewRow returns. Update then saves the row, and disposing the updater closes
        /// it.
        /// </summary>
        public void SetValue(string key, string value)
        {
            var querier = new AdoNetOleDBQuerier();
            querier.ConnectionString = ConnectionString;
            using (var updater = querier.CreateUpdater())
            {
                updater.Open(string.Format(@"SELECT *
		                FROM [InternalSettings]
	                    WHERE [Name]='{0}'", escapeSqlValue(key)));

                var oRow = updater.CheckGetOrAddNewRow();


                oRow[@"Name"] = DBHelper.WriteField(key);
                oRow[@"Value"] = DBHelper.WriteField(value, NullBehaviour.DBNull);

                updater.Update();
            }
        }
        #endregion

        #region encrypted settings
        /// <summary>
        /// Decrypts the stored text with StringHelper, so it reads values written by
        /// SetEncryptedValue.
        /// </summary>
        public string GetEncryptedValue(string key)
        {
            return StringHelper.DecryptString(GetValue(key));
        }

        public void SetEncryptedValue(string key, string value)
        {
            SetValue(key, StringHelper.EncryptString(value));
        }
        #endregion

        #region error handling

        /// <summary>
        /// The getter returns the constant 5. The attributes only shape how a property grid shows
        /// and describes the property.
        /// </summary>
        [DefaultValue(5)]
        [Description(@"Configure through app.config file, 'ErrorRetryCount' key. Defines how often the application retries to perform an action if an error occurs. Specify zero for no retries.")]
        [Category("Error handling")]
        [DisplayName("Error retry count")]
        public int ErrorRetryCount
        {
            get
            {
                return 5;
            }
        }

        /// <summary>
        /// Constant 1000 milliseconds, slept between failed attempts in RetryCounter and
        /// RetryQueue.
        /// </summary>
        [DefaultValue(1000)]
        [Description(@"Configure through app.config file, 'ErrorRetrySleepDelay' key. Defines the sleep delay in milliseconds after an error occurred and the next retry is being performed. Only valid if a retry count is specified.")]
        [Category("Error handling")]
        [DisplayName("Error retry sleep delay (ms)")]
        public int ErrorRetrySleepDelay
        {
            get
            {
                return 1000;
            }
        }
        #endregion


        #region fax gateway

        #region FaxReplacements
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public FaxReplacementCollection FaxReplacements
        {
            // Each get parses the stored XML into a new collection. Edits to the returned object
            // persist only after it is assigned back through the setter.
            get
            {
                return FaxReplacementCollection.LoadFromString(this.GetValue("FaxReplacements"));
            }
            set
            {
                // Null is stored as an empty string, which the getter turns back into an empty
                // collection.
                this.SetValue("FaxReplacements", value == null ? string.Empty : value.StoreToString());
            }
        }
        #endregion

        #endregion

    }
}

/*
 * Maps rows of the USERS table to objects and back, and counts users. Each lookup and count makes
 * a new DatabaseHelper, builds SQL text with any quoted value passed through escapeSqlValue, and
 * most wrap the query in RetryCounter.Guard and cast its object result back to the expected type.
 * load copies a row's columns into the fields; Store opens the row with the same user ID, reusing
 * it or adding one, and store writes the fields into it. Active users are those with ACTIVE = -1.
 */
using System;
using System.Data;
using System.IO;

using AlbeBex.Runtime.Code.ErrorHandling;
using Zeta.EnterpriseLibrary.Common;
using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;
using Zeta.EnterpriseLibrary.Data.Common;

namespace AlbeBex.EngineProcessor.Code.Helper
{
	internal sealed class RoutingUser
	{
        private string _emailAddress;
        private string _folderPath;
		private string _userID;
		private string _firstName;
		private string _lastName;
		private bool _isActive;
		private string _fullName;
		private string _objectGUID;
		private int _defaultDeliveryTypeID;

        /// <summary>
        /// Unlike GetUserByName, this runs the query once without RetryCounter; it returns null
        /// when no active row matches.
        /// </summary>
        public static RoutingUser GetActiveUserByName(string userName)
        {
            var db = new DatabaseHelper();
            // escapeSqlValue doubles each single quote, so the name a'b is sent as 'a''b' and
            // stays inside the string literal.
            var row = db.ExecuteRow(string.Format(@"SELECT * 
					FROM [USERS] 
					WHERE USERID = '{0}' AND ACTIVE = -1", escapeSqlValue(userName)));

            if (row == null)
                return null;

            var user = new RoutingUser();
            user.load(row);

            return user;

        }

        public static RoutingUser GetUserByName(string userName)
        {
            var db = new DatabaseHelper();
            // Guard returns object, so the "as" cast gives null both when no row matched and when
            // the result is not a RoutingUser.
            return new RetryCounter(new InternalSettings(), null).Guard(e=>
                {
                    var row = db.ExecuteRow(string.Format(@"SELECT * 
										FROM [USERS] 
										WHERE USERID = '{0}'", escapeSqlValue(userName)));

                    if (row == null)
                        return null;

                    var user = new RoutingUser();
                    user.load(row);

                    return user;
                }, false) as RoutingUser;
        }

        /// <summary>
        /// count goes straight into TOP, and rows are sorted by surname and then user ID, both
        /// descending.
        /// </summary>
        public static DataTable GetTopUsersOrderByNameDesc(int count)
        {
            var db = new DatabaseHelper();

            return new RetryCounter(new InternalSettings(), null).Guard(e=>
                {
                    return db.ExecuteTable(string.Format(@"SELECT TOP {0} * 
								      FROM [USERS]
                                      WHERE Active=-1
                                      ORDER BY SURNAME DESC, USERID DESC  ", count));
                }, false) as DataTable;
        }

        private string GetDefaultFolderPath()
        {
            var db = new DatabaseHelper();

            var folderPath=new RetryCounter(new InternalSettings(), null).Guard(e=>
                {
                    var folderPath2 = ConvertHelper.ToString(db.ExecuteValue(@"SELECT SettingsValue 
								      FROM [SETTINGS]
                                      WHERE ID = 10"));
                    folderPath2 = Path.Combine(folderPath2, UserID);
                    return folderPath2;
                }, false) as string;

            // Directory.CreateDirectory also creates any missing parent folders, so the base path
            // need not exist yet.
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }

            return folderPath;
        }

        public static int NumberOfRoutedUsers
        {
            get
                {
                    var db = new DatabaseHelper();

                    // The count is converted inside the guard and again on its object result,
                    // because Guard returns object.
                    return ConvertHelper.ToInt32(new RetryCounter(new InternalSettings(), null).Guard(e=>ConvertHelper.ToInt32(db.ExecuteValue(
                                    @"SELECT COUNT(*) 
												FROM [USERS]")), false));
                    
                }
        }

        public static int NumberOfActiveRoutedUsers
        {
            get
            {
                var db = new DatabaseHelper();

                return ConvertHelper.ToInt32(new RetryCounter(new InternalSettings(), null).Guard(e=>ConvertHelper.ToInt32(db.ExecuteValue(
                                    @"SELECT COUNT(*) 
												FROM [USERS]
												WHERE Active=-1")), false));

            }
        }

        #region Properties
        /// <summary>
        /// Gets/Sets E-MailAddress
        /// </summary>
        public string EMailAddress
        {
            get
            {
                return _emailAddress;
            }

            set
            {
                _emailAddress = value;
            }
        }


	    /// <summary>
        /// Gets/Sets FolderPath
        /// </summary>
        public string FolderPath
	    {
	        // A stored folder wins. Otherwise the default is recomputed on every read and never
	        // saved into _folderPath, so store keeps writing the empty value.
	        get
	        {
	            if (!String.IsNullOrEmpty(_folderPath))
	                return _folderPath;
	            return GetDefaultFolderPath();
	        }
            set
            {
                _folderPath = value;
            }
        
		}

        /// <summary>
        /// Gets/Sets User ID
        /// </summary>
        public string UserID
		{
			get
			{
				return _userID;
			}

			set
			{
				_userID = value;
			}
		}

        /// <summary>
        /// Gets/Sets First Name
        /// </summary>
        public string FirstName
		{
			get
			{
				return _firstName;
			}

			set
			{
				_firstName = value;
			}
		}

        /// <summary>
        /// Gets/Sets Last Name
        /// </summary>
        public string LastName
		{
			get
			{
				return _lastName;
			}

			set
			{
				_lastName = value;
			}
		}

        /// <summary>
        /// Gets/Sets IsActive
        /// </summary>
        public bool IsActive
		{
			get
			{
				return _isActive;
			}

			set
			{
				_isActive = value;
			}
		}
		
		/// <summary>
        /// Gets/Sets FullName
        /// </summary>
        public string FullName
		{
			get
            {
                // With no stored full name, first and last names are joined with a space, e.g. Ann
                // and Lee give "Ann Lee"; a null part leaves just the other name plus a stray
                // space.
                if (string.IsNullOrEmpty(_fullName))
                    return String.Format("{0} {1}", _firstName, _lastName);
				return _fullName;
			}

			set
			{
				_fullName = value;
			}
		}

        /// <summary>
        /// Gets/Sets OBJECTGUID
        /// </summary>
        public string ObjectGUID
		{
			get
			{
				return _objectGUID;
			}

			set
			{
				_objectGUID = value;
			}
		}

        /// <summary>
        /// Gets/Sets DEFAULTDELIVERYTYPEID
        /// </summary>
        public int DefaultDeliveryTypeID
		{
			get
			{
				return _defaultDeliveryTypeID;
			}

			set
			{
				_defaultDeliveryTypeID = value;
			}
		}

        #endregion

        #region Private Methods

		/// <summary>
		/// Column names must match the USERS table exactly, including the space in "FIRST NAME".
		/// </summary>
		private void load(DataRow row)
        {
            DBHelper.ReadField(out _emailAddress, row["EMAIL"]);
		    DBHelper.ReadField(out _folderPath, row["FOLDER"]);
		    DBHelper.ReadField(out _userID, row["USERID"]);
		    DBHelper.ReadField(out _firstName, row["FIRST NAME"]);
		    DBHelper.ReadField(out _lastName, row["SURNAME"]);
		    DBHelper.ReadField(out _isActive, row["ACTIVE"]);
		    DBHelper.ReadField(out _objectGUID, row["OBJECTGUID"]);
		    DBHelper.ReadField(out _defaultDeliveryTypeID, row["DEFAULTDELIVERYTYPEID"]);
        }

		/// <summary>
		/// Writes the same columns that load reads, so a row round-trips through one object.
		/// </summary>
		private void store(DataRow row)
        {
		    row["EMAIL"] = DBHelper.WriteField(_emailAddress);
		    row["FOLDER"] = DBHelper.WriteField(_folderPath);
		    row["USERID"] = DBHelper.WriteField(_userID);
		    row["FIRST NAME"] = DBHelper.WriteField(_firstName);
		    row["SURNAME"] = DBHelper.WriteField(_lastName);
		    row["ACTIVE"] = DBHelper.WriteField(_isActive);
		    row["OBJECTGUID"] = DBHelper.WriteField(_objectGUID);
		    row["DEFAULTDELIVERYTYPEID"] = DBHelper.WriteField(_defaultDeliveryTypeID);
		}

		private static string escapeSqlValue(string value)
        {
            // null stays null, which string.Format turns into empty text, so the query then
            // compares against ''.
            return value == null ? null : value.Replace("'", "''");
        }

        #endregion

        public void Store()
        {
            var db = new DatabaseHelper();

           new RetryCounter(new InternalSettings(), null).Guard(e=>
            {
                using (IAdoNetUpdater updater = db.Querier.CreateUpdater())
                {
                    // Selecting by user ID lets CheckGetOrAddNewRow update the matching row or add
                    // a new one when none exists.
                    updater.Open(db.ConnectionString, string.Format("SELECT * FROM [USERS] WHERE [UserID]='{0}'", escapeSqlValue(_userID)));

                    DataRow row = updater.CheckGetOrAddNewRow();

                    store(row);
                    // No identity value is read back after the update.
                    updater.Update(IdentityControl.DontGetIdentity);
                }

                // Guard needs a return value; null is returned and ignored.
                return null;
            }, false);
        }
        
    }
}

/*
 * Brings a database's stored schema version, kept in the "DatabaseVersion" row of the
 * InternalSettings table, up to the latest version by running numbered migration steps one at a
 * time. UpgradeDatabase drives the process. doUpgradeDatabase picks the next step by building its
 * method name and invoking it through reflection, then writes the reached version back at once so
 * a rerun resumes after it. handleLocalDBException and handleGlobalDBException count DbExceptions
 * from the steps per stored version and per pass, and decide whether to skip ahead or let the
 * exception escape. A static instance count lets only the sole live converter check the version
 * and run upgrades, so every instance must be disposed to give back its share of that count.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using System.Reflection;
using System.IO;

using Microsoft.Practices.EnterpriseLibrary.Logging;

using AlbeBex.Configurator.DAL.RepositoryInterfaces;
using AlbeBex.Configurator.BLL.ViewModel;
using AlbeBex.Runtime.Code.FaxReplacements;

namespace AlbeBex.Configurator.BLL.Code
{
	/// <summary>
	/// Checks for database migrations and applies the required steps.
	/// </summary>
	internal sealed class UpgradeConverter
		: IDisposable
	{

		/// <summary>
		/// force makes UpgradeDatabase run the before and after hooks on every pass, even when the
		/// stored version is already the latest.
		/// </summary>
		public UpgradeConverter( bool force )
		{
			// The count is raised before the check so this instance counts itself; a value above 1
			// means another converter is still alive and not yet disposed.
			_instanceCount++;

			// Marks that this instance holds one unit of the static count, so Dispose lowers it
			// exactly once.
			_needDecInstanceCount = true;

			_force = force;			

			// _instanceCount was already raised above, so only the sole live instance checks the
			// version. Reading currentDatabaseVersion here also creates the InternalSettings table
			// when it is absent. If this throws, Dispose gives the count back at once, so the next
			// converter checks the version again.
			try
			{
				// With the minimum at 0, only a stored negative version fails this check, for
				// example -1 < 0.
				if( _instanceCount <= 1 && this.currentDatabaseVersion < minimumAllowedDatabaseVersion )
				{
					// Placeholder {0} receives the current version and {1} the minimum, so the
					// argument order follows the placeholders, not the order the values appear in
					// the sentence.
					throw new ApplicationException(
						string.Format(
							"The minimum required database version to upgrade is {1}, but your database version is only {0}."
							, this.currentDatabaseVersion
							, minimumAllowedDatabaseVersion
						)
					);
				}
			}
			catch
			{
				this.Dispose();
				// A bare throw rethrows the original exception with its stack trace after the
				// count has been released.
				throw;
			}
		}

		/// <summary>
		/// An undisposed converter releases its count only when the garbage collector finalizes it.
		/// Until then every later converter sees a count above 1 and skips both the version check
		/// and UpgradeDatabase.
		/// </summary>
		~UpgradeConverter()
		{
			this.Dispose();
		}

		/// <summary>
		/// True when the stored version is below the latest, for example stored 5 against latest 7.
		/// Every access reads the InternalSettings table.
		/// </summary>
		public bool NeedUpgradeDatabase
		{
			get
			{
				return this.CheckNeedUpgradeDatabase( 0 );
			}
		}

		/// <summary>
		/// versionOffset lets the caller test a position past the stored version without writing
		/// it. With stored 5, offset 1 tests 6 &lt; 7 and returns true; offset 2 tests 7 &lt; 7 and
		/// returns false.
		/// </summary>
		public bool CheckNeedUpgradeDatabase( int versionOffset )
		{
			int currentVersion = this.currentDatabaseVersion + versionOffset;

			return currentVersion < latestDatabaseVersion;
		}

		
		/// <summary>
		/// Does nothing unless this is the sole live converter. Each pass runs steps until the
		/// stored version plus the skip offset reaches the latest version. A pass with no counted
		/// DbException ends the retries; otherwise up to MAXLOOPRETRYCOUNT passes run, and the
		/// method then returns without an exception.
		/// </summary>
		public void UpgradeDatabase()
		{
			// only allow to update the database, if this is the parent instance!
			if( _instanceCount <= 1 )
			{
				// Only the per-pass error total is reset on each pass. The per-version counts in
				// _errorCounts carry over, so failures at the same stored version in several
				// passes add up toward MAXERRORCOUNTPERVERSION.
				for( int loopCounter = 0; loopCounter < MAXLOOPRETRYCOUNT; loopCounter++ )
				{
					// init/reset error count
					_totalErrorCount = 0;

					// Read once per pass so the after hook at the end of the pass runs on the same
					// condition as the before hook, even when the steps have since brought the
					// version up to date.
					bool needUpgradeDatabase = this.NeedUpgradeDatabase;

					if( _force || needUpgradeDatabase )
						this.performOneTimeUpdateBefore();

					int versionOffset = 0;
					// Snapshot of the error total before the step loop. Any DbException counted
					// later in this pass leaves the total above it.
					int errorCount = _totalErrorCount;

					// Each iteration runs at most one step. The loop ends once the stored version
					// plus the offset is no longer below the latest version.
					while( this.CheckNeedUpgradeDatabase( versionOffset ) )
					{

						try
						{
							// Starts from the stored version plus the offset, so a positive offset
							// makes doUpgradeDatabase pick a step after the one that failed.
							// Trace: stored 3, step 4 fails and the offset becomes 1. The next
							// call starts from 4, runs step 5 and stores 5. Because an error was
							// counted this pass, the offset rises to 2, and 5 + 2 = 7 ends the
							// loop until the next pass.
							int reachedVersion = this.doUpgradeDatabase(
								currentDatabaseVersion + versionOffset
								, latestDatabaseVersion
							);

							// No error has been counted in this pass, so the offset is reset and
							// progress is recorded. doUpgradeDatabase has normally stored the
							// reached version already, so the assignment below fires only if the
							// stored value is still behind.
							if( _totalErrorCount <= errorCount )
							{
								versionOffset = 0;
								// only set the new version, if any upgrade was successfull
								if( reachedVersion != 0 && reachedVersion > currentDatabaseVersion )
									currentDatabaseVersion = reachedVersion;
							}
							else
								versionOffset++;
						}
						catch( TargetInvocationException tix )
						{
							// Steps run through InvokeMember, so a DbException thrown inside a
							// step arrives wrapped in TargetInvocationException. Only that wrapped
							// kind is counted and skipped; any other inner exception escapes.
							if( tix.InnerException is DbException )
							{
								// When a limit is exceeded, the wrapper itself is rethrown, so
								// callers see a TargetInvocationException whose inner exception is
								// the DbException.
								if( handleLocalDBException( tix.InnerException as DbException ) )
									throw;

								versionOffset++;
							}
							else
								throw;
						}
						catch( DbException dbx )
						{
							// A DbException that arrives unwrapped did not come from a step
							// invoked by reflection. It is counted and skipped under the same
							// limits.
							if( handleLocalDBException( dbx ) )
								throw;

							versionOffset++;
						}
					}

					// Runs at the end of the pass, including passes that skipped failed steps.
					if( _force || needUpgradeDatabase )
						performOneTimeUpdateAfter();


					// A clean pass stops the retries. A pass with counted errors starts another
					// pass, which again begins from the stored version.
					if( _totalErrorCount <= 0 )
						break;
				}
			}
		}

		/// <summary>
		/// Only the first call has any effect: it lowers the static count once. Later calls,
		/// including the one from the finalizer, do nothing.
		/// </summary>
		public void Dispose()
		{
			if( !_disposed )
			{
				_disposed = true;

				if( _needDecInstanceCount )
				{
					_needDecInstanceCount = false;

					_instanceCount--;
				}
			}
		}

		#region constants, value types, static fields

		/// <summary>
		/// Must equal the highest step number, because doUpgradeDatabase looks up
		/// performUpdateToVersionNN for every version up to this value. Adding a step means adding
		/// its method and raising this number together.
		/// </summary>
		static int latestDatabaseVersion{ get{ return 7; } } // latest database version

		/// <summary>
		/// Steps are searched from this value plus one, so step 1 is the first that can run.
		/// </summary>
		static int minimumAllowedDatabaseVersion{ get{ return 0; } } // minimum allowed database version, reachable by upgrade		

		/// <summary>
		/// Returns true when the caller should rethrow. The count is keyed by the stored version
		/// read at the moment of the error, not by the step that failed, and it lasts for this
		/// converter's lifetime across passes. Trace: with stored version 3, failures in five
		/// separate passes raise the count from 1 to 5. The fifth exceeds MAXERRORCOUNTPERVERSION
		/// of 4 and returns true. Below that limit, the per-pass total can still force a rethrow.
		/// </summary>
		bool handleLocalDBException( Exception dbx )
		{
			// An error that stays under both limits produces three log entries: this one, the one
			// in handleGlobalDBException, and the "Ignoring" entry below.
			Logger.Write( dbx, "General", -1, 200, TraceEventType.Error, "Caught DbException while upgrading project." );

			int errorCount;
			// TryGetValue leaves errorCount at 0 for a version not seen before, so the first error
			// for it gives 1.
			_errorCounts.TryGetValue( currentDatabaseVersion, out errorCount );
			errorCount++;

			_errorCounts[ currentDatabaseVersion ] = errorCount;

			if( errorCount > MAXERRORCOUNTPERVERSION )
			{
				Logger.Write(
					dbx
					, "General"
					, -1
					, 205
					, TraceEventType.Error
					, string.Format(
						"Too ({0} of {1} allowed) often caught DbException for upgrading version {2} to {3}. Letting exception pass through now."
						, errorCount
						, MAXERRORCOUNTPERVERSION
						, currentDatabaseVersion
						, currentDatabaseVersion + 1
					)
				);

				return true;
			}

			// Only errors under the per-version limit reach the per-pass total. An error that
			// trips the per-version limit is not added to it.
			if( handleGlobalDBException( dbx ) )
				return true;

			Logger.Write(
				dbx
				, "General"
				, -1
				, 210
				, TraceEventType.Error
				, string.Format(
					"Ignoring  DbException ({0} of {1} allowed times) for upgrading version {2} to {3}. "
					, errorCount
					, MAXERRORCOUNTPERVERSION
					, currentDatabaseVersion
					, currentDatabaseVersion + 1
				)
			);

			// False tells UpgradeDatabase to raise the offset and move past the failed step.
			return false;
		}

		/// <summary>
		/// Counts errors in the current pass. UpgradeDatabase resets _totalErrorCount at each pass
		/// start, so the limit of MAXTOTALERRORCOUNT, 20, applies per pass and the 21st counted
		/// error returns true. UpgradeDatabase also reads this total to tell whether a pass was
		/// clean.
		/// </summary>
		bool handleGlobalDBException( Exception dbx )
		{
			Logger.Write( dbx, "General", -1, 220, TraceEventType.Error, "Caught DbException while upgrading project." );

			_totalErrorCount++;

			if( _totalErrorCount > MAXTOTALERRORCOUNT )
			{
				Logger.Write(
					dbx
					, "General"
					, -1
					, 225
					, TraceEventType.Error
					, string.Format(
						"Maximum total error count reached ({0} of {1} allowed) often caught while upgrading version {2} to {3}. Letting exception pass through now."
						, _totalErrorCount
						, MAXTOTALERRORCOUNT
						, currentDatabaseVersion
						, currentDatabaseVersion + 1
					)
				);

				return true;
			}

			return false;
		}

		/// <summary>
		/// Called at the start of each pass that is forced or that found an upgrade pending, before
		/// any step runs.
		/// </summary>
		void performOneTimeUpdateBefore()
		{
			// do some upgrade operations before the DB update is called
		}

		/// <summary>
		/// Called at the end of each such pass, after the step loop.
		/// </summary>
		static void performOneTimeUpdateAfter()
		{
			// do some upgrade operations after the DB update is executed
		}

		/// <summary>
		/// Backed by the "DatabaseVersion" row of InternalSettings. Every read and write first
		/// ensures the table exists, so each access costs a table lookup and a log entry.
		/// </summary>
		int currentDatabaseVersion
		{
			get
			{
				this.CheckCreateInternalSettingsTable();
				
				// The stored text is converted to an integer, so a value that is not a whole
				// number makes Convert.ToInt32 throw here.
				return Convert.ToInt32( internalSettingViewModel.Repository[ "DatabaseVersion" ].Value );
			}
			set
			{
				this.CheckCreateInternalSettingsTable();

				// Stored as text to match the conversion in the getter, and committed at once so
				// progress survives a later step that fails.
				internalSettingViewModel.Repository[ "DatabaseVersion" ].Value = value.ToString();

				internalSettingViewModel.Repository.SubmitChanges();
			}
		}

		/// <summary>
		/// Runs exactly one step and returns its number: the first version above currentVersion,
		/// searched from minimumAllowedDatabaseVersion + 1 up to latestDatabaseVersion. When
		/// currentVersion is already at or past the latest version, no step runs and 0 is returned.
		/// The latestVersion parameter is only logged; the loop bound comes from
		/// latestDatabaseVersion.
		/// </summary>
		int doUpgradeDatabase( int currentVersion, int latestVersion )
		{
			Logger.Write(
				string.Format(
					"About to upgrade version from {0}, latest version is {1}..."
					, currentVersion
					, latestVersion
				)
				, "General", -1, 230, TraceEventType.Information
			);

			bool doneUpdate = false;
			int reachedVersion = 0;

			// format of performUpdateToVersion is always: performUpdateToVersion\d+ where \d+ is the int of the version
			for( int version = minimumAllowedDatabaseVersion + 1; version <= latestDatabaseVersion; version++ )
			{
				// doneUpdate keeps the loop from running later steps in the same call. For
				// example, currentVersion 4 passes over versions 1 to 4 and runs only 5.
				if( !doneUpdate && currentVersion < version )
				{
					// The two-digit format matches the method names: version 5 gives
					// "performUpdateToVersion05". A version of 100 or more keeps all its digits.
					string perform = string.Format( "performUpdateToVersion{0:00}", version );
					// Instance and NonPublic are needed because the steps are private instance
					// methods. InvokeMember throws MissingMethodException when no method has the
					// built name, and wraps any exception thrown by the step in
					// TargetInvocationException.
					GetType().InvokeMember( perform,
						BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod | BindingFlags.NonPublic
						, null
						, this
						, new object[ 0 ]
					);

					doneUpdate = true;

					// The version is stored right after the step so that a failure later in the
					// pass does not rerun it. When currentVersion includes a skip offset, the
					// reached version is above the stored one and is written here.
					reachedVersion = version;
					// set the new version, to indicate progress for the next run
					if( reachedVersion != 0 && reachedVersion > currentDatabaseVersion )
						currentDatabaseVersion = reachedVersion;
					
				}
			}

			Logger.Write(
				string.Format(
					"Finished upgrading database to version {0}."
					, reachedVersion
				)
				, "General"
				, -1
				, 235
				, TraceEventType.Information
			);

			// 0 means no step ran.
			return reachedVersion;
		}
		#endregion

		#region helpers


		private bool areInternalSettingsAvailable()
		{
			return this.querier.ContainsTable( "InternalSettings" );
		}

		/// <summary>
		/// Creates InternalSettings with a NOT NULL Name and a MEMO Value when the table is
		/// missing. It is checked before every version read or write, so each call logs one of the
		/// two messages below.
		/// </summary>
		public void CheckCreateInternalSettingsTable()
		{
			if( this.areInternalSettingsAvailable() )
			{
				Logger.Write(
					"Internal settings table IS present."
					, "General"
					, -1
					, 240
					, TraceEventType.Information
				);

				return;
			}

			Logger.Write(
				"Internal settings table is NOT present. Creating table now."
				, "General"
				, -1
				, 245
				, TraceEventType.Information
			);

			this.querier.ExecuteNonQuery( @"CREATE TABLE [InternalSettings]
					(
						[Name] NVARCHAR (255) NOT NULL,
						[Value] MEMO
					)"
				, null
			);

			// Making Name the primary key keeps each setting name unique, so the "DatabaseVersion"
			// lookup matches at most one row.
			this.querier.ExecuteNonQuery( @"ALTER TABLE [InternalSettings]
					ADD
					CONSTRAINT [Primary Key] PRIMARY KEY ([Name])"
				, null
			);

		}
		#endregion

		#region migration sequence for database version 01

		/// <summary>
		/// Performs the update to the database version 01.
		/// </summary>
		[Obfuscation( Exclude = true )]
		private void performUpdateToVersion01()
		{
			// Every version read has already ensured the table, so on a normal run this only finds
			// the table present and logs it.
			this.CheckCreateInternalSettingsTable();
		}

		#endregion

		#region migration sequence for database version 02

		/// <summary>
		/// The method name must match the "performUpdateToVersion{0:00}" pattern built in
		/// doUpgradeDatabase, or InvokeMember cannot find it.
		/// </summary>
		[Obfuscation( Exclude = true )]
		private void performUpdateToVersion02()
		{
			// Adds five pattern rules to the fax replacement collection and assigns the collection
			// back through the view model property. Each remark embeds the local time at which its
			// rule was created.
			FaxReplacementCollection faxReplacements = internalSettingViewModel.FaxReplacements;

			FaxReplacement fr = faxReplacements.CreateNewReplacement();
			// As a regular expression, "\+" matches a literal plus sign, which is replaced here
			// with "00".
			fr.Pattern = @"\+";
			fr.Replacement = @"00";
			fr.Flags = @"gi";
			fr.Remarks = string.Format(
				"Automatically generated {0}."
				, DateTime.Now
			);
			faxReplacements.Add( fr );

			fr = faxReplacements.CreateNewReplacement();
			// The caret anchors the match, so "0049" is replaced only at the very start of the
			// text.
			fr.Pattern = @"^0049";
			fr.Replacement = @"0";
			fr.Flags = @"gi";
			fr.Remarks = string.Format(
				"Automatically generated {0}."
				, DateTime.Now
			);
			faxReplacements.Add( fr );

			fr = faxReplacements.CreateNewReplacement();
			// Matches a literal "+49" anywhere in the text.
			fr.Pattern = @"\+49";
			fr.Replacement = @"0";
			fr.Flags = @"gi";
			fr.Remarks = string.Format(
				"Automatically generated {0}."
				, DateTime.Now
			);
			faxReplacements.Add( fr );

			fr = faxReplacements.CreateNewReplacement();
			// A character class of dash, slash, parentheses, square brackets, backslash and
			// braces; each match is replaced with nothing.
			fr.Pattern = @"[\-/\(\)\[\]\\\{\}]";
			fr.Replacement = string.Empty;
			fr.Flags = @"gi";
			fr.Remarks = string.Format(
				"Automatically generated {0}."
				, DateTime.Now
			);
			faxReplacements.Add( fr );

			fr = faxReplacements.CreateNewReplacement();
			// Matches any character that is neither a digit nor a plus sign, so each such
			// character is removed.
			fr.Pattern = @"[^0-9+]";
			fr.Replacement = string.Empty;
			fr.Flags = @"gi";
			fr.Remarks = string.Format(
				"Automatically generated {0}."
				, DateTime.Now
			);
			faxReplacements.Add( fr );

			// Assigning back hands the extended collection to the view model.
			internalSettingViewModel.FaxReplacements = faxReplacements;
		}

		#endregion

		#region migration sequence for database version 03

		[Obfuscation( Exclude = true )]
		private void performUpdateToVersion03()
		{
			// The guard keeps a rerun after a partial failure from adding the column twice.
			// COUNTER makes the new column auto-numbered.
			if( !querier.ContainsTableColumn( "[Routing]", "[ID]" ) )
				querier.ExecuteNonQuery( "ALTER TABLE [Routing] ADD [ID] COUNTER", null );
		}

		#endregion

		#region migration sequence for database version 04

		[Obfuscation( Exclude = true )]
		private void performUpdateToVersion04()
		{
			// Same guard pattern, so a rerun skips a column that is already there.
			if( !querier.ContainsTableColumn( "[Events]", "[Source]" ) )
				querier.ExecuteNonQuery( "ALTER TABLE [Events] ADD [Source] TEXT(250)", null );
		}

		#endregion

		#region migration sequence for database version 05

		[Obfuscation( Exclude = true )]
		private void performUpdateToVersion05()
		{
			// Each column has its own guard, so a rerun after a failure partway adds only the
			// columns still missing.
			if( !querier.ContainsTableColumn( "[Settings]", "[Comments]" ) )
				querier.ExecuteNonQuery( "ALTER TABLE [Settings] ADD [Comments] MEMO", null );

			if( !querier.ContainsTableColumn( "[Settings]", "[Type]" ) )
				querier.ExecuteNonQuery( "ALTER TABLE [Settings] ADD [Type] TEXT(250)", null );
			
			if( !querier.ContainsTableColumn( "[Events]", "[ProcessStartDate]" ) )
				querier.ExecuteNonQuery( "ALTER TABLE [Events] ADD [ProcessStartDate] DATETIME", null );
		}

		#endregion

		#region migration sequence for database version 06

		[Obfuscation( Exclude = true )]
		private void performUpdateToVersion06()
		{
			// content table "Users"
			if( !querier.ContainsTable( "[Users]" ) )
			{
				// The whole Users block runs only while Users is absent, so a database that
				// already has Users keeps its Routing table untouched.
				querier.ExecuteNonQuery
				(
					@"CREATE TABLE [Users] (ID AUTOINCREMENT(1,1), 
		                    UserID varchar(50) NOT NULL,
		                    EMail varchar(100),
		                    [First Name] varchar(50),
		                    Surname varchar(50),
		                    Folder varchar(50),
		                    Active bit,
		                    ObjectGUID varchar(255),
		                    DefaultDeliveryTypeID int,
		                    Primary Key(ID)
                    )",
					null
				);

				// Every Routing row is copied with DefaultDeliveryTypeID set to 1, the ID the
				// first row seeded into a newly created DefaultDeliveryType table receives below.
				querier.ExecuteNonQuery
				(
					@"INSERT INTO [Users] (UserID, EMail, [First Name], Surname, Folder, Active, DefaultDeliveryTypeID) 
                        SELECT UserId, EMail, [First Name], Surname, Folder, Active, 1
                        FROM Routing",
					 null
				);
				
				// Routing is dropped only after its rows have been copied. A rerun from here on
				// skips the block because Users exists.
				querier.ExecuteNonQuery( "DROP TABLE Routing", null );
			}

			// content table "Settings", change column type from TEXT(x) to MEMO
			if( querier.ContainsTable( "[Settings]" ) )
			{
				// Rebuilds Settings through a temporary table: copy out, drop, recreate with the
				// same columns, copy back, drop the temporary table. ID is a plain int key rather
				// than auto-numbered, so the copied IDs are kept. The rebuild runs whenever
				// Settings exists, including on a rerun.
				querier.ExecuteNonQuery( 
					@"CREATE TABLE [TmpSettings] (ID int,
                        Description varchar(255),
                        SettingsValue MEMO,
                        Comments MEMO,
                        Type varchar(250),
                        Primary Key(ID)
                )", null );

				querier.ExecuteNonQuery(
					@"INSERT INTO [TmpSettings] (ID, Description, SettingsValue, Comments, Type)
                        SELECT ID, Description, SettingsValue, Comments, Type
                        FROM Settings", null );

				// Settings is dropped only after its rows are in TmpSettings.
				querier.ExecuteNonQuery( "DROP TABLE Settings", null );

				querier.ExecuteNonQuery(
					@"CREATE TABLE Settings (ID int,
                        Description varchar(255),
                        SettingsValue MEMO,
                        Comments MEMO,
                        Type varchar(250),
                        Primary Key(ID)
                )", null );

				querier.ExecuteNonQuery(
					@"INSERT INTO [Settings] (ID, Description, SettingsValue, Comments, Type)
                        SELECT ID, Description, SettingsValue, Comments, Type
                        FROM TmpSettings", null );

				querier.ExecuteNonQuery( "DROP TABLE TmpSettings", null );
			}

			if( !querier.ContainsTable( "[AvailablePrinters]" ) )
			{
				// These tables are created only when missing and start empty; only
				// DefaultDeliveryType is seeded.
				querier.ExecuteNonQuery(
					@"CREATE TABLE AvailablePrinters(ID AUTOINCREMENT(1,1),
		                    PrinterName varchar(255),
		                    [Comment] varchar(255),
		                    Primary Key(ID)
                    )", null );
			}

			if( !querier.ContainsTable( "[DefaultDeliveryType]" ) )
			{
				querier.ExecuteNonQuery( 
					@"CREATE TABLE DefaultDeliveryType(ID AUTOINCREMENT(1,1),
                        [Type] varchar(255),
		                Primary Key(ID)
                    )", null );

				// AUTOINCREMENT(1,1) starts at 1 and steps by 1, so in a new table these three
				// rows get IDs 1, 2 and 3 in this order.
				querier.ExecuteNonQuery( "INSERT INTO DefaultDeliveryType ([Type]) VALUES ('email')", null );
				querier.ExecuteNonQuery( "INSERT INTO DefaultDeliveryType ([Type]) VALUES ('folder')", null );
				querier.ExecuteNonQuery( "INSERT INTO DefaultDeliveryType ([Type]) VALUES ('both')", null );
			}

			if( !querier.ContainsTable( "[DefaultMetaData]" ) )
			{
				querier.ExecuteNonQuery(
					@"CREATE TABLE DefaultMetaData( ID AUTOINCREMENT(1,1),
		                    Active bit,
		                    Sort int,
		                    AvailablePrinterID int,
		                    RoutingUserID int,
		                    SearchExpression varchar(255),
		                    Command varchar(255),
		                    MetaValue varchar(255),
		                    Primary Key(ID)
                    )", null );
			}

			if( !querier.ContainsTable( "[PrintLog]" ) )
			{
				querier.ExecuteNonQuery( 
					@"CREATE TABLE PrintLog( ID AUTOINCREMENT(1,1),
                        [DateTime] datetime,
                        UserID varchar(255),
                        PrinterID varchar(255),
                        PrinterName varchar(255),
                        PageCount int,
                        Primary Key(ID)
                )", null );
			}

			// doesn't harm, but saves some work in the upgrade converter
			querier.ExecuteNonQuery(
				@"INSERT INTO Settings ( ID, Description, SettingsValue, Comments, Type )
                  SELECT TOP 1 506, 
                    'SysCallerFolder', 
                    '$$WorkingFolders$$\SysCaller', 
                    'Folder path for batch and script files that can be executed after printing.', 
                    'File folders'
                  FROM Settings
                  WHERE NOT Exists (Select * FROM Settings WHERE ID = 506);", null );

			// Like the insert above, each of these selects from Settings itself. TOP 1 yields at
			// most one row, and NOT EXISTS makes it yield none once the ID is present, so reruns
			// add nothing. If Settings has no rows at all, the SELECT yields nothing and no
			// setting is added.
			querier.ExecuteNonQuery(
				@"INSERT INTO Settings ( ID, Description, SettingsValue, Comments, Type )
                  SELECT TOP 1 600, 
                    'ImpersonationUse', 
                    '0', 
                    '1 = Enable impersonation, 0 = Disable impersonation', 
                    'System settings'
                  FROM Settings
                  WHERE NOT Exists (Select * FROM Settings WHERE ID = 600);", null );

			// SettingsValue is left out of this column list, so the new row's value stays NULL,
			// since the rebuilt table declares no default.
			querier.ExecuteNonQuery(
				@"INSERT INTO Settings ( ID, Description, Comments, Type )
                  SELECT TOP 1 601, 
                    'ImpersonationUserName',                     
                    'Name of user for impersonation to store files in a destination path', 
                    'System settings'
                  FROM Settings
                  WHERE NOT Exists (Select * FROM Settings WHERE ID = 601);", null );

			querier.ExecuteNonQuery(
				@"INSERT INTO Settings ( ID, Description, Comments, Type )
                  SELECT TOP 1 602, 
                    'ImpersonationPassword',
                    'Password of impersonate user', 
                    'System settings'
                  FROM Settings
                  WHERE NOT Exists (Select * FROM Settings WHERE ID = 602);", null );

			querier.ExecuteNonQuery(
				@"INSERT INTO Settings ( ID, Description, Comments, Type )
                  SELECT TOP 1 603, 
                    'ImpersonationDomain',
                    'Domain name of impersonate user', 
                    'System settings'
                  FROM Settings
                  WHERE NOT Exists (Select * FROM Settings WHERE ID = 603);", null );

			querier.ExecuteNonQuery(
				@"INSERT INTO Settings ( ID, Description, Comments, Type )
                  SELECT TOP 1 25001, 
                    'SmtpUserName', 
                    'Optional, set username required by your SMTP Server', 
                    'System settings'
                  FROM Settings
                  WHERE NOT Exists (Select * FROM Settings WHERE ID = 25001);", null );

			querier.ExecuteNonQuery(
				@"INSERT INTO Settings ( ID, Description, Comments, Type )
                  SELECT TOP 1 25002, 
                    'SmtpUserPassword', 
                    'Optional, set password required by your SMTP Server', 
                    'System settings'
                  FROM Settings
                  WHERE NOT Exists (Select * FROM Settings WHERE ID = 25002);", null );

			querier.ExecuteNonQuery(
				@"INSERT INTO Settings ( ID, Description, SettingsValue, Comments, Type )
                  SELECT TOP 1 25003, 
                    'SmtpEnableSSL', 
                    '0', 
                    '1 = Enable SSL, 0 = Disable SSL', 
                    'System settings'
                  FROM Settings
                  WHERE NOT Exists (Select * FROM Settings WHERE ID = 25003);", null );
		}

		#endregion

		#region migration sequence for database version 07

		[Obfuscation( Exclude = true )]
		private void performUpdateToVersion07()
		{
			// Same insert-if-absent form as in step 6, so it adds the row only when Settings
			// already has at least one row.
			querier.ExecuteNonQuery(
				@"INSERT INTO Settings ( ID, Description, SettingsValue, Comments, Type )
                  SELECT TOP 1 26000, 
                    'LaunchWizardOnStartup', 
                    '0', 
                    '1 = Enable, 0 = Disable', 
                    'System settings'
                  FROM Settings
                  WHERE NOT Exists (Select * FROM Settings WHERE ID = 26000);", null );

			// Sets setting 25003 to '0' when its value is NULL or anything other than '0' or '1';
			// the values '0' and '1' are left unchanged.
			querier.ExecuteNonQuery( 
				@"UPDATE Settings 
                    SET SettingsValue = '0' 
                    WHERE ID = 25003 AND 
                    ((SettingsValue <> '0' AND SettingsValue <> '1') OR SettingsValue IS NULL);", null);

			if( !querier.ContainsTableColumn( "[DefaultMetadata]", "[Description]" ) )
				querier.ExecuteNonQuery( 
					@"ALTER TABLE [DefaultMetadata] ADD [Description] TEXT(255);", null );

			// A rerun after a failure partway starts the providers afresh, so no row is inserted
			// twice and the providers get the IDs the mappings below name.
			if( querier.ContainsTable( "[MailServiceProviderMapping]" ) )
				querier.ExecuteNonQuery( "DROP TABLE [MailServiceProviderMapping]", null );

			if( querier.ContainsTable( "[MailServiceProvider]" ) )
				querier.ExecuteNonQuery( "DROP TABLE [MailServiceProvider]", null );

			if( !querier.ContainsTable( "[MailServiceProvider]" ) )
			{
				// AUTOINCREMENT(1,1) numbers the providers 1, 2, 3 and on in the order of the
				// inserts below, starting from 1 because the table has just been recreated.
				querier.ExecuteNonQuery(
					@"CREATE TABLE [MailServiceProvider] (ID AUTOINCREMENT(1,1), 
	                    Name varchar(100) NOT NULL,
	                    SmtpServerAddress varchar(100) NOT NULL,
	                    SmtpPort int NOT NULL,
	                    UseSSL bit NOT NULL,
	                    UsernameSuggestionTemplate varchar(100),
                        Primary Key(ID)
                    );", null
				);
			}

			if( !querier.ContainsTable( "[MailServiceProviderMapping]" ) )
			{
				querier.ExecuteNonQuery(
					@"CREATE TABLE [MailServiceProviderMapping] (ID AUTOINCREMENT(1,1), 
	                    MailServiceProviderID int NOT NULL,
	                    AddressProviderString varchar(100) NOT NULL,
                        Primary Key(ID)
                    );", null
				);
			}

			// default mail service provider
			string sMSPSql = @"INSERT INTO MailServiceProvider (Name,SmtpServerAddress,SmtpPort,UseSSL,UsernameSuggestionTemplate) VALUES ";
			// Gmail												
			querier.ExecuteNonQuery( sMSPSql + @"('Gmail','smtp.gmail.com',587,1,'{0}@{1}');", null );
			// WEB.DE FreeMail								
			querier.ExecuteNonQuery( sMSPSql + @"('WEB.DE FreeMail','smtp.web.de',587,1,'{0}');", null );
			// AOL (Germany)								
			querier.ExecuteNonQuery( sMSPSql + @"('AOL (aol.com)','smtp.de.aol.com',587,0,'{0}');", null );
			// AOL (Germany/ free platform)				
			querier.ExecuteNonQuery( sMSPSql + @"('AOL (aim.com & aol.de)','smtp.aim.com',587,0,'{0}');", null );
			// Arcor										
			querier.ExecuteNonQuery( sMSPSql + @"('Arcor','mail.arcor.de',25,1,'{0}');", null );
			// bluewin.ch									
			querier.ExecuteNonQuery( sMSPSql + @"('bluewin.ch','smtpauth.bluewin.ch',587,0,'{0}@{1}');", null );
			// directBOX									
			querier.ExecuteNonQuery( sMSPSql + @"('directBOX','smtp.directbox.com',25,0,'{0}@{1}');", null );
			// GMX											
			querier.ExecuteNonQuery( sMSPSql + @"('GMX','mail.gmx.net',587,1,'{0}@{1}');", null );
			// Hotmail										
			querier.ExecuteNonQuery( sMSPSql + @"('Hotmail','smtp.live.com',587,1,'{0}@{1}');", null );
			// iCloud										
			querier.ExecuteNonQuery( sMSPSql + @"('iCloud','smtp.mail.me.com',587,1,'{0}@{1}');", null );
			// mail.de										
			querier.ExecuteNonQuery( sMSPSql + @"('mail.de','smtp.mail.de',587,1,'{0}@{1}');", null );
			// My Opera Mail								
			querier.ExecuteNonQuery( sMSPSql + @"('My Opera Mail','smtp.myopera.com',587,1,'{0}@{1}');", null );
			// Smart-Mail									
			querier.ExecuteNonQuery( sMSPSql + @"('Smart-Mail','smtp.smart-mail.de',25,0,'{0}@{1}');", null );
			// SX Mail										
			querier.ExecuteNonQuery( sMSPSql + @"('SX Mail','sxmail.de',587,1,'{0}@{1}');", null );
			// Yahoo! Mail									
			querier.ExecuteNonQuery( sMSPSql + @"('Yahoo! Mail','smtp.mail.yahoo.com',587,1,'{0}@{1}');", null );
			// Yahoo! Mail Plus								
			querier.ExecuteNonQuery( sMSPSql + @"('Yahoo! Mail Plus','plus.smtp.mail.yahoo.com',587,1,'{0}');", null );
			// Alice DSL									
			querier.ExecuteNonQuery( sMSPSql + @"('Alice DSL','smtp.alice.de',587,1,'{0}@{1}');", null );
			// Chello										
			querier.ExecuteNonQuery( sMSPSql + @"('Chello','mgate.chello.at',25,0,'{0}');", null );
			// Kabel BW										
			querier.ExecuteNonQuery( sMSPSql + @"('Kabel BW','smtp.kabelbw.de',587,1,'{0}@{1}');", null );
			// Kabel Deutschland							
			querier.ExecuteNonQuery( sMSPSql + @"('Kabel Deutschland','smtp.kabelmail.de',587,1,'{0}@{1}');", null );
			// NetCologne									
			querier.ExecuteNonQuery( sMSPSql + @"('NetCologne','smtp.netcologne.de',587,1,'nc-{0}');", null );
			// O2 Online									
			querier.ExecuteNonQuery( sMSPSql + @"('O2 Online','smtp.o2online.de',587,1,'{0}@{1}');", null );
			// T-Online										
			querier.ExecuteNonQuery( sMSPSql + @"('T-Online','smtp.t-online.com',587,1,'{0}@{1}');", null );
			// Unitymedia									
			querier.ExecuteNonQuery( sMSPSql + @"('Unitymedia','mail.unitybox.de',587,1,'{0}@{1}');", null );
			// Vodafone DSL E-Mail							
			querier.ExecuteNonQuery( sMSPSql + @"('Vodafone DSL E-Mail','smtp.uc.vodafone.de',587,1,'{0}');", null );
			// Vodafone MobileMail							
			querier.ExecuteNonQuery( sMSPSql + @"('Vodafone MobileMail','smtp.email.vodafone.de',587,1,'{0}');", null );
			// 1und1										
			querier.ExecuteNonQuery( sMSPSql + @"('1&1','smtp.1und1.de',587,1,'{0}@{1}');", null );
			// goneo										
			querier.ExecuteNonQuery( sMSPSql + @"('goneo','smtp.goneo.de',465,1,'');", null );
			// Kontent										
			querier.ExecuteNonQuery( sMSPSql + @"('Kontent','smtp.kontent.com',587,0,'');", null );
			// one.com										
			querier.ExecuteNonQuery( sMSPSql + @"('one.com','send.one.com',465,1,'');", null );
			// Strato										
			querier.ExecuteNonQuery( sMSPSql + @"('Strato','smtp.strato.de',587,0,'');", null );
			// Freenet										
			querier.ExecuteNonQuery( sMSPSql + @"('Freenet','smtp.freenet.de',587,1,'{0}@{1}');", null );
			// Yahoo! France								
			querier.ExecuteNonQuery( sMSPSql + @"('Yahoo! (France)','smtp.mail.yahoo.fr',465,1,'{0}@{1}');", null );
			// Orange										
			querier.ExecuteNonQuery( sMSPSql + @"('Orange (France)','smtp.orange.fr',25,0,'{0}@{1}');", null );
			// Wanadoo										
			querier.ExecuteNonQuery( sMSPSql + @"('Wanadoo','smtp.wanadoo.fr',25,0,'{0}@{1}');", null );
			// Neuf Telecom									
			querier.ExecuteNonQuery( sMSPSql + @"('Neuf Telecom','smtp.neuf.fr',25,0,'{0}@{1}');", null );
			// Alice (France)								
			querier.ExecuteNonQuery( sMSPSql + @"('Alice (France)','smtp.alice.fr',25,0,'{0}@{1}');", null );
			// Lycos (France)								
			querier.ExecuteNonQuery( sMSPSql + @"('Lycos Caramail','smtp.lycos.co.uk',25,0,'{0}@{1}');", null );
			// Cegetel										
			querier.ExecuteNonQuery( sMSPSql + @"('Cegetel','smtp.cegetel.net',25,0,'{0}@{1}');", null );
			// Club-Internet								
			querier.ExecuteNonQuery( sMSPSql + @"('Club-Internet','mail.club-internet.fr',25,0,'{0}@{1}');", null );
			// Free											
			querier.ExecuteNonQuery( sMSPSql + @"('Free','smtp.free.fr',25,0,'{0}@{1}');", null );
			// Laposte										
			querier.ExecuteNonQuery( sMSPSql + @"('Laposte','smtp.laposte.net',25,0,'{0}@{1}');", null );
			// Liberty Surf									
			querier.ExecuteNonQuery( sMSPSql + @"('Liberty Surf','mail.libertysurf.fr',25,0,'{0}@{1}');", null );
			// Noos											
			querier.ExecuteNonQuery( sMSPSql + @"('Noos','mail.noos.fr',25,0,'{0}@{1}');", null );
			// Tele 2										
			querier.ExecuteNonQuery( sMSPSql + @"('Tele2','smtp.tele2.fr',25,0,'{0}@{1}');", null );
			// Tiscali (France)								
			querier.ExecuteNonQuery( sMSPSql + @"('Tiscali (France)','smtp.tiscali.fr',25,0,'{0}@{1}');", null );
			// SFR											
			querier.ExecuteNonQuery( sMSPSql + @"('SFR','smtp-auth.sfr.fr',25,0,'{0}@{1}');", null );
			// Bouygues Mail								
			querier.ExecuteNonQuery( sMSPSql + @"('Bouygues Telecom','smtp.bouygtel.fr',25,0,'{0}@{1}');", null );
			// Bouygues Mail								
			querier.ExecuteNonQuery( sMSPSql + @"('Bouygues Telecom bbox','smtp.bbox.fr',25,0,'{0}@{1}');", null );
			// Tin.it										
			querier.ExecuteNonQuery( sMSPSql + @"('Tin','mail.tin.it',25,0,'{0}@{1}');", null );
			// Tim.it										
			querier.ExecuteNonQuery( sMSPSql + @"('Tim.it','mail.poste.tim.it',25,0,'{0}@{1}');", null );
			// Virgilio Mail								
			querier.ExecuteNonQuery( sMSPSql + @"('Virgilio Mail','out.virgilio.it',25,0,'{0}@{1}');", null );
			// Libero										
			querier.ExecuteNonQuery( sMSPSql + @"('Libero','mail.libero.it',25,0,'{0}@{1}');", null );
			// FastWebNet									
			querier.ExecuteNonQuery( sMSPSql + @"('FastWebNet','smtp.fastwebnet.it',25,1,'{0}@{1}');", null );
			// Vodafone (Italy)								
			querier.ExecuteNonQuery( sMSPSql + @"('Vodafone (Italy)','smtp.net.vodafone.it',25,1,'{0}@{1}');", null );
			// Tre.it										
			querier.ExecuteNonQuery( sMSPSql + @"('Tre.it','smtp.tre.it',25,0,'{0}@{1}');", null );
			// Tiscali (Italy)								
			querier.ExecuteNonQuery( sMSPSql + @"('Tiscali (Italy)','smtp.tiscali.it',25,0,'{0}@{1}');", null );
			// Terra (Spain)								
			querier.ExecuteNonQuery( sMSPSql + @"('Terra','smtp.terra.es',25,0,'{0}@{1}');", null );
			// Telefonica (Spain)							
			querier.ExecuteNonQuery( sMSPSql + @"('Telefonica','mailhost.telefonica.net',25,0,'{0}@{1}');", null );
			// Yahoo! (Spain)								
			querier.ExecuteNonQuery( sMSPSql + @"('Yahoo! (Spain)','smtp.mobile.mail.yahoo.com',25,1,'{0}@{1}');", null );

			// default mail service provider mappings since 3.0.1.0
			string sMSPMapSql = @"INSERT INTO MailServiceProviderMapping (MailServiceProviderID,AddressProviderString) VALUES ";

			// Each mapping names a provider by the ID it receives from its position in the insert
			// list above: ID 1 is the first inserted row and ID 8 the eighth. Reordering, adding
			// or removing a provider insert changes which provider every later ID points to.
			// Several strings may share one ID, as the two rows for 1 show.
			querier.ExecuteNonQuery( sMSPMapSql + @"(1,'gmail.com');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(1,'googlemail.com');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(2,'web.de');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(3,'aol.com');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(4,'aim.com');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(4,'aol.de');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(5,'arcor.com');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(6,'bluemail.ch');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(7,'directbox.com');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(8,'gmx.de');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(8,'gmx.at');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(8,'gmx.ch');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(8,'gmx.net');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(8,'gmx.com');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(8,'gmx.tm');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(8,'gmx.info');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(8,'gmx.eu');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(8,'gmx.org');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(8,'gmx.biz');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(9,'hotmail.com');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(9,'hotmail.co.uk');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(9,'hotmail.fr');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(9,'hotmail.de');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(9,'hotmail.it');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(9,'hotmail.al');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(9,'hotmail.es');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(9,'hotmail.co.jp');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(9,'hotmail.co.th');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(9,'hotmail.yu');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(9,'hotmail.ko');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(9,'hotmail.at');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(9,'hotmail.ch');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(9,'live.com');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(9,'live.fr');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(9,'live.de');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(9,'live.ie');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(9,'live.nl');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(9,'live.hk');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(9,'live.co.kr');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(9,'live.it');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(9,'live.be');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(9,'live.at');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(9,'live.cn');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(9,'msn.com');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(9,'windowslive.com');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(10,'me.com');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(10,'icloud.com');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(11,'mail.de');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(12,'myopera.com');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(13,'smart-mail.de');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(14,'sxmail.de');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(14,'ico.to');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(15,'yahoo.de');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(15,'yahoo.com');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(17,'alice.de');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(18,'chello.hu');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(18,'chello.at');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(18,'chello.nl');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(18,'chello.com');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(19,'kabelbw.de');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(20,'kabelmail.de');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(21,'netcologne.de');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(22,'o2mail.de');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(23,'t-online.de');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(24,'unitybox.de');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(25,'vodafone.de');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(27,'1und1.de');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(32,'freenet.de');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(33,'yahoo.fr');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(34,'orange.fr');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(35,'wanadoo.fr');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(36,'neuf.fr');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(37,'aliceadsl.fr');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(37,'alice.fr');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(38,'caramail.com');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(38,'lycos.co.uk');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(39,'cegetel.net');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(39,'cegetel.fr');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(40,'club-internet.net');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(40,'club-internet.fr');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(41,'free.fr');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(42,'laposte.net');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(43,'libertysurf.fr');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(34,'netcourrier.com');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(44,'noos.fr');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(45,'tele2.fr');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(46,'tiscali.fr');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(47,'sfr.fr');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(48,'bouygtel.fr');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(49,'bbox.fr');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(50,'tin.it');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(51,'tim.it');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(52,'virgilio.it');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(53,'libero.it');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(54,'fastwebnet.it');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(55,'vodafone.it');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(56,'tre.it');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(57,'tiscali.it');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(58,'terra.es');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(59,'telefonice.net');", null );
			querier.ExecuteNonQuery( sMSPMapSql + @"(60,'yahoo.es')", null );

           
        }

		#endregion

		#region fields

		/// <summary>
		/// Caps the passes of UpgradeDatabase; another pass starts only while the previous one
		/// counted errors.
		/// </summary>
		const int MAXLOOPRETRYCOUNT = 4; // maximum retry count of the whole set of version ordered updates unless there's no error
		/// <summary>
		/// Compared against counts keyed by stored version, so the fifth error counted at the same
		/// stored version is rethrown.
		/// </summary>
		const int MAXERRORCOUNTPERVERSION = 4; // maximum retry count of only the special current version
		/// <summary>
		/// Applies per pass because the total is reset at each pass start; the 21st error counted
		/// in one pass is rethrown.
		/// </summary>
		const int MAXTOTALERRORCOUNT = 20; // maximum total error count over all versions within one pass

		/// <summary>
		/// Errors counted in the current pass. UpgradeDatabase also compares it with a snapshot to
		/// tell whether the pass is still clean.
		/// </summary>
		int _totalErrorCount = 0;
		/// <summary>
		/// Maps a stored version to the errors counted while it was current. It is never cleared,
		/// so its counts span every pass of this converter.
		/// </summary>
		readonly Dictionary<int, int> _errorCounts = new Dictionary<int, int>();

		/// <summary>
		/// Shared by all converters in the process: raised by each constructor and lowered once per
		/// instance by Dispose or the finalizer.
		/// </summary>
		static int _instanceCount = 0;
		bool _needDecInstanceCount = false;

		readonly bool _force;
		bool _disposed;

        /// <summary>
        /// Source of the InternalSettings rows and of the fax replacement collection used by step
        /// 2; each converter creates its own.
        /// </summary>
        InternalSettingViewModel internalSettingViewModel = new InternalSettingViewModel();

        /// <summary>
        /// Runs the table and column checks and every SQL statement of the steps and of the
        /// InternalSettings setup.
        /// </summary>
        AccessQuerier querier = new AccessQuerier();
		#endregion
	}
}

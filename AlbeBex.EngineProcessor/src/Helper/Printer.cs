/*
 * Maps one row of the AVAILABLEPRINTERS table to a Printer with ID, name and comment.
 * GetPrinterByName reads a row by name and Store writes the object back by ID; both run their
 * database work inside a RetryCounter guard and quote values into SQL by doubling single quotes.
 */
using System;

using AlbeBex.Runtime.Code.ErrorHandling;

using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;
using Zeta.EnterpriseLibrary.Data.Common;
using AlbeBex.Runtime.Code.Settings;

namespace AlbeBex.EngineProcessor.Code.Helper
{
	/// <summary>
	/// Summary description for Printer.
	/// </summary>
	public class Printer
	{
		#region Private fields

		private string _id;
		private string _printerName;
		private string _comment;

		#endregion

		#region Public properties

		public string ID
		{
			get
			{
				return _id;
			}
			set
			{
				_id = value;
			}
		}

		public string PrinterName
		{
			get
			{
				return _printerName;
			}
			set
			{
				_printerName = value;
			}
		}

		public string Comment
		{
			get
			{
				return _comment;
			}
			set
			{
				_comment = value;
			}
		}

		#endregion

		#region Methods

		public static Printer GetPrinterByName(string printerName)
		{
			DatabaseHelper databaseHelper = new DatabaseHelper();
			// A missing row makes the delegate return null, and the as-cast turns a null or
			// non-Printer result into null instead of throwing.
			object result = new RetryCounter(new InternalSettings(), null).Guard(delegate(object e)
			{
				// A null name becomes empty and each ' is doubled, so Room 'A' becomes Room ''A''
				// and stays inside the SQL literal.
				System.Data.DataRow row = databaseHelper.ExecuteRow(
					string.Format(@"SELECT * 
										FROM [AVAILABLEPRINTERS] 
										WHERE PRINTERNAME = '{0}'", (printerName ?? string.Empty).Replace("'", "''")));
				if (row == null)
				{
					return null;
				}

				Printer printer = new Printer();
				printer.load(row);

				return printer;
			}
				, false);
			return result as Printer;
		}

		#endregion

		#region In-/outputs

		/// <summary>
		/// Fills all three fields from the ID, PRINTERNAME and COMMENT columns; store writes the
		/// same columns back.
		/// </summary>
		private void load(System.Data.DataRow row)
		{
			DBHelper.ReadField(out _id, row["ID"]);
			DBHelper.ReadField(out _printerName, row["PRINTERNAME"]);
			DBHelper.ReadField(out _comment, row["COMMENT"]);
		}

		private void store(System.Data.DataRow row)
		{
			row["COMMENT"] = DBHelper.WriteField(_comment);
			row["PRINTERNAME"] = DBHelper.WriteField(_printerName);
			row["ID"] = DBHelper.WriteField(_id);
		}

		public void Store()
		{
			DatabaseHelper databaseHelper = new DatabaseHelper();
			new RetryCounter(new InternalSettings(), null).Guard(delegate(object e)
			{
				using (IAdoNetUpdater updater = databaseHelper.Querier.CreateUpdater())
				{
					// The same quoting as in GetPrinterByName applies to the ID; store then
					// overwrites all three columns of the row CheckGetOrAddNewRow returns, ID
					// included.
					updater.Open(databaseHelper.ConnectionString, string.Format("SELECT * FROM [AVAILABLEPRINTERS] WHERE [ID]='{0}'", (_id ?? string.Empty).Replace("'", "''")));
					System.Data.DataRow row = updater.CheckGetOrAddNewRow();
					this.store(row);
					updater.Update(IdentityControl.KeepIdentity);
				}
				return null;
			}
				, false);
		}

		#endregion
	}
}

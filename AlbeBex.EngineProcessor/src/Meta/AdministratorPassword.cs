/*
 * Holds the administrator password for the bcadminpass token and never prints it: the formatted
 * string shows only a mask, or nothing when no password is set.
 */
using System;

namespace AlbeBex.EngineProcessor.Code.Meta
{
	/// <summary>
	/// Summary description for AdministratorPassword.
	/// </summary>
	public class AdministratorPassword : MetaDataBase, IMetaData
	{
		private string metaValue = String.Empty;

		public override string PostScriptToken
		{
			get { return "bcadminpass"; }
		}

		public override object Value
		{
			get { return this.metaValue; }
			set
			{
				try
				{
					// A non-string value is caught and recorded, keeping the old password; a null
					// value is stored as null.
					this.metaValue = (string)value;
				}
				catch (Exception)
				{
					this.Errorlist.Add("Error while setting Value. Could not convert from object to string");
				}
			}
		}

		public override string GetAsFormattedString()
		{
			if (string.IsNullOrWhiteSpace(metaValue))
				return string.Empty;
			
			return string.Format("{0}: **********", PostScriptToken);
		}

		public override MetaGroup MetaDataGroup
		{
			get
			{
				return MetaGroup.PdfDelivery;
			}
		}
	} // Class

} // NameSPace

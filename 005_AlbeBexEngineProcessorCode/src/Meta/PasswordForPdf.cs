using System;

using AlbeBex.EngineProcessor.Code.PdfProcessing;

namespace AlbeBex.EngineProcessor.Code.Meta
{
	/// <summary>
	/// The password that opens the PDF; executing the token protects the PDF with it.
	/// </summary>
	public class PasswordForPdf : MetaDataBase, IExecutable, IMetaData
	{
		private string metaValue = String.Empty;

		public override string PostScriptToken
		{
			get { return "bcpdfpass"; }
		}

		public override object Value
		{
			get { return this.metaValue; }
			set
			{
				try
				{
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

			// Like the administrator password, the value itself is never written out.
			return string.Format("{0}: **********", PostScriptToken);
		}

		public override MetaGroup MetaDataGroup
		{
			get { return MetaGroup.PdfDelivery; }
		}

		/// <summary>
		/// An empty password leaves the PDF open.
		/// </summary>
		public bool Execute(TokenBag tokenBag, params object[] args)
		{
			if (string.IsNullOrEmpty(this.metaValue))
				return false;

			PdfPasswordProtector.PasswordProtectPdfFile(tokenBag.PdfFileOutputPath, this.metaValue);
			return true;
		}
	}
}

using System.Net.Mail;

namespace AlbeBex.EngineProcessor.Code.Meta
{
	/// <summary>
	/// Summary description for FromEMailAddress.
	/// </summary>
	public class FromEMailAddress : EMailAddressBase, IMetaData
	{
		/// <summary>
		/// Sender address for delivery mails.
		/// </summary>
		public override string PostScriptToken
		{
			get
			{
				return "bcfrommail";
			}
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

namespace AlbeBex.EngineProcessor.Code.Meta
{
	/// <summary>
	/// The PostScript token that declares a generic email address
	/// which gets a support log file.
	/// Multiple entries are supported.
	/// </summary>
	public class SupportJobLogFileReceiverEMailAddress : EMailAddressListBase, IMetaData
	{
		/// <summary>
		/// The list base class lets this token appear several times.
		/// </summary>
		public override string PostScriptToken
		{
			get
			{
				return @"bcloginfo";
			}
		}
	}
}

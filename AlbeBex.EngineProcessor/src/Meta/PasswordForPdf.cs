using AlbeBex.EngineProcessor.Code.PdfProcessing;

namespace AlbeBex.EngineProcessor.Code.Meta
{
	/// <summary>
	/// The password that opens the PDF; executing the token protects the PDF with it. Its value
	/// is handled like the administrator password's and, like it, never written out.
	/// </summary>
	public class PasswordForPdf : AdministratorPassword, IExecutable
	{
		public override string PostScriptToken
		{
			get { return "bcpdfpass"; }
		}

		/// <summary>
		/// An empty password leaves the PDF open.
		/// </summary>
		public bool Execute(TokenBag tokenBag, params object[] args)
		{
			var password = (string)this.Value;
			if (string.IsNullOrEmpty(password))
				return false;

			PdfPasswordProtector.PasswordProtectPdfFile(tokenBag.PdfFileOutputPath, password);
			return true;
		}
	}
}

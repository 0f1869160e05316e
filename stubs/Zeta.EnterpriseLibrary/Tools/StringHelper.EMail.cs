// Stand-in for Zeta.EnterpriseLibrary (not served by NuGet): e-mail address check on strings.
using System;
using System.Net.Mail;

namespace Zeta.EnterpriseLibrary.Tools
{
    public static partial class StringHelper
    {
        /// <summary>True when the text is one e-mail address that System.Net.Mail accepts.</summary>
        public static bool IsValidEMailAddress(this string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return false;
            try
            {
                return new MailAddress(text.Trim()).Address == text.Trim();
            }
            catch (FormatException)
            {
                return false;
            }
        }
    }
}

// Stand-in for Zeta.EnterpriseLibrary (not served by NuGet): string helpers. EncryptString and
// DecryptString are this stand-in's own reversible encoding (AES with a fixed key, Base64 text),
// so stored passwords can be read back.
using System;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace Zeta.EnterpriseLibrary.Tools
{
    public static partial class StringHelper
    {
        private static readonly byte[] salt = Encoding.ASCII.GetBytes("Zeta.EnterpriseLibrary.Tools.StringHelper");

        /// <summary>
        /// Replaces the pattern in the input. Flags: g replaces every match (else the first only),
        /// i ignores case, m is multi-line, s is single-line, x ignores pattern white space.
        /// </summary>
        public static string RXReplace(string input, string pattern, string replacement, string flags)
        {
            flags = flags ?? string.Empty;
            var options = RegexOptions.None;
            if (flags.Contains("i")) options |= RegexOptions.IgnoreCase;
            if (flags.Contains("m")) options |= RegexOptions.Multiline;
            if (flags.Contains("s")) options |= RegexOptions.Singleline;
            if (flags.Contains("x")) options |= RegexOptions.IgnorePatternWhitespace;
            return new Regex(pattern, options).Replace(input, replacement ?? string.Empty, flags.Contains("g") ? -1 : 1);
        }

        /// <summary>The last count characters of the text, or all of it when it is shorter.</summary>
        public static string Right(string text, int count)
        {
            if (text == null || count >= text.Length)
                return text;
            return text.Substring(text.Length - Math.Max(count, 0));
        }

        public static string EncryptString(string text)
        {
            if (string.IsNullOrEmpty(text))
                return string.Empty;
            using (var aes = createAes())
            using (var encryptor = aes.CreateEncryptor())
            {
                var plain = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
            }
        }

        public static string DecryptString(string text)
        {
            if (string.IsNullOrEmpty(text))
                return string.Empty;
            using (var aes = createAes())
            using (var decryptor = aes.CreateDecryptor())
            {
                var cipher = Convert.FromBase64String(text);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }

        private static Aes createAes()
        {
            var aes = Aes.Create();
            using (var key = new Rfc2898DeriveBytes("Zeta.EnterpriseLibrary", salt, 1000))
            {
                aes.Key = key.GetBytes(32);
                aes.IV = key.GetBytes(16);
            }
            return aes;
        }
    }
}

using System;
using System.IO;
using System.Linq;
using System.Text;
using AlbeBex.EngineProcessor.Code.Helper;
using AlbeBex.EngineProcessor.Code.Meta;
using Zeta.EnterpriseLibrary.Common.IO;

namespace AlbeBex.EngineProcessor.Code
{
    /// <summary>
    /// Extracts the tokens from a stream
    /// </summary>
	internal sealed class TokenExtractor
    {
		private string _userName;
		private string _textToSearchIn;
		private readonly FileInfo _filePath;

        /// <summary>
        /// Initializes a new instance of the <see cref="TokenExtractor"/> class using the specified filePath.
        /// </summary>
		/// <param name="userName">The name of the user that possibly will be extracted as token.</param>
        /// <param name="textToSearchIn">The string containing all tokens and their respective values.</param>
		public TokenExtractor(string userName , string textToSearchIn)
        {
			Initialize(userName , textToSearchIn);        
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TokenExtractor"/> class using the specified filePath.
        /// </summary>
        /// <param name="userName">The name of the user that possibly will be extracted as token.</param>
        /// <param name="fileToSearchIn">The FileInfo containing all tokens and their respective values.</param>
        public TokenExtractor(string userName, FileInfo fileToSearchIn)
        {
            string fileContent;
            try
            {
                using (StreamReader reader = new StreamReader(fileToSearchIn.FullName, true))
                {
                    fileContent = reader.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                if (LogManager.Logger != null)
                {
                    LogManager.Logger.Log(string.Format("Could not open file '{0}'.", fileToSearchIn.FullName), string.Empty, LoggingType.Error, ex);
                }
                throw;
            }

            this._filePath = fileToSearchIn;
            Initialize(userName, fileContent);
        }


        /// <summary>
        /// Gets the value of the token.
        /// Since it is not known whether the search string is in the text body between 
        /// the token and the end marker, we allow a little more stuff in between like spaces and such.
        /// So a lot of filtering needs to be done before the actual meta values are properly read.
        /// 
        /// Update 6.2.2008: XML meta-values are read into a byte[] so we cannot treat these as strings
        /// Therefore a special method "GetTokenXMLValue" is used.
        /// </summary>
        /// <param name="startToken">The name using which the value can be identified</param>
        /// <returns></returns>
		public string GetTokenValue(string startToken)
		{
            string metaValue;


            // First, we search for the start token. If there is none found we simply return an empty string as value
            startToken = startToken.TrimEnd(':') + ":";            

			// Only the first occurrence is used; later repeats of the same token are ignored.
			int indexOfStartToken = _textToSearchIn.IndexOf(startToken);


            // check if a value was found
            if (indexOfStartToken < 0)
            {
                return string.Empty;
            }

            // now search for the end token            
            const string endToken = ":bcend";

            // The end marker is searched from the token start, so the value runs to the nearest
            // ":bcend" after it, never one before it.
            int indexOfEndToken = _textToSearchIn.IndexOf(endToken, indexOfStartToken);
            if (indexOfEndToken < 0)
            {
                // Ignore combination if the end token is not found
                LogManager.Logger.Log(string.Format("Found start value '{0}' but could not find end value '{1}' in temporary PS file '{2}'.", startToken, endToken, this._filePath), _userName, LoggingType.Normal);
                return string.Empty;
            }


            // calculate the length of the value between the start and end token and retrieve it            
            indexOfStartToken += startToken.Length;
            string metaValueRaw = _textToSearchIn.Substring(indexOfStartToken, indexOfEndToken - indexOfStartToken);

            string metaValueUnescaped = UnescapeRawText(metaValueRaw);
            
            // All single quotes are removed, so a value can never contain an apostrophe.
            metaValue = metaValueUnescaped.Replace("'", string.Empty);

            LogManager.Logger.Log(string.Format("Meta information  ->  {0}{1}", startToken , metaValue), _userName, LoggingType.Normal);
			return metaValue;
		}


        /// <summary>
        /// Method specialised to read XML values for the use in the Meta tags which have a value of type byte[].        
        /// </summary>
        /// <param name="startToken">The name under which the searched for xml-value can be identified.</param>
        /// <returns></returns>
        public string GetTokenXMLValue(string startToken)
        {
            string metaValue;


            // First, we search for the start token. If there is none found we simply return an empty string as value
            startToken = startToken.TrimEnd(':') + ":";           

            int indexOfStartToken = _textToSearchIn.IndexOf(startToken);


            // check if a value was found
            if (indexOfStartToken < 0)
            {
                return string.Empty;
            }

            // now search for the end token            
            const string endToken = ":bcend";
            
            int indexOfEndToken = _textToSearchIn.IndexOf(endToken, indexOfStartToken);
            if (indexOfEndToken < 0)
            {
                // Ignore combination if the end token is not found
                LogManager.Logger.Log(string.Format("Found start value '{0}' but could not find end value '{1}' in temporary PS file '{2}'.", startToken, endToken, this._filePath), _userName, LoggingType.Normal);
                return string.Empty;
            }


            // calculate the length of the value between the start and end token and retrieve it 
            indexOfStartToken += startToken.Length;
            string metaValueRaw = _textToSearchIn.Substring(indexOfStartToken, indexOfEndToken - indexOfStartToken);


            string metaValueUnescaped = UnescapeRawText(metaValueRaw);
            metaValue = metaValueUnescaped.Replace("'", string.Empty);


            LogManager.Logger.Log(string.Format("Meta information  ->  {0}{1}", startToken, metaValue), _userName, LoggingType.Normal);
            return metaValue;
        }


        /// <summary>
        /// Utility method used to check if the metaTags contain metatags of type ValueByte[].
        /// </summary>
        /// <returns>true if xml meta tags exist otherwise false.</returns>
        public bool HasTokenXMLValue()
        {
            // True when any "bcxml_" prefix appears anywhere in the text, not only in a full token
            // with an end marker.
            const string xmlTokenStart = "bcxml_";

            int indexOfStartToken = _textToSearchIn.IndexOf(xmlTokenStart);

            // check if a value was found
            if (indexOfStartToken < 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }



        /// <summary>
        /// For internal testing
        /// </summary>
        public string TextToSearchIn
        {
            get { return this._textToSearchIn; }
        }



        /// <summary>
        /// Un(escapes) a text
        /// </summary>
        /// <param name="text">Text to be unescaped</param>
        /// <returns></returns>
        public static string UnescapeRawText(string text )          
        {
            // these are german characters. These need to be surrounded by () so they will appear in the ps-file (when it comes to compression)
            // however these are decompressed (i.e. escaped characters are removed while reading the file) again by ghostscript.
            

            text = text.Replace(@"\344", "ä");
            text = text.Replace(@"\366", "ö");
            text = text.Replace(@"\374", "ü");
            text = text.Replace(@"\304", "Ä");
            text = text.Replace(@"\326", "Ö");
            text = text.Replace(@"\334", "Ü");
            text = text.Replace(@"\337", "ß");

            return text;            
        }


        /// <summary>
        /// Copies the source file to a new temporary file.
        /// </summary>
        /// <param name="removeMetaTagsFromPrintout">Whether meta tags should be removed from the printout.</param>
        /// <param name="sourceFilePath">The source file path.</param>
        /// <returns></returns>
        public static FileInfo RemoveBCTokens(bool removeMetaTagsFromPrintout, FileInfo sourceFilePath)
        {
            FileInfo fileToProcessPath = new FileInfo(PathHelper.Combine(Path.GetTempPath(), Guid.NewGuid() + sourceFilePath.Extension));

            try
            {
                string text;

                // read the original file into a buffer
                using (StreamReader reader = new StreamReader(sourceFilePath.FullName, Encoding.GetEncoding(28591), false))
                {
                    // Read and written as ISO-8859-1, which maps every byte to one character and
                    // back, so the copy keeps the bytes of the source whatever its encoding.
                    text = reader.ReadToEnd();
                    reader.Close();
                }


                // delete the file if it still exists
                SafeFileOperations.SafeDeleteFile(fileToProcessPath.FullName);

                // now write the file 
                using (StreamWriter writer = new StreamWriter(fileToProcessPath.FullName, false, Encoding.GetEncoding(28591)))
                {
                    writer.Write(text);
                    writer.Close();
                }

                return fileToProcessPath;
            }
            catch (Exception)
            {
                // if there is an error delete the file if it still exists
                SafeFileOperations.SafeDeleteFile(fileToProcessPath.FullName);

                throw; // pass on exception
            }
        }

		#region Private Methods
		/// <summary>
		/// Reinitializes the class.
		/// </summary>
        /// <param name="userName">The name of the user that possibly will be extracted as token.</param>
        /// <param name="textToSearchIn">The string containing all tokens and their respective values.</param>
		private void Initialize(string userName , string textToSearchIn)
        {			
			_userName		= userName;
			_textToSearchIn = textToSearchIn;
		}
		#endregion
	}
}

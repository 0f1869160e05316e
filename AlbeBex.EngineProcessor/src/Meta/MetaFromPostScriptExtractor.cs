/*
 * Scans PostScript text for embedded tokens shaped like bcname:value:bcend and turns each one that
 * MetaDataFactory recognizes into an IMetaData object marked as coming from PostScript. The scan
 * finds candidate names, AddFoundBcMetaData creates and fills the object, and
 * SeparateValueFromBcToken cuts out the value. All results collect in one instance field, so
 * repeated scans on the same object also return earlier results.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using AlbeBex.EngineProcessor.Code.Helper;

namespace AlbeBex.EngineProcessor.Code.Meta
{
    public class MetaFromPostScriptExtractor
    {
        private List<IMetaData> createdMetaData = new List<IMetaData>();

        public List<IMetaData> GetMetaDataFromPostScript(string Ps)
        {
            if (string.IsNullOrWhiteSpace(Ps.Trim()))
            {
                return createdMetaData;
            }

            int startIndex = -1;
            int endIndex = 0;
            int endIndexCmdToken = 0;

            string foundBcCommand = string.Empty;
            string foundBcToken = string.Empty;

            try
            {
                do
                {
                    // The search resumes one character after the previous "bc", so text inside an
                    // already matched token is scanned again.
                    ++startIndex;
                    startIndex = Ps.IndexOf("bc", startIndex);
                    if (startIndex < 0)
                    {
                        break;
                    }

                    endIndex = Ps.IndexOf(":", startIndex);
                    // A name must be 1 to 26 characters long, counting the "bc" prefix. A missing
                    // colon gives a negative length and is skipped here too.
                    if ((endIndex - startIndex) > 26 || (endIndex - startIndex) < 1)
                    {
                        continue;
                    }

                    foundBcCommand = Ps.Substring(startIndex, (endIndex - startIndex));

                    // For "bccallbot:tool.exe;30:bcend" the name is "bccallbot", and the whole
                    // token runs through the end of ":bcend".
                    if (foundBcCommand.Contains(' '))
                    {
                        continue;
                    }

                    endIndexCmdToken = Ps.IndexOf(":bcend", startIndex);

                    // If no ":bcend" follows this position, no later candidate can have one
                    // either, so the whole scan stops.
                    if (endIndexCmdToken < 0 || endIndexCmdToken < startIndex)
                    {
                        break;
                    }

                    foundBcToken = Ps.Substring(startIndex, ((endIndexCmdToken - startIndex) + ":bcend".Length));

                    AddFoundBcMetaData(foundBcCommand, foundBcToken);
                }

                while (startIndex >= 0);
            }
            catch (Exception)
            {
                // The error is logged and then rethrown, so the caller still sees the failure.
                LogManager.Logger.Log("Error while scanning document for metadata", LoggingType.Information);
                throw;
            }

            return createdMetaData;
        }

        private void AddFoundBcMetaData(string foundBcCommand, string completeFoundBcToken)
        {
            // When the factory returns null, the candidate is dropped silently.
            IMetaData metadata = MetaDataFactory.CreateMeta(foundBcCommand);
            
            if (metadata != null)
            {
                metadata.Value = SeparateValueFromBcToken(completeFoundBcToken);
                metadata.Source = "PostScript";
                createdMetaData.Add(metadata);
            }
        }

        private string SeparateValueFromBcToken(string completeFoundBcToken)
        {
            int endOfBegin = completeFoundBcToken.IndexOf(':');
            // The value lies between the first colon and the closing ":bcend", so
            // "bccallbot:tool.exe;30:bcend" yields "tool.exe;30", and colons inside the value are
            // kept.
            int startOfEnd = completeFoundBcToken.LastIndexOf(":bcend");
            return completeFoundBcToken.Substring(endOfBegin + 1, startOfEnd - endOfBegin - 1);
        }
    }
}

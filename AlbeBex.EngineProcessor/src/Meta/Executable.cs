/*
 * Holds the list of executables named by a bccallbot metadata entry and starts each one for a
 * finished PDF. The Value setter accepts either a ready List<ExecutableFile> or a "name;timeout"
 * string, which becomes a one-item list. The getter drops repeated file names before returning the
 * list. Validate checks names and timeouts. Execute passes the PDF path, user, printer and an
 * optional XML sidecar, quoted, to each file in the configured caller folder, and records failures
 * in errors instead of throwing, except when that folder is missing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using AlbeBex.EngineProcessor.Code.Helper;

namespace AlbeBex.EngineProcessor.Code.Meta
{
    public class Executable : MetaDataBase, IExecutable
    {
        #region Private Members

        /// <summary>
        /// Stays null until Value is set successfully; the formatting and validation loops treat
        /// null as an empty list.
        /// </summary>
        private List<ExecutableFile> metaValue;

        #endregion

        #region Override Properties

        public override string PostScriptToken
        {
            get
            {
                return "bccallbot";
            }
        }

        public override object Value
        {
            get
            {
                // Deduplicates the stored list in place on every read, so the caller gets the same
                // list object with repeated file names removed.
                TryRemoveDuplicate();
                return metaValue;
            }
            set
            {
                try
                {
                    metaValue = GetListFromValue(value);
                }
                catch (Exception ex)
                {
                    // On a failed conversion, such as a value that is neither a list nor a string,
                    // the previous list is kept and only an error is recorded.
                    errors.Add("Could not convert '" + value + "' to a List<ExecutableFile>: " + ex.Message);
                }
            }
        }

        public override MetaGroup MetaDataGroup
        {
            get { return MetaGroup.PdfDelivery; }
        }

        #endregion

        #region Public Methods

        public override string GetAsFormattedString()
        {
            var sb = new StringBuilder();
            foreach (var file in metaValue ?? new List<ExecutableFile>())
            {
                // One CRLF-terminated line per file, for example "bccallbot: " followed by the
                // file's own string form.
                sb.AppendFormat("{0}: {1}\r\n", PostScriptToken, file);
            }
            return sb.ToString();
        }

        #endregion

        #region Protected Methods
      
        private List<ExecutableFile> GetListFromValue(object value)
        {
            var callbotList = value as List<ExecutableFile>;

            if (callbotList == null)
            {
                var str = value as string;
                if (str == null)
                    throw new ArgumentException(string.Format("Cannot create Execute Meta from Value '{0}'", value));

                // Split always returns at least one element, so the file name is always set;
                // "tool.exe;30" gives FileName "tool.exe" and Timeout 30, and any text after a
                // second ';' is ignored.
                var values = str.Split(new[] { ';' });
                ExecutableFile item = new ExecutableFile {FileName = null, Timeout = null};

                if (values.Length >= 1)
                    item.FileName = values[0];

                int timeout;
                // With no second segment the timeout stays null, which Execute reads as "start and
                // do not wait".
                if (values.Length >= 2 && !string.IsNullOrWhiteSpace(values[1]))
                {
                    // A non-numeric timeout sets no timeout, so the executable is not waited for.
                    if (int.TryParse(values[1], out timeout))
                        item.Timeout = timeout;
                }

                callbotList = new List<ExecutableFile>();
                callbotList.Add(item);
            }
            return callbotList;
        }

        public override List<string> Validate()
        {
            base.Validate();
            // Validate reports one error for each invalid character found, not one per name.
            var invalidFileNameChars = Path.GetInvalidFileNameChars();
            foreach (var executable in metaValue ?? new List<ExecutableFile>())
            {                

                foreach (char item in invalidFileNameChars)
                {
                    if (executable.FileName.Contains(item))
                    {
                        errors.Add(string.Format("Executable file name contains the invalid character '{0}'.", item));
                    }
                }
                // The extension and timeout checks run only while no error has been recorded yet,
                // including errors from earlier entries, the setter or base validation.
                if (!errors.Any())
                {
                    if (!Path.HasExtension(executable.FileName))
                    {
                        errors.Add("Executable file name has no file extension.");
                    }
                    if (executable.Timeout != null && executable.Timeout < 0)
                    {
                        errors.Add("The timeout value for executable file can not be negative.");
                    }
                }

            }
            return Errorlist;
        }

        /// <summary>
        /// Removes Executables with same filename from value
        /// </summary>
        private void TryRemoveDuplicate()
        {
            try
            {
                // Each pass removes the first entry whose name occurs more than once and restarts,
                // because the list cannot be changed while it is being enumerated. For [A1, B, A2]
                // the first pass drops A1 and the second pass finds nothing, leaving [B, A2], so
                // the last entry with a given name survives.
                List<ExecutableFile> removeList = new List<ExecutableFile>();
                bool removalDone = true;
                while (removalDone)
                {
                    removalDone = false;
                    foreach (var file in metaValue)
                    {
                        var num = 0;
                        foreach (var innerFile in metaValue)
                        {
                            if (file.FileName == innerFile.FileName)
                            {
                                num++;
                            }
                        }
                        if (num > 1)
                        {
                            removeList.Add(file);
                            removalDone = true;
                            break;
                        }
                    }
                    foreach (var remove in removeList)
                    {
                        metaValue.Remove(remove);
                    }
                    removeList.Clear();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Quotes a value so that standard Windows argument parsing reads it back as one argument,
        /// even if it contains spaces, quotes or backslashes.
        /// </summary>
        private static string QuoteArgument(string value)
        {
            var sb = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in value)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                // Backslashes count only when they precede a quote: for a\"b the single backslash
                // before the quote becomes three, giving "a\\\"b". Elsewhere they are copied
                // unchanged.
                sb.Append('\\', c == '"' ? backslashes * 2 + 1 : backslashes);
                sb.Append(c);
                backslashes = 0;
            }
            // Trailing backslashes are doubled so that the closing quote is not escaped, for
            // example C:\dir\ becomes "C:\dir\\".
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }

        #endregion

        #region IExecutable implementation

        /// <summary>
        /// Always returns true. Problems with individual executables are logged, added to errors
        /// and to the token bag's error collection, and the loop moves on to the next file.
        /// </summary>
        public bool Execute(TokenBag tokenBag, params object[] args)
        {
            // check if the executables folder exists
            var callerDirectory = tokenBag.ProcessorSettings.SysCallerFolderPath;
            if (!callerDirectory.Exists)
            {
                throw new DirectoryNotFoundException("Executables folder not found: '" + callerDirectory.FullName + "'. Please run configurator to set the Executables folder.");
            }

            // The arguments are positional: PDF path, then user name, printer name and XML path. A
            // null user name therefore shifts the printer name into the second position.
            var commandLine = new StringBuilder(QuoteArgument(tokenBag.PdfFileOutputPath.FullName));
            if (tokenBag.UserName != null)
            {
                commandLine.Append(" " + QuoteArgument(tokenBag.UserName));
            }

            if (tokenBag.PrinterName != null)
            {
                commandLine.Append(" " + QuoteArgument(tokenBag.PrinterName));
            }
            
            // This is the sidecar for the same PDF with its extension swapped, for example
            // report.pdf becomes report.xml. It is passed only if it exists.
            var xmlFilename = Path.ChangeExtension(tokenBag.PdfFileOutputPath.FullName, "xml");
            if (File.Exists(xmlFilename))
            {
                commandLine.Append(" " + QuoteArgument(xmlFilename));
            }

            foreach (var executable in metaValue)
            {
                // File names are resolved relative to the caller folder, and each process runs
                // with that folder as its working directory.
                var exeFile = Path.Combine(callerDirectory.FullName, executable.FileName);
                if (File.Exists(exeFile))
                {
                    try
                    {
                        var startInfo = new System.Diagnostics.ProcessStartInfo(exeFile);
                        startInfo.WorkingDirectory = Path.GetDirectoryName(exeFile);
                        if (commandLine != null)
                        {
                            startInfo.Arguments = commandLine.ToString();
                        }
                        using (var process = System.Diagnostics.Process.Start(startInfo))
                        {
                            // A positive timeout is in seconds, so 30 waits up to 30000 ms. A
                            // timeout of zero or less waits int.MaxValue ms, and a null timeout
                            // does not wait at all.
                            if (executable.Timeout != null)
                                process.WaitForExit(executable.Timeout <= 0 ? int.MaxValue : (int)executable.Timeout * 1000);
                        }

                        // Skips the not-found reporting below, which runs only when the file is
                        // missing.
                        continue;
                    }
                    catch (Exception ex)
                    {
                        LogManager.Logger.Log(ex.ToString(), LoggingType.Information);
                        errors.Add(ex.ToString());
                        tokenBag.MetadataErrorCollection.Add(new MetaDataError(PostScriptToken, ex.ToString()));
                        continue;
                    }
                }

                LogManager.Logger.Log(string.Format("Executable file does not exist: '{0}' .", exeFile), LoggingType.Information);
                errors.Add(string.Format("Executable file does not exist: '{0}' .", exeFile));
                tokenBag.MetadataErrorCollection.Add(new MetaDataError(PostScriptToken, string.Format("Executable file does not exist: '{0}' ", exeFile)));
            }
            return true;
        }

        #endregion
    }
}

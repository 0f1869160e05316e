using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using AlbeBex.EngineProcessor.Code.CoreProcessing;
using AlbeBex.EngineProcessor.Code.Helper;
using AlbeBex.EngineProcessor.Code.Meta;
using AlbeBex.EngineProcessor.Code.PdfProcessing;
using AlbeBex.EngineProcessor.Code.Rules;
using Zeta.EnterpriseLibrary.Common.IO;

namespace AlbeBex.EngineProcessor.Code
{
    /// <summary>
    /// The metadata of the job being processed, by token: first the default rules of the
    /// database, then the tokens of the job, which replace a rule's value for the same token.
    /// A token that fails its validation is left out and recorded in MetadataErrorCollection.
    /// </summary>
    public sealed class TokenBag
    {
        /// <summary>
        /// The environment variable that names the printer queue of the job, as the print system
        /// sets it for the programs it starts.
        /// </summary>
        public const string PrinterNameVariable = "PRINTER";

        private readonly Dictionary<string, IMetaData> _metadataCollection = new Dictionary<string, IMetaData>(StringComparer.OrdinalIgnoreCase);
        private readonly List<MetaDataError> _metadataErrorCollection = new List<MetaDataError>();

        public Dictionary<string, IMetaData> MetadataCollection
        {
            get { return _metadataCollection; }
        }

        public List<MetaDataError> MetadataErrorCollection
        {
            get { return _metadataErrorCollection; }
        }

        public string UserName { get; private set; }

        /// <summary>
        /// The printer queue the job was printed on, or null when unknown.
        /// </summary>
        public string PrinterName { get; private set; }

        public ProcessorSettings ProcessorSettings { get; private set; }

        public FileInfo PdfFileOutputPath { get; set; }

        /// <summary>
        /// True when a recipient of the job is a fax number.
        /// </summary>
        public bool IsFax { get; set; }

        public string EMailSubjectForFax
        {
            get { return GetMetaData<string>(new EMailSubject().PostScriptToken); }
        }

        public string EMailBodyForFax
        {
            get { return GetMetaData<string>(new EMailBody().PostScriptToken); }
        }

        /// <summary>
        /// Only gives the settings to the token objects, for the Configurator's checks of rules.
        /// </summary>
        public void InitTokenBagForAbusingByConfigurator(ProcessorSettings settings)
        {
            clear();
            ProcessorSettings = settings;
        }

        public void InitTokenBag(string userName, FileInfo postScriptFilePath, ProcessorSettings settings, DatabaseHelper databaseHelper)
        {
            clear();
            UserName = userName;
            ProcessorSettings = settings;
            PrinterName = Environment.GetEnvironmentVariable(PrinterNameVariable);
            if (string.IsNullOrEmpty(PrinterName))
                PrinterName = null;

            // The rules' search expressions are matched against the text of the job, read from
            // a PDF made for this alone.
            var textPdfFilePath = new FileInfo(PathHelper.Combine(settings.TemporaryFolderPath.FullName, Guid.NewGuid() + ".pdf"));
            var pdfContent = PdfHandling.GetTextFromPdf(textPdfFilePath, postScriptFilePath);
            new RulesProcessor(this, databaseHelper, PrinterName, UserName, pdfContent).ProcessRules();

            // Tokens of the job: a token that is repeated joins its values when it holds a list,
            // otherwise its first occurrence counts.
            var postScriptText = TokenExtractor.UnescapeRawText(new TokenExtractor(userName, postScriptFilePath).TextToSearchIn);
            var jobMetadata = new Dictionary<string, IMetaData>(StringComparer.OrdinalIgnoreCase);
            foreach (var metaData in new MetaFromPostScriptExtractor().GetMetaDataFromPostScript(postScriptText))
            {
                IMetaData earlier;
                if (!isValid(metaData))
                    continue;
                if (!jobMetadata.TryGetValue(metaData.PostScriptToken, out earlier))
                    jobMetadata.Add(metaData.PostScriptToken, metaData);
                else if (earlier.Value is IList && metaData.Value is IList)
                    earlier.Value = join((IList)earlier.Value, (IList)metaData.Value);
            }

            foreach (var metaData in jobMetadata.Values)
                _metadataCollection[metaData.PostScriptToken] = metaData;

            IsFax = new[] { new ReceiverEMailAddresses().PostScriptToken, new CcToEMailAddress().PostScriptToken, new BccToEMailAddress().PostScriptToken }
                .SelectMany(token => GetMetaData<List<ErrorTolerantMailAddress>>(token) ?? new List<ErrorTolerantMailAddress>())
                .Any(address => address.IsFax);
        }

        public IMetaData GetMeta(string postScriptToken)
        {
            IMetaData metaData;
            return postScriptToken != null && _metadataCollection.TryGetValue(postScriptToken, out metaData) ? metaData : null;
        }

        /// <summary>
        /// The value of the token, or the type's default when the token is missing or holds a
        /// value of another type.
        /// </summary>
        public T GetMetaData<T>(string postScriptToken)
        {
            var metaData = GetMeta(postScriptToken);
            if (metaData == null)
                return default(T);

            var value = metaData.Value;
            return value is T ? (T)value : default(T);
        }

        /// <summary>
        /// Sets the token, replacing an earlier value, unless it fails its validation.
        /// </summary>
        public void SetMeta(string postScriptToken, IMetaData metaData)
        {
            if (isValid(metaData))
                _metadataCollection[postScriptToken] = metaData;
        }

        public bool GetRemoveMetaFromPrintout()
        {
            return ProcessorSettings.RemoveMetaTagsFromPrintout;
        }

        /// <summary>
        /// Runs the executable tokens on the PDF, PDF processing before delivery. The password
        /// locks the PDF last, so printouts and programs get it open and mail and folders locked.
        /// A failure is recorded as a metadata error and the other tokens still run.
        /// </summary>
        public void Execute()
        {
            foreach (var executable in _metadataCollection.Values.OfType<IExecutable>().OrderBy(metaData => metaData.MetaDataGroup).ThenBy(metaData => metaData is PasswordForPdf).ToList())
            {
                try
                {
                    executable.Execute(this);
                }
                catch (Exception ex)
                {
                    LogManager.Logger.Log(string.Format("Could not execute token '{0}'.", executable.PostScriptToken), UserName, LoggingType.Normal, ex);
                    _metadataErrorCollection.Add(new MetaDataError(executable.PostScriptToken, ex.Message));
                }
            }
        }

        /// <summary>
        /// A fax number has no '@' and holds digits with at most the characters of a written
        /// phone number, e.g. "+49 (89) 123-45".
        /// </summary>
        public static bool IsFaxNumber(string value)
        {
            return !string.IsNullOrWhiteSpace(value)
                && Regex.IsMatch(value.Trim(), @"^\+?[0-9 \-/().\[\]{}\\]+$")
                && value.Any(char.IsDigit);
        }

        private bool isValid(IMetaData metaData)
        {
            List<string> errors;
            try
            {
                errors = metaData.Validate() ?? new List<string>();
            }
            catch (Exception ex)
            {
                errors = new List<string> { ex.Message };
            }

            foreach (var error in errors.ToList())
                _metadataErrorCollection.Add(new MetaDataError(metaData.PostScriptToken, error));

            return !errors.Any();
        }

        private static IList join(IList first, IList second)
        {
            var joined = (IList)Activator.CreateInstance(first.GetType());
            foreach (var item in first)
                joined.Add(item);
            foreach (var item in second)
                joined.Add(item);
            return joined;
        }

        private void clear()
        {
            _metadataCollection.Clear();
            _metadataErrorCollection.Clear();
            UserName = null;
            PrinterName = null;
            PdfFileOutputPath = null;
            IsFax = false;
        }
    }
}

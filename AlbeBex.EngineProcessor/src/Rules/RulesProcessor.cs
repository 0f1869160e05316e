/*
 * Collects rule-based metadata from the database and writes it into a TokenBag. ProcessRules reads
 * eight rule sets through DefaultMetadataSettings. The first four (default, printer, user, printer
 * plus user) have no search expression. The next four have one and keep only rows that
 * SearchStringToPdfValidator matches against the PDF text given to the constructor. Each row's
 * Command becomes an IMetaData via MetaDataFactory and gets the row's MetaValue and the source
 * "Rules". It is then handed to TokenBag.SetMeta under its PostScript token. swapMetadataList
 * carries each set from the getters to its loop.
 */
namespace AlbeBex.EngineProcessor.Code.Rules
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using HelperObjects;
    using EngineProcessor.Code.Meta;
    using Helper;

    public class RulesProcessor
    {
        private TokenBag tokenBag;
        private DefaultMetadataSettings defaultMetadataSetting;
        /// <summary>
        /// Reused for every step of ProcessRules and cleared before each getter call, which is why
        /// the null-name getters yield an empty list there.
        /// </summary>
        private List<IMetaData> swapMetadataList = new List<IMetaData>();
        private string printerName;
        private string userName;

        private SearchStringToPdfValidator searchStringValidator;

        /// <summary>
        /// printerName and userName may be null, which skips the printer, user and combined rule
        /// sets; pdfContent feeds the search-expression matching.
        /// </summary>
        public RulesProcessor(TokenBag tokenBag, DatabaseHelper databaseHelper, string printerName, string userName, string pdfContent)
        {
            if (tokenBag == null)
            {
                throw new ArgumentNullException("tokenBag");
            }

            if (databaseHelper == null)
            {
                throw new ArgumentNullException("databaseHelper");
            }

            this.tokenBag = tokenBag;
            this.printerName = printerName;
            this.userName = userName;
            this.defaultMetadataSetting = new DefaultMetadataSettings(databaseHelper);
            this.searchStringValidator = new SearchStringToPdfValidator(pdfContent);
        }

        public void ProcessRules()
        {
            // Order matters: each set reaches SetMeta after those before it, so for a shared token
            // the more specific or search-expression set is written last.
            this.swapMetadataList = GetDefaultMetadata(true);
            foreach (var metaData in this.swapMetadataList)
            {
                this.tokenBag.SetMeta(metaData.PostScriptToken, metaData);
            }

            this.swapMetadataList.Clear();
            // With printerName null, GetPrinterMetaData returns the list just cleared above, so
            // this loop sets nothing.
            this.swapMetadataList = GetPrinterMetaData(true, printerName);
            foreach (var metaData in this.swapMetadataList)
            {
                this.tokenBag.SetMeta(metaData.PostScriptToken, metaData);
            }

            this.swapMetadataList.Clear();
            this.swapMetadataList = GetUserMetaData(true, userName);
            foreach (var metaData in this.swapMetadataList)
            {
                this.tokenBag.SetMeta(metaData.PostScriptToken, metaData);
            }

            this.swapMetadataList.Clear();
            this.swapMetadataList = GetPrinterAndUserMetaData(true, printerName, userName);
            foreach (var metaData in this.swapMetadataList)
            {
                this.tokenBag.SetMeta(metaData.PostScriptToken, metaData);
            }
            
            this.swapMetadataList.Clear();
            this.swapMetadataList = GetDefaultMetadata(false);
            foreach (var metaData in this.swapMetadataList)
            {
                this.tokenBag.SetMeta(metaData.PostScriptToken, metaData);
            }

            this.swapMetadataList.Clear();
            this.swapMetadataList = GetPrinterMetaData(false, printerName);
            foreach (var metaData in this.swapMetadataList)
            {
                this.tokenBag.SetMeta(metaData.PostScriptToken, metaData);
            }

            this.swapMetadataList.Clear();
            this.swapMetadataList = GetUserMetaData(false, userName);
            foreach (var metaData in this.swapMetadataList)
            {
                this.tokenBag.SetMeta(metaData.PostScriptToken, metaData);
            }

            this.swapMetadataList.Clear();
            this.swapMetadataList = GetPrinterAndUserMetaData(false, printerName, userName);
            foreach (var metaData in this.swapMetadataList)
            {
                this.tokenBag.SetMeta(metaData.PostScriptToken, metaData);
            }

            // Clearing affects only this list, not the objects already passed to SetMeta.
            this.swapMetadataList.Clear();
        }

        /// <summary>
        /// A null or row-less table gives an empty list. Rows for which MetaDataFactory returns
        /// null on the trimmed Command are skipped, and kept rows get a trimmed MetaValue.
        /// </summary>
        public static List<IMetaData> ConvertDataTableToMetaData(DataTable dataTable)
        {
            List<IMetaData> metaDataList = new List<IMetaData>();

            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                foreach (DataRow row in dataTable.Rows)
                {
                    IMetaData tempMetaData = MetaDataFactory.CreateMeta(row["Command"].ToString().Trim());
                    if (tempMetaData != null)
                    {
                        tempMetaData.Value = row["MetaValue"] != null ? row["MetaValue"].ToString().Trim() : null;
                        tempMetaData.Source = "Rules";
                        metaDataList.Add(tempMetaData);
                    }
                }
            }

            return metaDataList;
        }

        /// <summary>
        /// Keeps a row only when its SearchExpression matches the PDF text, and uses Command and
        /// MetaValue untrimmed. Example: a row with a valid command but a non-matching expression
        /// produces no entry.
        /// </summary>
        public static List<IMetaData> ConvertDataTableWithSearchExpressionsToMetaData(SearchStringToPdfValidator pdfSearchStringValidator, DataTable dataTable)
        {
            List<IMetaData> metaDataList = new List<IMetaData>();

            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                foreach (DataRow row in dataTable.Rows)
                {
                    if (row["SearchExpression"] != null && pdfSearchStringValidator.DoesSearchStringMatch(row["SearchExpression"].ToString()))
                    {
                        IMetaData tempMetaData = MetaDataFactory.CreateMeta(row["Command"].ToString());
                        if (tempMetaData != null)
                        {
                            tempMetaData.Value = row["MetaValue"] != null ? row["MetaValue"].ToString() : null;
                            tempMetaData.Source = "Rules";
                            metaDataList.Add(tempMetaData);
                        }
                    }
                }
            }

            return metaDataList;
        }

        /// <summary>
        /// true converts rules without a search expression; false reads rules that have one and
        /// keeps only rows matching the PDF text.
        /// </summary>
        public List<IMetaData> GetDefaultMetadata(bool whereSearchExpressionIsNull)
        {
            DataTable dataTable;
            List<IMetaData> metaDataList;
            if (whereSearchExpressionIsNull)
            {
                dataTable = this.defaultMetadataSetting.GetDefaultMetadata();
                metaDataList = ConvertDataTableToMetaData(dataTable);
            }
            else
            {
                dataTable = this.defaultMetadataSetting.GetMetadataBySearchExpression();
                metaDataList = ConvertDataTableWithSearchExpressionsToMetaData(this.searchStringValidator, dataTable);
            }

            return metaDataList;
        }

        /// <summary>
        /// A null printer name returns the shared swapMetadataList itself, so the result is
        /// whatever that list holds at the call.
        /// </summary>
        public List<IMetaData> GetPrinterMetaData(bool whereSearchExpressionIsNull, string printername)
        {

            if (printername == null)
            {
                return this.swapMetadataList;
            }

            DataTable dataTable;
            List<IMetaData> metaDataList;
            if (whereSearchExpressionIsNull)
            {
                dataTable = this.defaultMetadataSetting.GetMetadataByPrinter(printername);
                metaDataList = ConvertDataTableToMetaData(dataTable);
            }
            else
            {
                dataTable = this.defaultMetadataSetting.GetMetadataByPrinterAndSearchExpression(printername);
                metaDataList = ConvertDataTableWithSearchExpressionsToMetaData(this.searchStringValidator, dataTable);
            }

            return metaDataList;
        }

        /// <summary>
        /// Same pattern as GetPrinterMetaData, keyed by user name; a null name returns the shared
        /// swapMetadataList.
        /// </summary>
        public List<IMetaData> GetUserMetaData(bool whereSearchExpressionIsNull, string username)
        {

            if (username == null)
            {
                return this.swapMetadataList;
            }

            DataTable dataTable;
            List<IMetaData> metaDataList;
            if (whereSearchExpressionIsNull)
            {
                dataTable = this.defaultMetadataSetting.GetMetadataByUser(username);
                metaDataList = ConvertDataTableToMetaData(dataTable);
            }
            else
            {
                dataTable = this.defaultMetadataSetting.GetMetadataByUserAndSearchExpression(username);
                metaDataList = ConvertDataTableWithSearchExpressionsToMetaData(this.searchStringValidator, dataTable);
            }

            return metaDataList;
        }

        /// <summary>
        /// Needs both names; if either is null, the shared swapMetadataList is returned without a
        /// database query.
        /// </summary>
        public List<IMetaData> GetPrinterAndUserMetaData(bool whereSearchExpressionIsNull, string printername, string username)
        {

            if (printername == null || username == null)
            {
                return this.swapMetadataList;
            }

            DataTable dataTable;
            List<IMetaData> metaDataList;
            if (whereSearchExpressionIsNull)
            {
                dataTable = this.defaultMetadataSetting.GetMetadataByPrinterAndUser(printername, username);
                metaDataList = ConvertDataTableToMetaData(dataTable);
            }
            else
            {
                dataTable = this.defaultMetadataSetting.GetMetadataByPrinterAndUserAndSearchExpression(printername, username);
                metaDataList = ConvertDataTableWithSearchExpressionsToMetaData(this.searchStringValidator, dataTable);
            }

            return metaDataList;
        }
    }
}

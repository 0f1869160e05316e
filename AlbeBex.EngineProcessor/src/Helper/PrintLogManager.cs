using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AlbeBex.EngineProcessor.Code.Meta;
using AlbeBex.EngineProcessor.Code.PdfProcessing;
using AlbeBex.Runtime.Code.ErrorHandling;
using AlbeBex.Runtime.Code.Logging;
using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.Base;
using Zeta.EnterpriseLibrary.Data.Common;
using Zeta.EnterpriseLibrary.Data.OleDB;

namespace AlbeBex.EngineProcessor.Code.Helper
{
    /// <summary>
    /// Adds the printout information to the database table PrintLog.
    /// </summary>
    public class PrintLogManager
    {
        private readonly DatabaseHelper _databaseHelper;
        private readonly RetryQueue _retryQueue;


        /// <summary>
        /// Initializes a new instance of the <see cref="PrintLogManager"/> class.
        /// </summary>
        /// <param name="databaseHelper">The database helper to use for accessing the database.</param>
        public PrintLogManager(DatabaseHelper databaseHelper)
        {
            this._databaseHelper = databaseHelper;
            this._retryQueue = new RetryQueue(new InternalSettings());            
        }


        /// <summary>
        /// Logs the specified PDF-Path to the Database
        /// </summary>
        /// <param name="userID">The user ID to be stored.</param>
        /// <param name="printerName">The name or ID of the printer that doesn't need to be physically existing.</param>
        /// <param name="pdfPath">The PDF path used and written with the log entry.</param>
        /// <param name="physicalPrinters">The physical printers found in the PDF file.</param>
        public void Log(string userID, string printerName, FileInfo pdfPath, PrintPhysical physicalPrinters)
        {
            // Stays empty when the printer name is unknown, and the row is still written with an
            // empty PrinterID.
            string printerID = string.Empty;

            Printer printer = Printer.GetPrinterByName(printerName);
            if (printer != null)
            {
                printerID = printer.ID;
            }

            // Every row written for this printout carries the full page count of the PDF.
            int pageCount = PdfHandling.GetPageCount(pdfPath);

            // if no physical printer was found we log the normal entry
            if( (physicalPrinters == null) ||
                ! ((List<string>)physicalPrinters.Value).Any() )
            {
                // A null physical printer name marks a printout that was not sent to any physical
                // printer.
                WriteToDb(userID, printerID, pageCount, null);
            }
            else
            {
                // if we found physical printers we log one entry for each physical printer found
                foreach (string physicalPrinter in (List<string>)physicalPrinters.Value)
                {
                    // With several physical printers the page count is logged once per printer, so
                    // summing PageCount across rows counts such a printout more than once.
                    WriteToDb(userID, printerID, pageCount, physicalPrinter);
                }
            }

            // Writes that failed on every retry were queued; they are tried once more now.
            _retryQueue.ProcessAndWaitUntilQueueFinished();
        }

        private void WriteToDb(string userID, string printerID, int pageCount, string nameOfPhysicalPrinter)
        {
            RetryCounter retry = new RetryCounter(this._retryQueue.Settings, this._retryQueue);
            // The whole insert runs inside the retry guard, so a failed attempt reopens a fresh
            // connection on the next try.
            retry.Guard((ignored) =>
            {
                AdoNetOleDBQuerier querier = new AdoNetOleDBQuerier { ConnectionString = this._databaseHelper.ConnectionString };
                using (IAdoNetUpdater updater = querier.CreateUpdater())
                {
                    // TOP 1 only loads the schema and a single row; the updater needs a result set
                    // to add the new row to.
                    updater.Open("SELECT TOP 1 * FROM [PrintLog]");

                    System.Data.DataRow row = updater.AddNewRow();
                    // Timestamps are stored in UTC, not local time.
                    row["DateTime"] = DBHelper.WriteField(DateTime.UtcNow);
                    row["UserID"] = userID;
                    row["PrinterID"] = printerID;
                    row["PrinterName"] = nameOfPhysicalPrinter;
                    row["PageCount"] = pageCount;
                    updater.Update(IdentityControl.UseIdentity);                        
                }

                return null;
            }
            , true);            
        }
    }
}

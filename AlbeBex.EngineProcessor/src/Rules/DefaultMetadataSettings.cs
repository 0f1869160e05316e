/*
 * Reads Command, MetaValue and SearchExpression rows from the DefaultMetadata table. Eight queries
 * cover four scopes (no printer or user, printer only, user only, printer and user), each once
 * without and once with a search expression. Each method builds a single query string and returns
 * the DataTable from DatabaseHelper.ExecuteTable. Every query keeps only active rows, ordered by
 * Sort. Printer and user names are put into the SQL as quoted literals after EscapeSqlValue.
 */
using System;
using System.Data;

namespace AlbeBex.EngineProcessor.Code.Rules
{
    public class DefaultMetadataSettings
    {
        private Helper.DatabaseHelper databaseHelper;

        /// <summary>
        /// The table name is inserted into each query as {0}, so every query reads the same table.
        /// </summary>
        private readonly string defaultMetadataTablename = "DefaultMetadata"; 
        public DefaultMetadataSettings(Helper.DatabaseHelper databaseHelper)
        {
            // Rejecting null here means no query method has to check the helper again.
            if (databaseHelper == null)
            {
                throw new ArgumentNullException("databaseHelper");
            }

            this.databaseHelper = databaseHelper;
        }


        public DataTable GetDefaultMetadata()
        {
            // Matches only rows tied to no printer, no user and no search expression.
            string query = string.Format(@"SELECT [Command], [MetaValue], [SearchExpression] 
                    FROM [{0}] 
                    WHERE [AvailablePrinterID] IS NULL 
                        AND [RoutingUserID] IS NULL
                        AND [SearchExpression] IS NULL
                        AND [Active] = true
                    ORDER BY [Sort]",defaultMetadataTablename);

            return this.databaseHelper.ExecuteTable(query);
        }

        public DataTable GetMetadataByPrinter(string printerName)
        {
            // Although this is a left outer join, a metadata row without a matching printer has a
            // NULL PrinterName and fails the equality test. The result therefore holds only rows
            // linked to a printer with exactly this name.
            string query = string.Format(@"SELECT [Command], [MetaValue], [SearchExpression]
                    FROM [{0}] LEFT OUTER JOIN [AvailablePrinters] ON [{0}].[AvailablePrinterID] = [AvailablePrinters].[ID]
                    WHERE [AvailablePrinters].[PrinterName] = '{1}' 
                        AND [RoutingUserID] IS NULL
                        AND [SearchExpression] IS NULL
                        AND [Active] = true
                    ORDER BY [Sort]", defaultMetadataTablename , EscapeSqlValue(printerName));

            return this.databaseHelper.ExecuteTable(query);
        }

        public DataTable GetMetadataByUser(string userName)
        {
            // RoutingUserID refers to USERS.ID, while the filter compares the USERS.UserID text
            // against the given name. For example, the name o'neil is sent as 'o''neil'.
            string query = string.Format(@"SELECT [Command], [MetaValue], [SearchExpression] 
                    FROM [{0}] LEFT OUTER JOIN [USERS] ON [{0}].[RoutingUserID] = [USERS].[ID]
                    WHERE [AvailablePrinterID] IS NULL 
                        AND [USERS].[UserID] = '{1}'
                        AND [SearchExpression] IS NULL
                        AND [{0}].[Active] = true
                    ORDER BY [Sort]", defaultMetadataTablename, EscapeSqlValue(userName));

            return this.databaseHelper.ExecuteTable(query);
        }

        public DataTable GetMetadataByPrinterAndUser(string printerName , string userName)
        {
            // The nested right joins keep every metadata row, then the WHERE clause requires both
            // the printer name and the user ID to match. This leaves only rows tied to both, the
            // same as an inner join would.
            string query = string.Format(@"SELECT [Command], [MetaValue], [SearchExpression]
					FROM [USERS] RIGHT JOIN 
						([AvailablePrinters] RIGHT JOIN [{0}] ON [AvailablePrinters].[ID] = [{0}].[AvailablePrinterID]) 
						ON [USERS].[ID] = [{0}].[RoutingUserID]
					WHERE [AvailablePrinters].[PrinterName] = '{1}' 
                        AND [USERS].[UserID] = '{2}'
                        AND [SearchExpression] IS NULL
                        AND [{0}].[Active] = true
                    ORDER BY [Sort]",defaultMetadataTablename, EscapeSqlValue(printerName), EscapeSqlValue(userName));

            return this.databaseHelper.ExecuteTable(query);
        }


        public DataTable GetMetadataBySearchExpression()
        {
            // Same scope as GetDefaultMetadata, but only rows that do have a search expression,
            // which is returned in the third column.
            string query = string.Format(@"SELECT [Command], [MetaValue], [SearchExpression] 
                    FROM [{0}] 
                    WHERE [AvailablePrinterID] IS NULL 
                        AND [RoutingUserID] IS NULL
                        AND [SearchExpression] IS NOT NULL
                        AND [Active] = true
                    ORDER BY [Sort]",defaultMetadataTablename);

            return this.databaseHelper.ExecuteTable(query);
        }

        public DataTable GetMetadataByPrinterAndSearchExpression(string printerName)
        {
            // Same join and filtering as GetMetadataByPrinter, restricted to rows with a search
            // expression.
            string query = string.Format(@"SELECT [Command], [MetaValue], [SearchExpression]
                    FROM [{0}] LEFT OUTER JOIN [AvailablePrinters] ON [{0}].[AvailablePrinterID] = [AvailablePrinters].[ID]
                    WHERE [AvailablePrinters].[PrinterName] = '{1}' 
                        AND [RoutingUserID] IS NULL
                        AND [SearchExpression] IS NOT NULL
                        AND [Active] = true
                    ORDER BY [Sort]", defaultMetadataTablename , EscapeSqlValue(printerName));

            return this.databaseHelper.ExecuteTable(query);
        }

        public DataTable GetMetadataByUserAndSearchExpression(string userName)
        {
            // Same join and filtering as GetMetadataByUser, restricted to rows with a search
            // expression.
            string query = string.Format(@"SELECT [Command], [MetaValue], [SearchExpression] 
                    FROM [{0}] LEFT OUTER JOIN [USERS] ON [{0}].[RoutingUserID] = [USERS].[ID]
                    WHERE [AvailablePrinterID] IS NULL 
                        AND [USERS].[UserID] = '{1}'
                        AND [SearchExpression] IS NOT NULL
                        AND [{0}].[Active] = true
                    ORDER BY [Sort]", defaultMetadataTablename, EscapeSqlValue(userName));

            return this.databaseHelper.ExecuteTable(query);
        }

        public DataTable GetMetadataByPrinterAndUserAndSearchExpression(string printerName , string userName)
        {
            // Same joins as GetMetadataByPrinterAndUser, so both names must match, restricted to
            // rows with a search expression.
            string query = string.Format(@"SELECT [Command], [MetaValue], [SearchExpression]
					FROM [USERS] RIGHT JOIN 
						([AvailablePrinters] RIGHT JOIN [{0}] ON [AvailablePrinters].[ID] = [{0}].[AvailablePrinterID]) 
						ON [USERS].[ID] = [{0}].[RoutingUserID]
					WHERE [AvailablePrinters].[PrinterName] = '{1}' 
                        AND [USERS].[UserID] = '{2}'
                        AND [SearchExpression] IS NOT NULL
                        AND [{0}].[Active] = true
                    ORDER BY [Sort]",defaultMetadataTablename, EscapeSqlValue(printerName), EscapeSqlValue(userName));

            return this.databaseHelper.ExecuteTable(query);
        }

        private static string EscapeSqlValue(string value)
        {
            // Null becomes an empty string, so a null name matches only empty names. Doubling
            // single quotes keeps the value inside its SQL string literal.
            return (value ?? string.Empty).Replace("'", "''");
        }
    }
}

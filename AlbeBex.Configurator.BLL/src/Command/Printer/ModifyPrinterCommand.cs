using AlbeBex.Configurator.BLL.Code;
using AlbeBex.Configurator.DAL.EntityInterfaces;
using AlbeBex.Configurator.DAL.RepositoryInterfaces;
using System;
namespace AlbeBex.Configurator.BLL.Command.Printer
{
    /// <summary>
    /// Class representing a ModifyPrinterCommand and its functionality.
    /// </summary>
    /// <remarks>
    /// For more informations about the command pattern look at ICommand.cs
    /// </remarks>
    public class ModifyPrinterCommand : PrinterCommand, IPrinterCommand
    {
        /// <summary>
        /// Constructor of the ModifyPrinterCommand class.
        /// </summary>
        public ModifyPrinterCommand(string caption, string message, string comment, IAvailablePrinter printer, IAvailablePrinterRepository printerRepo)
            : base(caption, message, comment, printer, printerRepo)
        {
        }

        /// <summary>
        /// Function that changes the printers name to the given inputstring
        /// </summary>    
        /// <param name="InputString">String as new printer name</param>
        /// <param name="CommentString">Printer comment</param>
        /// <returns>Returns error message as string if an error accured, otherwise return string.Empty</returns>
        public override string Execute(string InputString, string CommentString)
        {
            // Empty string means success; any exception below is turned into its message and
            // returned.
            string result = string.Empty;
            bool systemRenamed = false;

            try
            {
                if (string.IsNullOrWhiteSpace(InputString))
                {
                    // Blank names are rejected before Windows or the database is touched.
                    throw new ApplicationException(string.Format("Please enter a new name for {0}", printer.PrinterName));
                }

                // Windows-Printer with name = printer.PrinterName is not installed
                if (!PrinterSettings.IsPrinterInstalled(printer.PrinterName))
                {
                    // check, if a printer with the new name is installed instead
                    if (!PrinterSettings.IsPrinterInstalled(InputString))
                    {
                        // rename failed!
                        throw new ApplicationException();
                    }
                    // The old name is gone but the new one exists, which is taken to mean an
                    // earlier attempt already renamed the Windows printer and only the database is
                    // left to update.
                    systemRenamed = true; // set flag to true
                }

                // Windows-Printer with name = printer.PrinterName is installed
                if (!systemRenamed)
                {
                    // Rename the printer in the system
                    PrinterSettings.ModifyPrinter(printer.PrinterName, InputString, CommentString);
                    // Reached only when the old name was still installed and the Windows rename
                    // returned without an exception.
                    systemRenamed = true; // set flag to true
                }

                // Rename the printer in the database
                ModifyPrinterInDatabase(InputString, CommentString);
            }
            catch (Exception ex)
            {
                // An exception from the database update after the Windows rename leaves Windows
                // and the database out of step; this returns only the message.
                result = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Modifies the name of the available printer in the database 
        /// </summary>
        /// <param name="newPrinterName">String with the new printer name</param>
        /// <param name="comment">Printer comment</param>
        private void ModifyPrinterInDatabase(string newPrinterName, string comment)
        {
            //Modify printer properties in DAL
            printer.PrinterName = newPrinterName;
            // The new name is set on the tracked entity and becomes permanent only when
            // SubmitChanges runs.
            printer.Comment = comment;
            printerRepo.SubmitChanges();
        }
    }
}

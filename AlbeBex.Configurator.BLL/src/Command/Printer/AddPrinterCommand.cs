using AlbeBex.Configurator.BLL.Code;
using AlbeBex.Configurator.DAL.EntityInterfaces;
using AlbeBex.Configurator.DAL.RepositoryInterfaces;
using System;
namespace AlbeBex.Configurator.BLL.Command.Printer
{
    /// <summary>
    /// Represents a AddPrinterCommand
    /// </summary>
    public class AddPrinterCommand : PrinterCommand, IPrinterCommand
    {
        public AddPrinterCommand(string caption, string message, string comment, IAvailablePrinter printer, IAvailablePrinterRepository printerRepo)
            : base(caption, message, comment, printer, printerRepo)
        {
        }

        /// <summary>
        /// Function that adds the printer in the database
        /// </summary>    
        /// <param name="InputString">String which is used for the printer name</param>
        /// <param name="CommentString">Printer comment</param>
        /// <returns>Returns error message as string if an error accured, otherwise return string.Empty</returns>
        public override string Execute(string InputString, string CommentString)
        {
            // Any exception, including validation failures, is returned as its message; an empty
            // string means success.
            try
            {
                // Must run first, so a blank or already installed name stops the command before
                // Windows is changed.
                ValidatePrinterName(InputString);

                bool result = AddPrinterToSystem(InputString, CommentString);

                // When AddPrinter returns false, nothing is written to the database and the error
                // is returned.
                if (result)
                {
                    AddPrinterToDatabase(InputString, CommentString);
                }
                else
                {
                    throw new ApplicationException(string.Format("Printer '{0}' could not be added", InputString));
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }

            return string.Empty;
        }

        /// <summary>
        /// Function to validate some parameters that are needed to create a new printer
        /// </summary>       
        /// <param name="InputString">String which is used for the printer name</param>
        private void ValidatePrinterName(string InputString)
        {
            // Whitespace-only names are rejected the same way as null or empty ones.
            if (string.IsNullOrWhiteSpace(InputString))
            {
                throw new ApplicationException("Please enter a printer name");
            }

            // The duplicate check covers installed Windows printers only, not existing database
            // rows.
            if (PrinterSettings.IsPrinterInstalled(InputString))
            {
                throw new ApplicationException(string.Format("Printer '{0}' already exists. Please enter another printer name", InputString));
            }
        }

        /// <summary>
        /// Function that adds a new printer to the database
        /// </summary>
        /// <param name="printerName">String for the printer name</param>
        /// <param name="comment">Printers comment</param>
        private void AddPrinterToDatabase(string printerName, string comment)
        {
            // The new entity comes from the repository, so SubmitChanges on that same repository
            // saves it.
            IAvailablePrinter printer = printerRepo.CreateNew();
            printer.PrinterName = printerName;
            printer.Comment = comment;
            printerRepo.SubmitChanges();
        }

        /// <summary>
        /// Function that adds a new printer to windows with a given name
        /// </summary>
        /// <param name="printerName">Name of the new printer</param>
        /// <param name="comment">Printer comment</param>
        /// <returns>Returns true if printer is succesfully added to windows</returns>
        public bool AddPrinterToSystem(string printerName, string comment)
        {
            return PrinterSettings.AddPrinter(printerName, comment);
        }
    }
}

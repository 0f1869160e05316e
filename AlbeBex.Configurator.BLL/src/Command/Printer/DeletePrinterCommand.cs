using System;
using System.Linq;
using AlbeBex.Configurator.BLL.Code;
using AlbeBex.Configurator.BLL.Command.DefaultMetadata;
using AlbeBex.Configurator.DAL.EntityInterfaces;
using AlbeBex.Configurator.DAL.RepositoryInterfaces;

namespace AlbeBex.Configurator.BLL.Command.Printer
{
    /// <summary>
    /// Deletes a printer: its default metadata rules, its printer queue and its database row.
    /// </summary>
    public class DeletePrinterCommand : PrinterCommand, IPrinterCommand
    {
        public DeletePrinterCommand(string caption, string message, string comment, IAvailablePrinter printer, IAvailablePrinterRepository printerRepo, IDefaultMetadatumRepository rules)
            : base(caption, message, comment, printer, printerRepo)
        {
            this.rules = rules;
        }

        /// <summary>
        /// The dialog only asks for confirmation.
        /// </summary>
        public override bool DisplayInputFields
        {
            get { return false; }
        }

        /// <summary>
        /// Deletes the printer; name and comment are not used.
        /// </summary>
        /// <returns>Returns error message as string if an error accured, otherwise return string.Empty</returns>
        public override string Execute(string InputString, string CommentString)
        {
            try
            {
                // The rules go first, so none is left pointing at a deleted printer.
                if (rules != null)
                {
                    foreach (int ruleId in rules.Where(rule => rule.AvailablePrinterID == printer.ID).Select(rule => rule.ID).ToList())
                    {
                        new DeleteDefaultMetaDateCommand(rules, ruleId).Execute();
                    }
                }

                // A printer whose queue is already gone only loses its row.
                if (PrinterSettings.IsPrinterInstalled(printer.PrinterName))
                {
                    PrinterSettings.DeletePrinter(printer.PrinterName);
                }

                printerRepo.Delete(printer);
                printerRepo.SubmitChanges();
            }
            catch (Exception ex)
            {
                return ex.Message;
            }

            return string.Empty;
        }

        #region Fields

        private readonly IDefaultMetadatumRepository rules;

        #endregion
    }
}

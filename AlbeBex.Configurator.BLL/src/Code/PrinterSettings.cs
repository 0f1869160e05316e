using PrintSpooler;

namespace AlbeBex.Configurator.BLL.Code
{
    /// <summary>
    /// The printers of the print spooler (printer queues): look up, add, rename and delete by name.
    /// </summary>
    public static class PrinterSettings
    {
        public static bool IsPrinterInstalled(string printerName)
        {
            return Spooler.IsInstalled(printerName);
        }

        /// <summary>
        /// Adds a printer queue; true when it is installed afterwards.
        /// </summary>
        public static bool AddPrinter(string printerName, string comment)
        {
            Spooler.AddPrinter(printerName, comment);
            return Spooler.IsInstalled(printerName);
        }

        /// <summary>
        /// Renames the printer queue and sets its comment; throws when it fails.
        /// </summary>
        public static void ModifyPrinter(string printerName, string newPrinterName, string comment)
        {
            Spooler.ModifyPrinter(printerName, newPrinterName, comment);
        }

        /// <summary>
        /// Deletes the printer queue; throws when it fails.
        /// </summary>
        public static void DeletePrinter(string printerName)
        {
            Spooler.DeletePrinter(printerName);
        }
    }
}

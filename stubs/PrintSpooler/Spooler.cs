// Stand-in for the Windows print spooler and its printers (a host and a device): each printer
// queue is a folder under $ALBEBEX_PRINTER_QUEUES (default /tmp/albebex-printer-queues), its
// comment is kept in the folder's ".comment" file, and printing a file drops a copy into the
// queue's folder. libcups.c shows the same folders to System.Drawing.Printing on Mono.
using System;
using System.IO;

namespace PrintSpooler
{
    public static class Spooler
    {
        public static string QueuesFolder
        {
            get
            {
                var root = Environment.GetEnvironmentVariable("ALBEBEX_PRINTER_QUEUES");
                return string.IsNullOrEmpty(root) ? "/tmp/albebex-printer-queues" : root;
            }
        }

        public static bool IsInstalled(string printerName)
        {
            return !string.IsNullOrEmpty(printerName) && Directory.Exists(queueFolder(printerName));
        }

        public static void AddPrinter(string printerName, string comment)
        {
            if (IsInstalled(printerName))
                throw new InvalidOperationException(string.Format("Printer '{0}' already exists.", printerName));
            Directory.CreateDirectory(queueFolder(printerName));
            File.WriteAllText(Path.Combine(queueFolder(printerName), ".comment"), comment ?? string.Empty);
        }

        public static void ModifyPrinter(string printerName, string newPrinterName, string comment)
        {
            if (!IsInstalled(printerName))
                throw new InvalidOperationException(string.Format("Printer '{0}' does not exist.", printerName));
            if (printerName != newPrinterName)
                Directory.Move(queueFolder(printerName), queueFolder(newPrinterName));
            File.WriteAllText(Path.Combine(queueFolder(newPrinterName), ".comment"), comment ?? string.Empty);
        }

        public static void DeletePrinter(string printerName)
        {
            if (!IsInstalled(printerName))
                throw new InvalidOperationException(string.Format("Printer '{0}' does not exist.", printerName));
            Directory.Delete(queueFolder(printerName), true);
        }

        /// <summary>Prints the file on the printer: a copy lands in the queue's folder, whose path is returned.</summary>
        public static string Print(string printerName, string filePath)
        {
            if (!IsInstalled(printerName))
                throw new InvalidOperationException(string.Format("Printer '{0}' does not exist.", printerName));
            var target = Path.Combine(queueFolder(printerName), DateTime.Now.ToString("yyyyMMddHHmmssfff") + "-" + Guid.NewGuid().ToString("N").Substring(0, 8) + "-" + Path.GetFileName(filePath));
            File.Copy(filePath, target);
            return target;
        }

        private static string queueFolder(string printerName)
        {
            return Path.Combine(QueuesFolder, printerName);
        }
    }
}

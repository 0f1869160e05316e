using System;
using System.Linq;
using System.Threading;
using AlbeBex.Configurator.BLL.Command.DefaultMetadata;
using AlbeBex.Configurator.DAL.Access.RepositorysDS;
using AlbeBex.Configurator.DAL.EntityInterfaces;
using AlbeBex.Configurator.DAL.RepositoryInterfaces;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace AlbeBex.Configurator.BLL.Command.Printer
{
    public class DeleteAllPrintersCommand : IBackgroundCommand
    {
        #region IBackgroundCommand Members

        public void ExecuteAsync()
        {
            // Runs on a pool thread; Completed is raised on that thread, so UI handlers must
            // marshal back. Execute has logged a failure already; rethrown here it would end the
            // process.
            ThreadPool.QueueUserWorkItem(x => { try { Execute(); } catch (Exception) { } });
        }

        public void Execute()
        {
            try
            {
                Logger.Write("Executing DeleteAllPrintersCommand...");
                Rules = new DefaultMetadataRepositoryDS(null);
                Printers = new AvailablePrintersRepositoryDS(null);
                // Default rules go first, before the printers they refer to.
                var deleteRules = new DeleteAllDefaultMetaDateCommand(Rules);
                deleteRules.Execute();
                // Relies on each DeletePrinterCommand removing the first printer; if it does not,
                // this loops forever.
                while (Printers.Any())
                {
                    IAvailablePrinter printer = Printers.First();
                    Logger.Write(string.Format("Deleting Printer '{0}'", printer.PrinterName));
                    var printerCommand = new DeletePrinterCommand("", "", "", printer, Printers, Rules);
                    printerCommand.Execute(string.Empty, string.Empty);
                }
            }
            catch (Exception e)
            {
                Logger.Write("Caught exception in DeleteAllPrintersCommand...");
                Logger.Write(e);
                // Rethrown to the caller of Execute; ExecuteAsync catches it on its pool thread.
                // Completed still fires first from finally.
                throw;
            }
            finally
            {
                if (Completed != null)
                {
                    lock (lockBase)
                    {
                        Completed(this, new EventArgs());
                    }
                }
            }
        }

        public IAvailablePrinterRepository Printers { get; set; }


        public IDefaultMetadatumRepository Rules { get; set; }

        #endregion

        #region Fields

        private readonly object lockBase = new object();

        #endregion

        public event EventHandler Completed;
    }
}

/*
 * Relays repository-change notifications to the printer list: when the changed repository is an
 * available-printer repository, it raises PrintersChanged so subscribers can react.
 */
namespace AlbeBex.Configurator.BLL.ViewModel
{
    using System;
    using AlbeBex.Configurator.DAL.Aggregator;
    using AlbeBex.Configurator.DAL.EntityInterfaces;
    using AlbeBex.Configurator.DAL.RepositoryInterfaces;

    /// <summary>
    /// Defines the <see cref="AvailablePrinterViewModel" />.
    /// </summary>
    public class AvailablePrinterViewModel : ViewModel<IAvailablePrinterRepository, IAvailablePrinter>
    {
        public event EventHandler PrintersChanged;
        /// <summary>
        /// Initializes a new instance of the <see cref="AvailablePrinterViewModel"/> class.
        /// </summary>

        public AvailablePrinterViewModel() { }

        /// <summary>
        /// Changes from any other repository type are ignored.
        /// </summary>
        public override void ForeignRepositoryHasChanged(IRepository changedRepository)
        {
            if (changedRepository is IAvailablePrinterRepository)
            {
                // The null check skips raising when nobody has subscribed. The event arguments are
                // passed as null, so handlers must not read them.
                if (PrintersChanged != null)
                    PrintersChanged(this, null);
            }
        }
    }
}

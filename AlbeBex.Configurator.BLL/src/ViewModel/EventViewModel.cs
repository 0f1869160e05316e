using AlbeBex.Configurator.DAL.EntityInterfaces;
using AlbeBex.Configurator.DAL.RepositoryInterfaces;

namespace AlbeBex.Configurator.BLL.ViewModel
{
    /// <summary>
    /// The events of the event log; Data stays the same object across refreshes, so a grid bound
    /// to it once shows new events after RefreshData.
    /// </summary>
    public class EventViewModel : ViewModel<IEventRepository, IEvent>
    {
        /// <summary>
        /// Reloads the events from the database.
        /// </summary>
        public void RefreshData()
        {
            Refresh();
        }

        public override void ForeignRepositoryHasChanged(IRepository changedRepository)
        {
        }
    }
}

/*
 * Subscription hub contract: listeners start or stop listening, and repositories register or
 * unregister their own events.
 */
using AlbeBex.Configurator.DAL.RepositoryInterfaces;

namespace AlbeBex.Configurator.DAL.Aggregator
{
    public interface IRepositoryChangedAggregator
    {
        void StartListening(IListenToRepositoryChanges listener);
        void StopListening(IListenToRepositoryChanges listener);

        void RegisterMyEvents(IRepository repository);
        void UnregisterMyEvents(IRepository repository);
    }
}

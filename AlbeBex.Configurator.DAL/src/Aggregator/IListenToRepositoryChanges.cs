/*
 * Callback contract through which a listener is told that some other repository changed.
 */
using AlbeBex.Configurator.DAL.RepositoryInterfaces;

namespace AlbeBex.Configurator.DAL.Aggregator
{
    public interface IListenToRepositoryChanges
    {
        void ForeignRepositoryHasChanged(IRepository changedRepository);
    }
}

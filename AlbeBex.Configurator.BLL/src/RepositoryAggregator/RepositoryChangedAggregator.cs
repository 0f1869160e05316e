/*
 * Relays CollectionChanged events from each registered repository to every registered listener,
 * passing the changed repository along. Aggregator creates the single instance lazily, and the
 * listener list is static, so all listeners share it. Repositories join through RegisterMyEvents
 * and listeners through StartListening; the two are independent, and UnregisterMyEvents and
 * StopListening undo them.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using AlbeBex.Configurator.DAL.Aggregator;
using AlbeBex.Configurator.DAL.RepositoryInterfaces;

namespace AlbeBex.Configurator.BLL.RepositoryAggregator
{
    public class RepositoryChangedAggregator : IRepositoryChangedAggregator
    {
        private RepositoryChangedAggregator()
        {
        }

        public static RepositoryChangedAggregator Aggregator
        {
            get
            {
                return _instance.Value;
            }
        }

        #region IRepositoryChangedAggregator Members

        public void StartListening(IListenToRepositoryChanges listener)
        {
            // Duplicates are not checked: a listener added twice is called twice per change, and
            // StopListening removes one occurrence.
            listenerList.Add(listener);
        }

        public void StopListening(IListenToRepositoryChanges listener)
        {
            listenerList.Remove(listener);
        }

        public void RegisterMyEvents(IRepository repository)
        {
            repository.CollectionChanged += repository_CollectionChanged;
        }

        public void UnregisterMyEvents(IRepository repository)
        {
            repository.CollectionChanged -= repository_CollectionChanged;
        }

        #endregion

        void repository_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Listeners are called in registration order, including any listener whose own
            // repository raised the change.
            foreach (var listener in listenerList)
            {
                listener.ForeignRepositoryHasChanged((IRepository)sender);
            }
        }

        private static readonly System.Lazy<RepositoryChangedAggregator> _instance =
            new System.Lazy<RepositoryChangedAggregator>(() => new RepositoryChangedAggregator());

        private static List<IListenToRepositoryChanges> listenerList = new List<IListenToRepositoryChanges>();
    }
}

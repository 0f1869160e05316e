/*
 * Keeps the Events table in memory: it is filled once at construction, added to through the two
 * CreateNew overloads, and written back by SubmitChanges. No rows are deleted here. Refresh and
 * RejectChanges re-read the whole table, so events written by others since then appear, and events
 * created but not yet submitted are dropped.
 */
namespace AlbeBex.Configurator.DAL.Access.RepositorysDS
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;

    using AlbeBex.Configurator.DAL.Access.AlbeBexAccessDataSetTableAdapters;
    using AlbeBex.Configurator.DAL.Aggregator;
    using AlbeBex.Configurator.DAL.EntityInterfaces;
    using AlbeBex.Configurator.DAL.RepositoryInterfaces;

    /// <summary>
    /// Repository over the event log (table Events), which the engine writes as well; Refresh
    /// reads the events written since.
    /// </summary>
    public class EventsRepositoryDS : IEventRepository, IListSource, INotifyCollectionChanged
    {
        private EventsTableAdapter tableAdapter;
        private AlbeBexAccessDataSet.EventsDataTable dataTable;
        private IRepositoryChangedAggregator repositoryChangedAggregator;

        public EventsRepositoryDS(IRepositoryChangedAggregator repositoryChangedAggregator)
        {
            if (repositoryChangedAggregator != null)
            {
                this.repositoryChangedAggregator = repositoryChangedAggregator;
                // The repository registers before the first Fill; with a null aggregator it is
                // simply not registered.
                this.repositoryChangedAggregator.RegisterMyEvents(this);
            }

            tableAdapter = new EventsTableAdapter();
            dataTable = new AlbeBexAccessDataSet.EventsDataTable();
            tableAdapter.Fill(dataTable);
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public IEvent CreateNew()
        {
            var row = dataTable.NewEventsRow();
            // This overload leaves DateTime, TypeID, EventText and UserID as a new row has them.
            dataTable.AddEventsRow(row);
            return row;
        }

        object IRepository.CreateNew()
        {
            return CreateNew();
        }

        /// <summary>
        /// A new event of the LoggingType loggingType, stamped now; it is written with the next
        /// SubmitChanges.
        /// </summary>
        public IEvent CreateNew(int loggingType, string eventText, string userID = null)
        {
            var row = dataTable.NewEventsRow();
            // The stamp is the machine's local time at creation, not at SubmitChanges: an event
            // created at 10:00 and submitted at 10:05 carries 10:00.
            row.DateTime = DateTime.Now;
            row.TypeID = loggingType;
            row.EventText = eventText;
            // When userID is left out, the row is given null here.
            row.UserID = userID;
            dataTable.AddEventsRow(row);
            return row;
        }

        public IEvent GetByID(int ID)
        {
            return dataTable.FindByID(ID);
        }

        public IEvent this[int ID]
        {
            get { return GetByID(ID); }
        }

        public void SubmitChanges()
        {
            // Update writes the new events; the Reset afterwards is skipped if Update throws.
            tableAdapter.Update(dataTable);
            OnCollectionReset();
        }

        public void RejectChanges()
        {
            tableAdapter.Fill(dataTable);
            OnCollectionReset();
        }

        public void Refresh()
        {
            // Unlike RejectChanges, Refresh raises no Reset, so a list taken from GetList keeps
            // its old copy.
            tableAdapter.Fill(dataTable);
        }

        public IEnumerator<IEvent> GetEnumerator()
        {
            return dataTable.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public bool ContainsListCollection
        {
            get { return false; }
        }

        public IList GetList()
        {
            // This is a snapshot List; it does not grow when new events are created.
            return dataTable.ToList();
        }

        private void OnCollectionReset()
        {
            // The handler is copied to a local so the null check and the call use the same
            // delegate.
            var handler = CollectionChanged;
            if (handler != null)
            {
                handler(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }
    }
}

/*
 * Exposes the DefaultDeliveryType table of the typed Access dataset as a repository over one
 * in-memory DataTable filled in the constructor. CreateNew, GetByID and enumeration work on that
 * table. SubmitChanges sends its pending rows to the database and RejectChanges reloads them, each
 * followed by a Reset notification for bound views.
 */
using System.Linq;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Collections.Generic;

namespace AlbeBex.Configurator.DAL.Access.RepositorysDS
{
    using AlbeBex.Configurator.DAL.EntityInterfaces;
    using AlbeBex.Configurator.DAL.RepositoryInterfaces;
    using AlbeBex.Configurator.DAL.Aggregator;

    using AlbeBex.Configurator.DAL.Access.AlbeBexAccessDataSetTableAdapters;

    public class DefaultDeliveryTypeRepositoryDS : IDefaultDeliveryTypeRepository, IListSource, INotifyCollectionChanged
    {
        private DefaultDeliveryTypeTableAdapter tableAdapter;
        private AlbeBexAccessDataSet.DefaultDeliveryTypeDataTable dataTable;
        private IRepositoryChangedAggregator repositoryChangedAggregator;

        /// <summary>
        /// Registration is skipped when no aggregator is given; the table is loaded either way.
        /// </summary>
        public DefaultDeliveryTypeRepositoryDS(IRepositoryChangedAggregator repositoryChangedAggregator)
        {
            if (repositoryChangedAggregator != null)
            {
                this.repositoryChangedAggregator = repositoryChangedAggregator;
                this.repositoryChangedAggregator.RegisterMyEvents(this);
            }

            tableAdapter = new DefaultDeliveryTypeTableAdapter();
            dataTable = new AlbeBexAccessDataSet.DefaultDeliveryTypeDataTable();
            tableAdapter.Fill(dataTable);
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public IDefaultDeliveryType CreateNew()
        {
            // Adding the row right away puts it in enumeration and in the next SubmitChanges
            // insert.
            var row = dataTable.NewDefaultDeliveryTypeRow();
            dataTable.AddDefaultDeliveryTypeRow(row);
            return row;
        }

        object IRepository.CreateNew()
        {
            return CreateNew();
        }

        public IDefaultDeliveryType GetByID(int ID)
        {
            // Null when no row carries that ID.
            return dataTable.FindByID(ID);
        }

        public IDefaultDeliveryType this[int ID]
        {
            get { return GetByID(ID); }
        }

        public void SubmitChanges()
        {
            // Update sends inserted, changed and deleted rows to the database before listeners are
            // told to reset.
            tableAdapter.Update(dataTable);
            OnCollectionReset();
        }

        public void RejectChanges()
        {
            // Fills the table again from the database instead of undoing edits in memory, then
            // signals a reset so bindings pick up the reloaded data.
            tableAdapter.Fill(dataTable);
            OnCollectionReset();
        }

        public void Refresh()
        {
            tableAdapter.Fill(dataTable);
        }

        public IEnumerator<IDefaultDeliveryType> GetEnumerator()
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
            // A copy of the rows taken at call time.
            return dataTable.ToList();
        }

        private void OnCollectionReset()
        {
            // Copying the delegate first stops a handler that unsubscribes after the null check
            // from causing a call on null.
            var handler = CollectionChanged;
            if (handler != null)
            {
                handler(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }
    }
}

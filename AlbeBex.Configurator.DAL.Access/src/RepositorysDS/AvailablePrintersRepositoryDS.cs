/*
 * Wraps the AvailablePrinters table of the typed Access dataset as a repository. The constructor
 * loads the rows into one in-memory DataTable that every member works on, and SubmitChanges writes
 * pending changes back through the table adapter. CollectionChanged raises Reset after a submit or
 * a reject so bound views re-read everything.
 */
namespace AlbeBex.Configurator.DAL.Access.RepositorysDS
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;

    using AlbeBex.Configurator.DAL.Access.AlbeBexAccessDataSetTableAdapters;
    using AlbeBex.Configurator.DAL.Aggregator;
    using AlbeBex.Configurator.DAL.EntityInterfaces;
    using AlbeBex.Configurator.DAL.RepositoryInterfaces;

    public class AvailablePrintersRepositoryDS : IAvailablePrinterRepository, IListSource, INotifyCollectionChanged
    {
        private AvailablePrintersTableAdapter tableAdapter;
        private AlbeBexAccessDataSet.AvailablePrintersDataTable dataTable;
        private IRepositoryChangedAggregator repositoryChangedAggregator;

        /// <summary>
        /// A null aggregator is skipped; the table is loaded either way.
        /// </summary>
        public AvailablePrintersRepositoryDS(IRepositoryChangedAggregator repositoryChangedAggregator)
        {
            if (repositoryChangedAggregator != null)
            {
                this.repositoryChangedAggregator = repositoryChangedAggregator;
                this.repositoryChangedAggregator.RegisterMyEvents(this);
            }

            tableAdapter = new AvailablePrintersTableAdapter();
            dataTable = new AlbeBexAccessDataSet.AvailablePrintersDataTable();
            tableAdapter.Fill(dataTable);
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public IAvailablePrinter CreateNew()
        {
            // The row is added to the table at once, so it shows up in enumeration and is inserted
            // by the next SubmitChanges.
            var row = dataTable.NewAvailablePrintersRow();
            dataTable.AddAvailablePrintersRow(row);
            return row;
        }

        object IRepository.CreateNew()
        {
            return CreateNew();
        }

        public IAvailablePrinter GetByID(int ID)
        {
            // Returns null when no row has that ID.
            return dataTable.FindByID(ID);
        }

        public IAvailablePrinter this[int ID]
        {
            get { return GetByID(ID); }
        }

        public void SubmitChanges()
        {
            // Update writes added, changed and deleted rows; AcceptChanges then marks every row
            // unchanged so a later submit does not send them again.
            tableAdapter.Update(dataTable);
            dataTable.AcceptChanges();
            OnCollectionReset();
        }

        public void RejectChanges()
        {
            tableAdapter.Fill(dataTable);
            OnCollectionReset();
        }

        public void Refresh()
        {
            // Unlike RejectChanges, this reload raises no CollectionChanged.
            tableAdapter.Fill(dataTable);
        }

        public IEnumerator<IAvailablePrinter> GetEnumerator()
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
            // ToList copies the rows at call time, so a bound list misses later additions until it
            // is fetched again.
            return dataTable.ToList();
        }

        public void Delete(IAvailablePrinter entity)
        {
            // The cast means only rows of this repository's table can be passed; the row is only
            // marked deleted, and the database row goes on the next SubmitChanges.
            if (entity != null)
            {
                ((AlbeBexAccessDataSet.AvailablePrintersRow)entity).Delete();
            }
        }

        private void OnCollectionReset()
        {
            var handler = CollectionChanged;
            if (handler != null)
            {
                handler(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }
    }
}

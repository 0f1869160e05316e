/*
 * Keeps the DefaultMetaData table in memory: the constructor fills a typed table once, and every
 * lookup, count, enumeration and edit works on that copy until SubmitChanges writes it back.
 * RejectChanges and Refresh both re-read the table and drop unsaved edits. Of the two, only
 * RejectChanges announces the change, as a Reset, and SubmitChanges does the same. The entities
 * handed out are the table's own rows, so editing one changes the pending data directly.
 */
namespace AlbeBex.Configurator.DAL.Access.RepositorysDS
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;

    using AlbeBex.Configurator.DAL.Access.AlbeBexAccessDataSetTableAdapters;
    using AlbeBex.Configurator.DAL.Aggregator;
    using AlbeBex.Configurator.DAL.EntityInterfaces;
    using AlbeBex.Configurator.DAL.RepositoryInterfaces;

    /// <summary>
    /// Repository over the default metadata rules (table DefaultMetaData), supporting deletion as
    /// well as create, save and revert.
    /// </summary>
    public class DefaultMetadataRepositoryDS : IDefaultMetadatumRepository, ICanDeleteRepository, ICanDeleteRepository<IDefaultMetadatum>, IListSource, INotifyCollectionChanged
    {
        private DefaultMetaDataTableAdapter tableAdapter;
        private AlbeBexAccessDataSet.DefaultMetaDataDataTable dataTable;
        private IRepositoryChangedAggregator repositoryChangedAggregator;

        public DefaultMetadataRepositoryDS(IRepositoryChangedAggregator repositoryChangedAggregator)
        {
            if (repositoryChangedAggregator != null)
            {
                this.repositoryChangedAggregator = repositoryChangedAggregator;
                this.repositoryChangedAggregator.RegisterMyEvents(this);
            }

            tableAdapter = new DefaultMetaDataTableAdapter();
            dataTable = new AlbeBexAccessDataSet.DefaultMetaDataDataTable();
            // ClearBeforeFill starts true, so Fill empties the table before reading; Refresh and
            // RejectChanges rely on the same clearing.
            tableAdapter.Fill(dataTable);
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public IDefaultMetadatum CreateNew()
        {
            var row = dataTable.NewDefaultMetaDataRow();
            // The row is added at once, so it is in state Added and is inserted by the next
            // SubmitChanges even if the caller only sets its fields.
            dataTable.AddDefaultMetaDataRow(row);
            return row;
        }

        object IRepository.CreateNew()
        {
            return CreateNew();
        }

        public IDefaultMetadatum GetByID(int ID)
        {
            return dataTable.FindByID(ID);
        }

        public IDefaultMetadatum this[int ID]
        {
            get { return GetByID(ID); }
        }

        /// <summary>
        /// Counts the rules of the printer that are not marked deleted, pending changes included.
        /// </summary>
        public int GetCountByAvailablePrinterId(int printerId)
        {
            // RowState is tested first because reading a field of a row marked deleted throws. For
            // example, with three rules for printer 5, one deleted but not yet submitted, the
            // count is 2.
            return dataTable.Count(row => row.RowState != DataRowState.Deleted && row.AvailablePrinterID == printerId);
        }

        public void SubmitChanges()
        {
            tableAdapter.Update(dataTable);
            OnCollectionReset();
        }

        public void RejectChanges()
        {
            // Reverting re-reads the database rather than undoing row by row, so rows written
            // elsewhere in the meantime appear too.
            tableAdapter.Fill(dataTable);
            OnCollectionReset();
        }

        public void Refresh()
        {
            tableAdapter.Fill(dataTable);
        }

        public IEnumerator<IDefaultMetadatum> GetEnumerator()
        {
            // The table's enumerator walks all Rows, including those marked deleted, until the
            // next save accepts the deletions.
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
            // This is a new List copied from the table, so rows added later are not in it; changes
            // are therefore announced as a Reset.
            return dataTable.ToList();
        }

        /// <summary>
        /// Marks the rule deleted; the next SubmitChanges removes it from the database. Null is
        /// ignored.
        /// </summary>
        public void Delete(IDefaultMetadatum entity)
        {
            // A row still in state Added is removed from the table outright, so nothing reaches
            // the database for it; any other implementation fails the cast.
            if (entity != null)
            {
                ((AlbeBexAccessDataSet.DefaultMetaDataRow)entity).Delete();
            }
        }

        void ICanDeleteRepository.Delete(object objectToDelete)
        {
            // Null passes the cast and is then ignored by Delete.
            Delete((IDefaultMetadatum)objectToDelete);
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

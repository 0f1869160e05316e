/*
 * Keeps the Users table in memory: it is filled once when constructed, changed through CreateNew,
 * Delete and the returned rows, and written back with SubmitChanges. RejectChanges and Refresh
 * re-read the table, discarding pending edits and deletions. Only RejectChanges and SubmitChanges
 * announce this as a Reset.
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

    /// <summary>
    /// Repository over the users table, supporting deletion as well as create, save and revert.
    /// </summary>
    public class UsersRepositoryDS : IUserRepository, IListSource, INotifyCollectionChanged
    {
        private UsersTableAdapter tableAdapter;
        private AlbeBexAccessDataSet.UsersDataTable dataTable;
        private IRepositoryChangedAggregator repositoryChangedAggregator;

        public UsersRepositoryDS(IRepositoryChangedAggregator repositoryChangedAggregator)
        {
            if (repositoryChangedAggregator != null)
            {
                this.repositoryChangedAggregator = repositoryChangedAggregator;
                this.repositoryChangedAggregator.RegisterMyEvents(this);
            }

            tableAdapter = new UsersTableAdapter();
            dataTable = new AlbeBexAccessDataSet.UsersDataTable();
            // Fill empties the table before reading, because ClearBeforeFill starts true.
            tableAdapter.Fill(dataTable);
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public IUser CreateNew()
        {
            var row = dataTable.NewUsersRow();
            // Added at once, so the new user is inserted on the next save.
            dataTable.AddUsersRow(row);
            return row;
        }

        object IRepository.CreateNew()
        {
            return CreateNew();
        }

        public IUser GetByID(int ID)
        {
            return dataTable.FindByID(ID);
        }

        public IUser this[int ID]
        {
            get { return GetByID(ID); }
        }

        public void SubmitChanges()
        {
            // Update inserts added users, updates changed ones and deletes marked ones; the Reset
            // afterwards tells listeners the whole list changed.
            tableAdapter.Update(dataTable);
            OnCollectionReset();
        }

        public void RejectChanges()
        {
            // Re-reading replaces all rows, so a user marked deleted but not yet saved comes back.
            tableAdapter.Fill(dataTable);
            OnCollectionReset();
        }

        public void Refresh()
        {
            // This is the same re-read, but CollectionChanged is not raised.
            tableAdapter.Fill(dataTable);
        }

        public IEnumerator<IUser> GetEnumerator()
        {
            // Rows marked deleted stay in the table until the next save, so they are enumerated
            // too.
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
            // This is a snapshot List; users created afterwards are not in it.
            return dataTable.ToList();
        }

        /// <summary>
        /// Marks the user deleted; the next SubmitChanges removes it from the database. Null is
        /// ignored.
        /// </summary>
        public void Delete(IUser objectToDelete)
        {
            // A user still in state Added is removed from the table outright, so no delete reaches
            // the database; any other IUser implementation fails the cast.
            if (objectToDelete != null)
            {
                ((AlbeBexAccessDataSet.UsersRow)objectToDelete).Delete();
            }
        }

        void ICanDeleteRepository.Delete(object objectToDelete)
        {
            // Null passes the cast and is ignored.
            Delete((IUser)objectToDelete);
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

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
    /// Repository over the settings table; settings are found by their fixed ID (see
    /// SettingParameter) and can be saved all at once or one by one.
    /// </summary>
    public class SettingsRepositoryDS : ISettingRepository, IListSource, INotifyCollectionChanged
    {
        private SettingsTableAdapter tableAdapter;
        private AlbeBexAccessDataSet.SettingsDataTable dataTable;
        private IRepositoryChangedAggregator repositoryChangedAggregator;

        public SettingsRepositoryDS(IRepositoryChangedAggregator repositoryChangedAggregator)
        {
            if (repositoryChangedAggregator != null)
            {
                this.repositoryChangedAggregator = repositoryChangedAggregator;
                this.repositoryChangedAggregator.RegisterMyEvents(this);
            }

            tableAdapter = new SettingsTableAdapter();
            dataTable = new AlbeBexAccessDataSet.SettingsDataTable();
            tableAdapter.Fill(dataTable);
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// The settings are a fixed set of IDs, so a new one has no ID of its own and is not added
        /// to the repository.
        /// </summary>
        public ISetting CreateNew()
        {
            return (ISetting)dataTable.NewRow();
        }

        object IRepository.CreateNew()
        {
            return CreateNew();
        }

        public ISetting GetByID(int ID)
        {
            // Returns null for an ID that has no row.
            return dataTable.FindByID(ID);
        }

        public ISetting this[int ID]
        {
            get { return GetByID(ID); }
        }

        public void SaveItem(ISetting setting)
        {
            // Only this row is written; other pending changes stay pending and listeners are not
            // told, so views keep what the user typed elsewhere.
            tableAdapter.Update((AlbeBexAccessDataSet.SettingsRow)setting);
        }

        public void SubmitChanges()
        {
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
            tableAdapter.Fill(dataTable);
        }

        public IEnumerator<ISetting> GetEnumerator()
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
            return dataTable.ToList();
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

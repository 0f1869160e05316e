/*
 * Keeps the InternalSettings table of the typed Access dataset in memory as a repository of named
 * settings. The constructor fills one DataTable and lookups go by Name. The string indexer adds a
 * row for any unknown name, so callers can assign it and persist it with SubmitChanges.
 * RejectChanges reloads from the database; both it and SubmitChanges raise a Reset on
 * CollectionChanged for bound views.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
namespace AlbeBex.Configurator.DAL.Access.RepositorysDS
{
    using AlbeBex.Configurator.DAL.Access.AlbeBexAccessDataSetTableAdapters;
    using AlbeBex.Configurator.DAL.Aggregator;
    using AlbeBex.Configurator.DAL.EntityInterfaces;
    using AlbeBex.Configurator.DAL.RepositoryInterfaces;

    public class InternalSettingsRepositoryDS : IInternalSettingRepository, IListSource, INotifyCollectionChanged
    {
        private InternalSettingsTableAdapter tableAdapter;
        private AlbeBexAccessDataSet.InternalSettingsDataTable dataTable;
        private IRepositoryChangedAggregator repositoryChangedAggregator;

        /// <summary>
        /// A null aggregator is accepted and not registered.
        /// </summary>
        public InternalSettingsRepositoryDS(IRepositoryChangedAggregator repositoryChangedAggregator)
        {
            if (repositoryChangedAggregator != null)
            {
                this.repositoryChangedAggregator = repositoryChangedAggregator;
                this.repositoryChangedAggregator.RegisterMyEvents(this);
            }

            tableAdapter = new InternalSettingsTableAdapter();
            dataTable = new AlbeBexAccessDataSet.InternalSettingsDataTable();
            tableAdapter.Fill(dataTable);
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public IInternalSetting CreateNew()
        {
            // Added to the table immediately, so it is inserted on the next SubmitChanges.
            var row = dataTable.NewInternalSettingsRow();
            dataTable.AddInternalSettingsRow(row);
            return row;
        }

        object IRepository.CreateNew()
        {
            return CreateNew();
        }

        public IInternalSetting GetByID(int ID)
        {
            return null;
        }

        public IInternalSetting this[int ID]
        {
            get { return GetByID(ID); }
        }

        public IInternalSetting GetByName(string name)
        {
            // Looks the row up by its Name key and gives null for an unknown name, unlike the
            // string indexer, which creates one.
            return dataTable.FindByName(name);
        }

        public IInternalSetting this[string name]
        {
            get
            {
                // As IInternalSettingRepository says: an unknown name creates the setting, saved
                // with the next SubmitChanges (the upgrade reads "DatabaseVersion" this way).
                var setting = dataTable.FindByName(name);
                // Calling this["X"] twice yields the same row: the first call adds it and the
                // second finds it, so one name never gets two new rows.
                if (setting == null)
                {
                    setting = dataTable.NewInternalSettingsRow();
                    // The name is set before the row is added, so it enters the table already
                    // carrying its key.
                    setting.Name = name;
                    dataTable.AddInternalSettingsRow(setting);
                }
                return setting;
            }
        }

        public void SubmitChanges()
        {
            // Writes new, changed and deleted settings, including rows created by the indexer.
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

        public IEnumerator<IInternalSetting> GetEnumerator()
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
            // Returns a snapshot list of the rows for binding.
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

/*
 * Base for view models over a repository of type T that holds items of type R. The constructor
 * creates the repository through the factory, registers with the change aggregator and binds a
 * BindingSource whose new rows come from the repository. Subclasses decide how to react to changes
 * in other repositories, and validation goes through the shared Validator.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AlbeBex.Configurator.BLL.RepositoryAggregator;
using AlbeBex.Configurator.BLL.Validation;
using AlbeBex.Configurator.DAL.Access.RepositorysDS;
using AlbeBex.Configurator.DAL.Aggregator;
using AlbeBex.Configurator.DAL.RepositoryInterfaces;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Validator = AlbeBex.Configurator.BLL.Validation.Validator;

namespace AlbeBex.Configurator.BLL.ViewModel
{
    public abstract class ViewModel<T, R> : IListenToRepositoryChanges
        where T : IRepository
    {
        public ViewModel()
        {
            repository = RepositoryDSFactory.CreateRepository<T>(RepositoryChangedAggregator.Aggregator);
            RepositoryChangedAggregator.Aggregator.StartListening(this);
            repoData.AllowNew = true;
            repoData.AddingNew +=
                repoData_AddingNew;
            repoData.DataSource = repository;
        }

        public abstract void ForeignRepositoryHasChanged(IRepository changedRepository);
        
        public T Repository
        {
            get { return repository; }
        }

        public BindingSource Data
        {
            get { return repoData; }
        }

        public virtual ValidationResults SubmitChanges()
        {
            // The repository is cast through object to a sequence of R, so T must enumerate R.
            // Nothing is saved when any item fails, and the results are returned either way.
            var validationResult = Validator.Validate<R>((IEnumerable<R>)(object)repository);

            if (!validationResult.Any())
            {
                Repository.SubmitChanges();
            }

            return validationResult;
        }

        public void Delete(R objectToDelete)
        {
            if (repository is ICanDeleteRepository)
            {
                ((ICanDeleteRepository<R>)repository).Delete(objectToDelete);
                // Removes the current row and saves at once without validation; a repository that
                // is not an ICanDeleteRepository is left untouched.
                repoData.RemoveCurrent();
                repository.SubmitChanges();
            }
        }

        public void Refresh()
        {
            // The binding source is detached during the reload and then reassigned, so bound
            // controls rebind to the refreshed data.
            repoData.DataSource = null;
            repository.Refresh();
            repoData.DataSource = repository;
        }

        public virtual ValidationResults Validate(object objectToValidate)
        {
            return Validator.Validate<R>((R)objectToValidate);
        }

        private T repository;
        private BindingSource repoData = new BindingSource();

        private void repoData_AddingNew(object sender, System.ComponentModel.AddingNewEventArgs e)
        {
            // With AllowNew set, every row added through the binding source is created by the
            // repository.
            e.NewObject = repository.CreateNew();
        }
    }
}

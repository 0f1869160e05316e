/*
 * View model for editing default metadata entries, with the metadata repository coming from the
 * base class and user and printer repositories exposed through their own BindingSources. The
 * constructor creates those repositories, sets the engine Processor's command-line arguments and
 * then its token bag, and only then binds the data. CreateCommandList gathers the known command
 * tokens by reflection. Validate adds command-specific checks to the base validation. RefreshData
 * reloads all three repositories and appends an "<all>" row with ID -1 to the user and printer
 * lists, and any change reported for those repositories triggers it.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using AlbeBex.Configurator.BLL.EntityBuilder;
using AlbeBex.Configurator.DAL.EntityInterfaces;
using AlbeBex.Configurator.DAL.RepositoryInterfaces;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using AlbeBex.Configurator.DAL.Access;
using AlbeBex.Configurator.DAL.Access.RepositorysDS;
using AlbeBex.Configurator.DAL.Access.Database;
using AlbeBex.Configurator.DAL.Aggregator;
using AlbeBex.EngineProcessor.Code.Meta;
using AlbeBex.EngineProcessor.Code.Helper;
using AlbeBex.EngineProcessor.Code.CoreProcessing;
using System.Reflection;
using System;
using AlbeBex.Configurator.BLL.RepositoryAggregator;

namespace AlbeBex.Configurator.BLL.ViewModel
{
    public class DefaultMetadatumViewModel : ViewModel<IDefaultMetadatumRepository, IDefaultMetadatum>, IListenToRepositoryChanges
    {
        private BindingSource userData = new BindingSource();
        private IUserRepository userRepository;

        public IUserRepository UserRepository
        {
            get { return userRepository; }
        }

        public BindingSource UserData
        {
            get { return userData; }
        }

        private BindingSource printerData = new BindingSource();
        private IAvailablePrinterRepository printerRepository;

        public IAvailablePrinterRepository PrinterRepository
        {
            get { return printerRepository; }
        }

        public BindingSource PrinterData
        {
            get { return printerData; }
        }
        public DefaultMetadatumViewModel()
            : base()
        {
            userRepository = RepositoryDSFactory.CreateRepository<IUserRepository>(RepositoryChangedAggregator.Aggregator);
            printerRepository = RepositoryDSFactory.CreateRepository<IAvailablePrinterRepository>(RepositoryChangedAggregator.Aggregator);

            //this method must be calles first!
            Processor.CommandLineArgs = new string[2] { Assembly.GetExecutingAssembly().Location, AlbeBex.Configurator.DAL.Access.Database.DatabaseHelper.GetDatabaseFilename() };
            // This is the engine's own DatabaseHelper, not the DAL helper that supplied the
            // database file name above.
            AlbeBex.EngineProcessor.Code.Helper.DatabaseHelper databaseHelper = new AlbeBex.EngineProcessor.Code.Helper.DatabaseHelper();
            Processor.TokenBag.InitTokenBagForAbusingByConfigurator(new ProcessorSettings(databaseHelper));


            // RefreshData later unbinds these sources and rebinds them to the same repositories.
            this.userData.DataSource = userRepository;
            this.printerData.DataSource = printerRepository;

        }

        /// <summary>
        /// Builds a sorted list of the PostScript tokens of every concrete IMetaData type in the
        /// albebex assembly.
        /// </summary>
        public List<string> CreateCommandList()
        {
            List<string> ret = new List<string>();
            // The assembly is loaded by name on every call, and Assembly.Load throws if it cannot
            // be found.
            Assembly assembly = Assembly.Load("albebex");

            Type[] types = assembly.GetTypes();
            foreach (Type t in types)
            {
                // Only concrete classes can be instantiated below.
                if (t.IsClass && !t.IsInterface && !t.IsAbstract)
                {
                    // The lookup is by simple interface name, so the namespace of IMetaData is not
                    // checked.
                    Type metaDataInterface = t.GetInterface("IMetaData");
                    if (metaDataInterface != null)
                    {
                        // Each match is instantiated with its parameterless constructor only to
                        // read its token.
                        object command = assembly.CreateInstance(t.FullName);
                        ret.Add((((IMetaData)command).PostScriptToken));
                    }
                }
            }
            // The default string sort orders the tokens and keeps duplicates.
            ret.Sort();

            return ret;
        }

        /// <summary>
        /// Validiert die Kommandos
        /// </summary>
        public override ValidationResults Validate(object objectToValidate)
        {
            // The base results come first, and any command error is appended to them.
            ValidationResults results = base.Validate(objectToValidate);
            // Callers must pass an IDefaultMetadatum, because TheMeta is dereferenced without a
            // null check.
            IDefaultMetadatum TheMeta = objectToValidate as IDefaultMetadatum;

            // With an empty value the command checks are skipped, so even an unknown command
            // passes here.
            if (string.IsNullOrEmpty(TheMeta.MetaValue))
                return results;

            // A null from the factory is treated as an unrecognized command and reported against
            // the Command property.
            var Meta = MetaDataFactory.CreateMeta(TheMeta.Command);
            if (Meta == null)
            {
                results.AddResult(new ValidationResult(string.Format("{0} is an unknown command", TheMeta.Command), objectToValidate, "Command", string.Empty, null));
                return results;
            }
            Meta.Value = TheMeta.MetaValue;

            // Only the first error of the meta object is reported, and it is attached to
            // MetaValue.
            Meta.Validate();
            if (Meta.HasErrors)
                results.AddResult(new ValidationResult(Meta.Errorlist[0], objectToValidate, "MetaValue", string.Empty, null));

            return results;
        }

        public void RefreshData()
        {
            // All three sources are detached before the repositories reload and are reattached
            // afterwards.
            printerData.DataSource = null;
            userData.DataSource = null;
            this.Data.DataSource = null;
            Repository.Refresh();
            PrinterRepository.Refresh();
            userRepository.Refresh();
            this.Data.DataSource = Repository;
            userData.DataSource = userRepository;
            printerData.DataSource = printerRepository;
            // Adds an "<all>" user whose ID is set to -1 through the dataset row type, then
            // rebinds so the new row appears in the source.
            var defaultUser = userRepository.CreateNew();
            defaultUser.UserID = "<all>";
            ((AlbeBexAccessDataSet.UsersRow)defaultUser).ID = -1;
            userData.DataSource = null;
            userData.DataSource = userRepository;

            // The printer list gets the same "<all>" row with ID -1 and the same rebinding.
            var defaultPrinter = printerRepository.CreateNew();
            defaultPrinter.PrinterName = "<all>";
            ((AlbeBexAccessDataSet.AvailablePrintersRow)defaultPrinter).ID = -1;
            printerData.DataSource = null;
            printerData.DataSource = printerRepository;
        }

        public override void ForeignRepositoryHasChanged(IRepository changedRepository)
        {
            // A change to users, printers or the metadata itself reloads everything, which also
            // adds the placeholder rows again.
            if (changedRepository is IUserRepository ||
                changedRepository is IAvailablePrinterRepository ||
                changedRepository is IDefaultMetadatumRepository)
                RefreshData();
        }
    }
}

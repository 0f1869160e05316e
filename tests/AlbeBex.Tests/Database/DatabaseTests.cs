/*
 * Runs the Configurator's data-access repositories against a private copy of the database file.
 * The constructor places that copy in a new temporary folder and registers it as DataDirectory, so
 * the connection string resolves to it. Repositories come from RepositoryDSFactory, optionally
 * with a change aggregator. Written rows are checked by reloading through a fresh repository and
 * by raw SQL through ConfiguratorDatabase.Run. Dispose clears DataDirectory before disposing the
 * folder, and because xUnit builds a new instance for every test, each test works on its own copy.
 */
using System;
using System.IO;
using System.Linq;
using AlbeBex.Configurator.DAL.Access.Database;
using AlbeBex.Configurator.DAL.Access.RepositorysDS;
using AlbeBex.Configurator.DAL.Aggregator;
using AlbeBex.Configurator.DAL.EntityInterfaces;
using AlbeBex.Configurator.DAL.RepositoryInterfaces;
using AlbeBex.Tests.Configurator;
using Xunit;

namespace AlbeBex.Tests.Database
{
    /// <summary>
    /// The Configurator's repositories on a copy of the shipped albebex.mdb: the test
    /// configuration's connection string names |DataDirectory|\albebex.mdb, and DataDirectory is
    /// set to a folder of the test's own.
    /// </summary>
    public sealed class DatabaseTests : IDisposable
    {
        private readonly TempFolder folder = new TempFolder();

        public DatabaseTests()
        {
            // The database file shipped next to the test assembly is copied rather than opened in
            // place, so tests can write to it.
            File.Copy(Path.Combine(Path.GetDirectoryName(typeof(DatabaseTests).Assembly.Location), "albebex.mdb"), folder.File("albebex.mdb"));
            // DataDirectory is the AppDomain value that replaces |DataDirectory| in a connection
            // string, so it must be set before the first repository opens a connection.
            AppDomain.CurrentDomain.SetData("DataDirectory", folder.Path);
        }

        public void Dispose()
        {
            // Cleared first, so no later code resolves the connection string to a folder that is
            // about to go.
            AppDomain.CurrentDomain.SetData("DataDirectory", null);
            folder.Dispose();
        }

        /// <summary>Counts the repositories registered and the change notices they sent.</summary>
        private sealed class CountingAggregator : IRepositoryChangedAggregator
        {
            /// <summary>
            /// Registered counts calls to RegisterMyEvents, and Changes counts CollectionChanged
            /// events raised by repositories registered that way; listener calls are ignored.
            /// </summary>
            public int Registered, Changes;
            public void StartListening(IListenToRepositoryChanges listener) { }
            public void StopListening(IListenToRepositoryChanges listener) { }
            public void RegisterMyEvents(IRepository repository) { Registered++; repository.CollectionChanged += (s, e) => Changes++; }
            public void UnregisterMyEvents(IRepository repository) { }
        }

        /// <summary>
        /// Passing no aggregator gives a repository that registers nowhere, which the counting test
        /// relies on to see exactly one registration.
        /// </summary>
        private static T create<T>(IRepositoryChangedAggregator aggregator = null)
        {
            return RepositoryDSFactory.CreateRepository<T>(aggregator);
        }

        private static object scalar(string sql, params object[] values)
        {
            // ExecuteScalar returns the first column of the first row, which for COUNT(*) arrives
            // as a long, hence the 1L comparisons.
            return ConfiguratorDatabase.Run(sql, values, command => command.ExecuteScalar());
        }

        [Fact]
        public void UserAndPrinterAreCreatedSavedAndReloaded()
        {
            // The resolved filename must be the copy, which proves DataDirectory took effect.
            Assert.Equal(folder.File("albebex.mdb"), DatabaseHelper.GetDatabaseFilename());

            var aggregator = new CountingAggregator();
            var users = create<IUserRepository>(aggregator);
            var user = users.CreateNew();
            user.UserID = "jdoe";
            user.EMail = "jdoe@example.com";
            user.First_Name = "John";
            user.Surname = "Doe";
            user.Folder = "jdoe";
            user.Active = true;
            // The delivery type repository is created without the aggregator, so the counts below
            // cover the user repository only: one registration and one change notice by the time
            // the user is submitted.
            user.DefaultDeliveryType = create<IDefaultDeliveryTypeRepository>().GetByID(2);
            users.SubmitChanges();
            // The ID is assigned when the row is submitted, so it is positive only after
            // SubmitChanges.
            Assert.True(user.ID > 0);
            Assert.Equal(1, aggregator.Registered);
            Assert.Equal(1, aggregator.Changes);

            var reloaded = create<IUserRepository>().GetByID(user.ID);
            Assert.Equal(new[] { "jdoe", "jdoe@example.com", "John", "Doe", "jdoe" },
                new[] { reloaded.UserID, reloaded.EMail, reloaded.First_Name, reloaded.Surname, reloaded.Folder });
            Assert.True(reloaded.Active);
            // Delivery type 2 is read back both as its ID and, through the navigation property, as
            // the folder type.
            Assert.Equal(2, reloaded.DefaultDeliveryTypeID);
            Assert.Equal("folder", reloaded.DefaultDeliveryType.Type);
            // The engine finds active users by Jet's True (-1).
            Assert.Equal(1L, scalar("SELECT COUNT(*) FROM [USERS] WHERE USERID = ? AND ACTIVE = ?", "JDOE", -1));

            var printers = create<IAvailablePrinterRepository>();
            var printer = printers.CreateNew();
            printer.PrinterName = "albebex Mail";
            printer.Comment = "to the sender";
            printers.SubmitChanges();
            var rules = create<IDefaultMetadatumRepository>();
            // One rule is tied to the new user and one to -1, both on the same printer and
            // command.
            foreach (var userID in new[] { reloaded.ID, -1 })
            {
                var rule = rules.CreateNew();
                rule.Command = "BCTO";
                rule.AvailablePrinter = printer;
                rule.RoutingUserID = userID;
            }
            rules.SubmitChanges();
            // "<all>" (-1) is stored as NULL, as the engine's rule queries read it.
            Assert.Equal(1L, scalar("SELECT COUNT(*) FROM [DefaultMetaData] WHERE [RoutingUserID] IS NULL AND [AvailablePrinterID] = ?", printer.ID));

            var reloadedPrinter = create<IAvailablePrinterRepository>().Single(p => p.ID == printer.ID);
            Assert.Equal("albebex Mail", reloadedPrinter.PrinterName);
            Assert.Equal("to the sender", reloadedPrinter.Comment);
            var reloadedRules = create<IDefaultMetadatumRepository>();
            // Reloading counts both rules for the printer. The -1 rule comes back with a null
            // User, the other resolves its user, and both resolve the printer by name.
            Assert.Equal(2, reloadedRules.GetCountByAvailablePrinterId(printer.ID));
            Assert.Equal(new[] { "jdoe", null }, reloadedRules.Select(r => r.User == null ? null : r.User.UserID));
            Assert.Equal(new[] { user.ID, -1 }, reloadedRules.Select(r => r.RoutingUserID));
            Assert.Equal("albebex Mail", reloadedRules.First().AvailablePrinter.PrinterName);
            // Deleting one rule through the repository drops the per-printer count from 2 to 1.
            reloadedRules.Delete(reloadedRules.First());
            Assert.Equal(1, reloadedRules.GetCountByAvailablePrinterId(printer.ID));
        }

        [Fact]
        public void InternalSettingIndexerIgnoresCaseAndCreatesUnknownNames()
        {
            var internalSettings = create<IInternalSettingRepository>();
            // A lower-case name finds DatabaseVersion, which holds 7 in the shipped copy.
            Assert.Equal("7", internalSettings["databaseversion"].Value);
            // An unknown name creates the setting, as the upgrade of an old database needs.
            Assert.Null(internalSettings["NewSetting"].Value);

            // Names are matched without regard to case on write too: FAXREPLACEMENTS updates the
            // existing FaxReplacements row.
            internalSettings["FAXREPLACEMENTS"].Value = "<faxReplacements />";
            internalSettings.SubmitChanges();
            var reloaded = create<IInternalSettingRepository>();
            Assert.Equal("<faxReplacements />", reloaded["FaxReplacements"].Value);
            // The created NewSetting is saved by the same SubmitChanges, so three names are
            // stored, shown here sorted; no extra row appears for the differently cased name.
            Assert.Equal(new[] { "DatabaseVersion", "FaxReplacements", "NewSetting" }, reloaded.Select(s => s.Name).OrderBy(n => n));
        }

        [Fact]
        public void EventsAreWrittenWithTheirType()
        {
            var events = create<IEventRepository>();
            // Event type 3 is stored with its text and user and reads back with the type text
            // Error; the timestamp is expected within five minutes of now.
            events.CreateNew(3, "Syncronization with AD deleted 1 users", "admin");
            events.SubmitChanges();

            var written = create<IEventRepository>().Single();
            Assert.Equal("Syncronization with AD deleted 1 users", written.EventText);
            Assert.Equal("admin", written.UserID);
            Assert.Equal("Error", written.Type.TypeText);
            Assert.True((DateTime.Now - written.DateTime).TotalMinutes < 5);
        }

        [Fact]
        public void MailProviderIsFoundByTheAddressDomain()
        {
            var providers = new MailServiceProviderRepositoryDS();
            // The domain is matched without regard to case, and the suggested SMTP user name for
            // this provider is the address's local part with a prefix.
            Assert.Equal("nc-someone", providers.GetProvider("someone@NetCologne.de").GetSuggestedSmtpUserName());

            // An address without @ throws ArgumentException, while a well-formed address with an
            // unlisted domain returns null.
            Assert.Throws<ArgumentException>(() => providers.GetProvider("someone.gmx.de"));
            Assert.Null(providers.GetProvider("someone@unknown.example"));
            // ServiceProviders lists every provider, checked here by one provider's name.
            Assert.Contains(providers.ServiceProviders(), p => p.Name == "Hotmail");
        }
    }
}

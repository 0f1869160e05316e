/*
 * Exercises the Configurator's view models, printer commands and upgrade converter against a
 * database copy that each test reaches through its own ConfiguratorDatabase field. Tests prepare
 * state with raw SQL through that helper, then drive a view model or command, and read the outcome
 * back as stored settings and query results. That way each test checks both what the business
 * layer returns and what it wrote. Settings are addressed by numeric ID. WinForms and DevExpress
 * editors are built in code and bound through FillControls, so validation and saving can be
 * triggered without a form. One test also starts the Configurator executable under Mono to check a
 * command-line run.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using AlbeBex.Configurator.BLL.Code;
using AlbeBex.Configurator.BLL.Command.Printer;
using AlbeBex.Configurator.BLL.RepositoryAggregator;
using AlbeBex.Configurator.BLL.ViewModel;
using AlbeBex.Configurator.DAL.Access.RepositorysDS;
using AlbeBex.Configurator.DAL.EntityInterfaces;
using AlbeBex.Configurator.DAL.RepositoryInterfaces;
using AlbeBex.Configurator.UI.Helper.Progress;
using AlbeBex.Runtime.Code.Licensing;
using DevExpress.XtraEditors;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using netDumbster.smtp;
using Xunit;

namespace AlbeBex.Tests.Configurator
{
    /// <summary>The Configurator's business layer on a copy of the shipped database.</summary>
    public sealed class ConfiguratorTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance of the class for every test, so each test gets its own
        /// database copy here and Dispose releases it afterwards; rows written by one test are
        /// never seen by another.
        /// </summary>
        private readonly ConfiguratorDatabase db = new ConfiguratorDatabase();

        public void Dispose()
        {
            db.Dispose();
        }

        /// <summary>
        /// Inserts a user with only an ID and the Active flag; the licence test below relies on
        /// Active deciding whether the user counts as in use.
        /// </summary>
        private void addUser(string userId, bool active)
        {
            db.Execute("INSERT INTO Users (UserID, Active) VALUES (?, ?)", userId, active);
        }

        [Fact]
        public void LicenceCountStaysAtOneUserWithoutValidKey()
        {
            // On the untouched copy, with no valid licence key stored, one licensed user is
            // expected before any user is added.
            Assert.Equal(1, Licensing.GetNumberOfLicencedUsers());

            addUser("ann", true);
            addUser("bob", true);
            addUser("carl", false);
            // Worked count: three users were added but only the two with Active true are in use,
            // so the message reads 2 of 1 and reports the program as inoperable because 2 exceeds
            // the single licensed user.
            Assert.Equal("2 of 1 licenses in use! albebex is currently inoperable", new UserViewModel().UpdateUserLicenceInfo());
        }

        [Fact]
        public void PlaceholdersAreFilledAndSaved()
        {
            // Replaces the $$ placeholders in the stored settings and writes them back, which is
            // why the checks below read the database rather than the view model.
            new SettingViewModel().CheckForSettingPlaceholders();

            // Setting 10 must come out with every $$ marker replaced and must end in the Default
            // subfolder.
            var folder = db.Setting(10);
            Assert.DoesNotContain("$$", folder);
            Assert.EndsWith(@"\Default", folder);
            // Setting 20000 is filled with the current machine's ID.
            Assert.Equal(LicenseKeyer.CurrentPCID, db.Setting(20000));
            var key = db.Setting(20001);
            // Setting 20001 must hold a generated key of five dash-separated groups; only its
            // shape is checked.
            Assert.Equal(5, key.Split('-').Length);
            // The freeware key is made for no application, so it licenses no further user.
            Assert.Equal(1, Licensing.GetNumberOfLicencedUsers());
        }

        /// <summary>
        /// Rebuilds a version 5 schema in the copy, runs the upgrade as the start-up path does, and
        /// checks moved data, re-added settings, new tables and the version number; the second half
        /// rolls the copy back to a half-finished version 6 and checks the last step can run again.
        /// </summary>
        [Fact]
        public void UpgradeBringsVersion5DatabaseTo7()
        {
            // Version 5: what versions 6 and 7 added is not there yet; users are in Routing.
            foreach (var table in new[] { "Users", "AvailablePrinters", "DefaultDeliveryType", "DefaultMetaData", "PrintLog", "MailServiceProvider", "MailServiceProviderMapping" })
                db.Execute("DROP TABLE " + table);
            // Before the upgrade, users lived in a Routing table; one user with an email address
            // is inserted so the move into Users can be checked.
            db.Execute("CREATE TABLE Routing (ID COUNTER, UserId TEXT(50), EMail TEXT(100), [First Name] TEXT(50), Surname TEXT(50), Folder TEXT(50), Active BIT, PRIMARY KEY (ID))");
            db.Execute("INSERT INTO Routing (UserId, EMail, Active) VALUES (?, ?, ?)", "ann", "ann@example.com", true);
            // These setting rows are removed so the upgrade has to add them again; the checks on
            // 506, 25003 and 26000 below depend on that.
            db.Execute("DELETE FROM Settings WHERE ID IN (506, 600, 601, 602, 603, 25001, 25002, 25003, 26000)");
            // SQLite cannot change a column's type in place, so Settings is rebuilt as S5 with the
            // old TEXT(255) value column, filled from the current rows, and renamed back.
            db.Execute("CREATE TABLE S5 (ID int, Description TEXT(255), SettingsValue TEXT(255), Comments MEMO, Type TEXT(250), PRIMARY KEY (ID))");
            db.Execute("INSERT INTO S5 SELECT * FROM Settings");
            db.Execute("DROP TABLE Settings");
            db.Execute("ALTER TABLE S5 RENAME TO Settings");
            // Marking the copy as version 5 is what makes NeedUpgradeDatabase true below.
            db.Execute("UPDATE InternalSettings SET [Value] = ? WHERE [Name] = ?", "5", "DatabaseVersion");

            // As the Configurator's start runs it (SettingViewModel.checkUpgrade).
            using (var conv = new UpgradeConverter(false))
            {
                Assert.True(conv.NeedUpgradeDatabase);
                // The progress GUI runs UpgradeDatabase as its background work; the using block
                // has no body, and the assertion after it expects the upgrade to be complete once
                // the block ends.
                using (new BackgroundWorkerLongProgressGui((s, e) => conv.UpgradeDatabase(), "Database is being updated.", BackgroundWorkerLongProgressGui.CancellationMode.NotCancelable))
                {
                }
                Assert.False(conv.NeedUpgradeDatabase);
            }

            Assert.Equal("7", db.Value("SELECT [Value] FROM InternalSettings WHERE [Name] = ?", "DatabaseVersion"));
            // COUNT(*) comes back as a 64-bit value, hence 0L; no row in sqlite_master means the
            // Routing table was dropped after its rows moved.
            Assert.Equal(0L, db.Value("SELECT COUNT(*) FROM sqlite_master WHERE name = ?", "Routing"));
            // The single user from Routing is now read through the users repository, keeps its
            // email address and is given the email delivery type.
            var ann = new UsersRepositoryDS(null).Single();
            Assert.Equal("ann@example.com", ann.EMail);
            Assert.Equal("email", ann.DefaultDeliveryType.Type);
            // Setting 506 is re-added with its placeholder text still in it; the upgrade does not
            // fill placeholders.
            Assert.Equal(@"$$WorkingFolders$$\SysCaller", db.Setting(506));
            // Version 6 makes the TEXT(255) values MEMO.
            Assert.Equal("TEXT", db.Value("SELECT type FROM pragma_table_info('Settings') WHERE name = ?", "SettingsValue"));
            // The re-added settings 26000 and 25003 start at 0.
            Assert.Equal("0", db.Setting(26000));
            Assert.Equal("0", db.Setting(25003));
            // The mail provider table is created with 60 providers, and the lookup by address
            // domain works on the upgraded data.
            Assert.Equal(60L, db.Value("SELECT COUNT(*) FROM MailServiceProvider"));
            Assert.Equal("mail.gmx.net", new MailServiceProviderRepositoryDS().GetProvider("x@gmx.de").SmtpServerAddress);
            var rules = new DefaultMetadataRepositoryDS(null);
            // Creating and submitting a rule through the repository proves the new DefaultMetaData
            // table accepts the columns the repository writes.
            rules.CreateNew().Description = "upgraded";
            rules.SubmitChanges();
            Assert.Equal(1L, db.Value("SELECT COUNT(*) FROM DefaultMetaData WHERE Description = ?", "upgraded"));

            // Step 07 failed after two providers, and runs again.
            db.Execute("DELETE FROM MailServiceProviderMapping");
            // Keeping providers 1 and 2 with no mappings rebuilds that half-done state; after the
            // rerun a total of 60 rather than 62 shows the two providers left behind were not
            // inserted a second time.
            db.Execute("DELETE FROM MailServiceProvider WHERE ID > 2");
            db.Execute("UPDATE InternalSettings SET [Value] = ? WHERE [Name] = ?", "6", "DatabaseVersion");
            // This time UpgradeDatabase is called directly, without the progress GUI.
            using (var conv = new UpgradeConverter(false))
                conv.UpgradeDatabase();
            Assert.Equal("7", db.Value("SELECT [Value] FROM InternalSettings WHERE [Name] = ?", "DatabaseVersion"));
            Assert.Equal(60L, db.Value("SELECT COUNT(*) FROM MailServiceProvider"));
            Assert.Equal("mail.gmx.net", new MailServiceProviderRepositoryDS().GetProvider("x@gmx.de").SmtpServerAddress);
        }

        [Fact]
        public void PrinterCommandsChangeQueueAndTableTogether()
        {
            var printers = new AvailablePrinterViewModel().Repository;
            // Each call builds a fresh AddPrinterCommand over the same repository; Execute returns
            // an empty string on success and a user-facing message otherwise, so the asserts
            // compare strings.
            Func<string, string, string> add = (name, comment) => new AddPrinterCommand("", "", "", null, printers).Execute(name, comment);

            Assert.Equal(string.Empty, add("Office", "2nd floor"));
            // Adding a printer also creates a queue folder for it.
            Assert.True(Directory.Exists(db.Queue("Office")));
            // A name of only whitespace counts as empty, and a second Office is rejected by name,
            // so the repository still holds exactly one printer.
            Assert.Equal("Please enter a printer name", add(" ", ""));
            Assert.Equal("Printer 'Office' already exists. Please enter another printer name", add("Office", ""));
            var office = printers.Single();
            Assert.Equal("2nd floor", office.Comment);

            // Renaming moves the queue: the old folder is gone, the new one exists, and the table
            // row carries the new name.
            Assert.Equal(string.Empty, new ModifyPrinterCommand("", "", "", office, printers).Execute("Sales", "1st floor"));
            Assert.False(Directory.Exists(db.Queue("Office")));
            Assert.True(Directory.Exists(db.Queue("Sales")));
            Assert.Equal("Sales", db.Value("SELECT PrinterName FROM AvailablePrinters"));

            var rules = new DefaultMetadatumViewModel().Repository;
            // Raw SQL adds one rule tied to the renamed printer and one with no printer; Refresh
            // reloads the rules repository so the delete command sees both rows.
            db.Execute("INSERT INTO DefaultMetaData (Active, AvailablePrinterID, Command, MetaValue) VALUES (?, ?, ?, ?)", true, office.ID, "bcsubject", "Sales");
            db.Execute("INSERT INTO DefaultMetaData (Active, Command, MetaValue) VALUES (?, ?, ?)", true, "bcsubject", "All");
            rules.Refresh();
            var delete = new DeletePrinterCommand("", "", "", office, printers, rules);
            // Deleting removes the queue folder, the printer row and only the rule tied to that
            // printer, leaving the rule that has no printer.
            Assert.Equal(string.Empty, delete.Execute("", ""));
            Assert.False(Directory.Exists(db.Queue("Sales")));
            Assert.Equal(0L, db.Value("SELECT COUNT(*) FROM AvailablePrinters"));
            Assert.Equal("All", db.Value("SELECT MetaValue FROM DefaultMetaData"));
        }

        [Fact]
        public void DeleteAllPrintersCommandEmptiesRulesAndPrinters()
        {
            var printers = new AvailablePrinterViewModel().Repository;
            new AddPrinterCommand("", "", "", null, printers).Execute("Office", "");
            new AddPrinterCommand("", "", "", null, printers).Execute("Sales", "");
            // One rule points at the first printer and one at no printer; unlike the single
            // delete, the delete-all command is expected to remove both.
            db.Execute("INSERT INTO DefaultMetaData (Active, AvailablePrinterID, Command, MetaValue) VALUES (?, ?, ?, ?)", true, printers.First().ID, "bcsubject", "x");
            db.Execute("INSERT INTO DefaultMetaData (Active, Command, MetaValue) VALUES (?, ?, ?)", true, "bcsubject", "All");
            // A printer whose queue is gone already.
            db.Execute("INSERT INTO AvailablePrinters (PrinterName) VALUES (?)", "Gone");

            // The printer inserted by SQL has no queue folder, so the command has to get past a
            // missing queue and still finish.
            var command = new DeleteAllPrintersCommand();
            var completed = false;
            // Completed is checked right after Execute returns, so the handler must have run by
            // then.
            command.Completed += (s, e) => completed = true;
            command.Execute();

            Assert.True(completed);
            Assert.Equal(0L, db.Value("SELECT COUNT(*) FROM AvailablePrinters"));
            // Every rule is gone, including the one with no printer.
            Assert.Equal(0L, db.Value("SELECT COUNT(*) FROM DefaultMetaData"));
            Assert.False(Directory.Exists(db.Queue("Office")) || Directory.Exists(db.Queue("Sales")));

            // /removeAllPrinters runs it in the background before the upgrade check; on a database
            // before version 6 (no rules table) it fails, and the program still ends normally.
            db.Execute("DROP TABLE DefaultMetaData");
            // The executable and its config are copied into the data folder, which is also the
            // working directory, while MONO_PATH points the runtime at the test's bin folder so
            // the other assemblies load from there.
            var bin = AppDomain.CurrentDomain.BaseDirectory;
            var folder = (string)AppDomain.CurrentDomain.GetData("DataDirectory");
            foreach (var file in new[] { "albebex_Configurator.exe", "albebex_Configurator.exe.config" })
                File.Copy(Path.Combine(bin, file), Path.Combine(folder, file), true);
            var start = new ProcessStartInfo("mono", "albebex_Configurator.exe /removeAllPrinters") { UseShellExecute = false, WorkingDirectory = folder };
            start.EnvironmentVariables["MONO_PATH"] = bin;
            using (var process = Process.Start(start))
            {
                // Waits at most 60000 ms, one minute; exit code 0 means the failed background
                // removal did not end the program with an error.
                Assert.True(process.WaitForExit(60000));
                Assert.Equal(0, process.ExitCode);
            }
        }

        [Fact]
        public void SettingsAreValidatedAndSavedWhenLeft()
        {
            var settings = new SettingViewModel();
            ValidationResults results = null;
            var saved = -1;
            settings.SettingViewModelValidated += (s, e) => results = e.Results;
            settings.SettingSaved += (s, e) => saved = e.SettingId;
            // The Tag carries the setting ID; the port's Tag is a string and the others are ints,
            // and FillControls is expected to load all three.
            var admin = new TextEdit { Tag = 5 };
            var port = new TextEdit { Tag = "25000" };
            var wizard = new CheckEdit { Tag = 26000 };
            settings.FillControls(new Control[] { admin, port, wizard });
            // Before any edit, the controls show the stored values: the default admin address and
            // a checked box for setting 26000.
            Assert.Equal("your@admin-email-address-here.com", admin.Text);
            Assert.True(wizard.Checked);

            admin.Text = "not an address";
            // Leaving the editor triggers validation; an invalid address is reported for setting 5
            // and nothing is written, so the stored default remains.
            ConfiguratorDatabase.Leave(admin);
            Assert.Contains(results, r => ((ISetting)r.Target).ID == 5 && r.Message == "not an address is not a valid email address");
            Assert.Equal("your@admin-email-address-here.com", db.Setting(5));

            port.Text = "70000";
            // 70000 is outside 0 to 65535, so the port keeps its stored 25.
            ConfiguratorDatabase.Leave(port);
            Assert.Contains(results, r => ((ISetting)r.Target).ID == 25000 && r.Message == "Please enter a number between 0 and 65535");
            Assert.Equal("25", db.Setting(25000));

            // Other settings still fail (SMTP user name and password are empty): only this one is saved.
            admin.Text = "admin@example.com";
            // Only the admin editor is left, so saved becomes 5 and port 2525 is never written;
            // the stored port is still 25.
            port.Text = "2525";
            ConfiguratorDatabase.Leave(admin);
            Assert.Equal(5, saved);
            Assert.Equal("admin@example.com", db.Setting(5));
            Assert.Equal("25", db.Setting(25000));

            // Unchecking the CheckEdit saves at once without a Leave, storing the unchecked state
            // as 0.
            wizard.Checked = false;
            Assert.Equal("0", db.Setting(26000));
        }

        [Fact]
        public void SenderAddressSuggestsMailProviderOnlyWhileServerIsEmpty()
        {
            // The SMTP server setting 4 is emptied first, because a provider is only suggested
            // while it is empty.
            db.SetSetting(4, "");
            var settings = new SettingViewModel();
            var sender = new TextEdit { Tag = 6 };
            var server = new TextEdit { Tag = 4 };
            settings.FillControls(new Control[] { sender, server });

            sender.Text = "x@gmx.de";
            // Leaving the sender editor looks up the provider by the address's domain. It fills
            // the server editor and stores the sender, the server, port 587, setting 25003 as 1
            // and setting 25001 as the sender address.
            ConfiguratorDatabase.Leave(sender);
            Assert.Equal("mail.gmx.net", server.Text);
            Assert.Equal(new[] { "x@gmx.de", "mail.gmx.net", "587", "1", "x@gmx.de" }, new[] { 6, 4, 25000, 25003, 25001 }.Select(db.Setting));

            // A second address from another domain changes nothing, now that the server is set.
            sender.Text = "y@web.de";
            ConfiguratorDatabase.Leave(sender);
            Assert.Equal("mail.gmx.net", db.Setting(4));

            // The wizard suggests the same way.
            db.SetSetting(4, "");
            // Once setting 4 is empty again, the wizard gets the same suggestion when its sender
            // setting is saved. Setting 25001 keeps the earlier address, so the wizard is expected
            // to change the server but leave that setting.
            var wizard = new WizardViewModel(RepositoryChangedAggregator.Aggregator);
            wizard.SenderEmailAddress.SettingsValue = "y@web.de";
            wizard.SaveSetting(wizard.SenderEmailAddress);
            Assert.Equal("smtp.web.de", db.Setting(4));
            Assert.Equal("x@gmx.de", db.Setting(25001));
        }

        [Fact]
        public void WizardSendsTestMail()
        {
            // netDumbster runs an SMTP server on a random loopback port, and settings 4 and 25000
            // point at it so the test mail is received in process.
            using (var smtp = Configuration.Configure().WithAddress(IPAddress.Loopback).WithRandomPort().Build())
            {
                db.SetSetting(4, "127.0.0.1");
                db.SetSetting(25000, smtp.Configuration.Port.ToString());
                db.SetSetting(5, "admin@example.com");
                db.SetSetting(6, "albebex@example.com");
                var wizard = new WizardViewModel(RepositoryChangedAggregator.Aggregator);

                // SendTestEmail returns validation results; IsValid means the mail went out, and
                // the success message names the addresses stored as settings 5 and 6.
                Assert.True(wizard.SendTestEmail().IsValid);
                Assert.Equal("Test email was sent to 'admin@example.com' from 'albebex@example.com'", wizard.SendTestMailSuccessMessage);
                var mail = smtp.ReceivedEmail.Single();
                Assert.Equal("albebex SMTP configuration valid", mail.Subject);
                Assert.Equal("admin@example.com", mail.ToAddresses.Single().Address);

                // Every setup error comes back at once, nothing is sent.
                wizard.SMTPServer.SettingsValue = " ";
                // A blank server and an invalid admin address give two results from one call, the
                // success message is cleared, and the server still holds only the first mail.
                wizard.AdministratorEmailAddress.SettingsValue = "nobody";
                Assert.Equal(2, wizard.SendTestEmail().Count);
                Assert.Equal(string.Empty, wizard.SendTestMailSuccessMessage);
                Assert.Equal(1, smtp.ReceivedEmailCount);
            }
        }

        [Fact]
        public void UsersAreValidatedByLengthAndRuleset()
        {
            var users = new UserViewModel();
            var user = users.Repository.CreateNew();
            // A 51-character UserID fails the length check, and it is the only failing field.
            user.UserID = new string('u', 51);
            Assert.Equal("UserID", users.Validate(user).Single().Key);

            var wizard = new WizardViewModel(RepositoryChangedAggregator.Aggregator);
            // On the untouched copy the wizard finds no existing user.
            Assert.False(wizard.DoesUserExist());
            var first = wizard.NewCreatedUser;
            // With UserID null, the wizard's ruleset fails the new user on UserID and on EMail, in
            // that order.
            first.UserID = null;
            Assert.Equal(new[] { "UserID", "EMail" }, wizard.ValidateUser(first).Select(r => r.Key));
        }

        [Fact]
        public void RulesOfferEngineCommandsAndCheckThem()
        {
            var rules = new DefaultMetadatumViewModel();
            // The command list must include engine tokens and be in ordinal order, checked by
            // comparing it with its own sorted copy.
            var commands = rules.CreateCommandList();
            Assert.Contains("bcsubject", commands);
            Assert.Contains("bctomail", commands);
            Assert.Equal(commands.OrderBy(c => c, StringComparer.Ordinal), commands);

            var rule = rules.Repository.CreateNew();
            // An unknown command yields exactly one message naming it.
            rule.Command = "bcnothing";
            rule.MetaValue = "x";
            Assert.Equal("bcnothing is an unknown command", rules.Validate(rule).Single().Message);
            // For bcfrommail the value is checked as an email address: an invalid one fails on
            // MetaValue, and a valid one passes with no results.
            rule.Command = "bcfrommail";
            rule.MetaValue = "not an address";
            Assert.Equal("MetaValue", rules.Validate(rule).Single().Key);
            rule.MetaValue = "ann@example.com";
            Assert.Empty(rules.Validate(rule));
        }

        [Fact]
        public void EventLogShowsNewEventsOnRefresh()
        {
            // Data is loaded first, and the event is then added with raw SQL, outside the view
            // model.
            var events = new EventViewModel();
            var data = events.Data;
            var before = data.Count;
            db.Execute("INSERT INTO Events ([DateTime], UserID, EventText, [Type]) VALUES (?, ?, ?, ?)", DateTime.Now, "ann", "PDF filed", 1);

            events.RefreshData();

            // RefreshData is expected to update the same collection instance rather than replace
            // it, so code holding the earlier reference also sees the new row.
            Assert.Same(data, events.Data);
            Assert.Equal(before + 1, data.Count);
            Assert.Contains(data.Cast<IEvent>(), e => e.EventText == "PDF filed");
        }
    }
}

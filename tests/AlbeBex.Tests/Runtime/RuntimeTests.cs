/*
 * Exercises runtime pieces: the fax-number replacement rules and how they are stored and ordered,
 * RetryCounter with RetryQueue, license key refusal, and internal settings on a fresh database
 * file. FileSettings points InternalSettingsBase at a Jet file of the test's own choosing, and
 * upgradeRules builds the rule set the replacement and settings tests share.
 */
using System;
using System.IO;
using System.Linq;
using AlbeBex.Runtime.Code.ErrorHandling;
using AlbeBex.Runtime.Code.FaxReplacements;
using AlbeBex.Runtime.Code.Licensing;
using AlbeBex.Runtime.Code.Settings;
using Xunit;
using Zeta.EnterpriseLibrary.Data;
using Zeta.EnterpriseLibrary.Data.OleDB;

namespace AlbeBex.Tests.Runtime
{
    public class RuntimeTests
    {
        /// <summary>Internal settings on a database file of its own.</summary>
        private sealed class FileSettings : InternalSettingsBase
        {
            private readonly SmartConnectionString _connectionString;

            public FileSettings(string databaseFilePath)
            {
                // The Jet connection string is built from the file path, so each test works on its
                // own .mdb.
                _connectionString = AdoNetOleDBQuerier.GetJetFilePathConnectionString(new FileInfo(databaseFilePath));
            }

            public override SmartConnectionString ConnectionString
            {
                get { return _connectionString; }
            }
        }

        /// <summary>The five rules the version-2 upgrade writes, in its order.</summary>
        private static FaxReplacementCollection upgradeRules()
        {
            var rules = new FaxReplacementCollection();
            // Traced on "+49 (89) 123-45": "\+"→"00" gives "0049 (89) 123-45", "^0049"→"0" gives
            // "0 (89) 123-45", "\+49" no longer matches, the bracket/dash rule gives "0 89 12345",
            // and "[^0-9+]" leaves "08912345".
            foreach (var rule in new[] { new[] { @"\+", "00" }, new[] { "^0049", "0" }, new[] { @"\+49", "0" }, new[] { @"[\-/\(\)\[\]\\\{\}]", "" }, new[] { "[^0-9+]", "" } })
            {
                var replacement = rules.CreateNewReplacement();
                replacement.Pattern = rule[0];
                replacement.Replacement = rule[1];
                replacement.Flags = "gi";
                // Count is read before Add, so the remarks run "rule 0" to "rule 4".
                replacement.Remarks = "rule " + rules.Count;
                rules.Add(replacement);
            }
            return rules;
        }

        [Fact]
        public void FaxReplacementsApplyTheUpgradeRulesInOrderPosition()
        {
            Assert.Equal("08912345", upgradeRules().Replace("+49 (89) 123-45"));

            // Stored in reverse, loaded back sorted by order position.
            var rules = upgradeRules();
            rules.Reverse();
            // Stored in reverse yet loaded with positions 1 to 5 and "\+" first, so loading orders
            // by OrderPosition, not by stored sequence.
            var loaded = FaxReplacementCollection.LoadFromString(rules.StoreToString());
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, loaded.Select(r => r.OrderPosition));
            Assert.Equal(new[] { @"\+", "^0049", @"\+49" }, loaded.Take(3).Select(r => r.Pattern));
            Assert.Equal("00", loaded[0].Replacement);
            Assert.Equal("gi", loaded[0].Flags);
            Assert.Equal("rule 0", loaded[0].Remarks);
            // Each loaded rule's Parent is the collection it was loaded into.
            Assert.Same(loaded, loaded[0].Parent);
            Assert.Equal("08912345", loaded.Replace("+49 (89) 123-45"));
        }

        [Fact]
        public void RetryCounterRetriesThenRethrowsOrQueuesAndRetryQueueRunsItsActions()
        {
            using (var folder = new TempFolder())
            {
                // An empty file is written first so the settings have a database file to open.
                File.WriteAllBytes(folder.File("x.mdb"), new byte[0]);
                var settings = new FileSettings(folder.File("x.mdb"));
                var calls = 0;
                var retries = new RetryQueue(settings);
                var counter = new RetryCounter(settings, retries);
                // With false, Guard makes ErrorRetryCount attempts and then rethrows the last
                // exception.
                Assert.Throws<InvalidOperationException>(() => counter.Guard(s => { calls++; throw new InvalidOperationException(); }, false));
                Assert.Equal(settings.ErrorRetryCount, calls);

                // Failed on every retry and put to the queue: no exception, the queue tries it again.
                var queued = 0;
                // With true, Guard returns null after ErrorRetryCount failures and queues the
                // action; the queue's run is the extra, successful call, hence ErrorRetryCount +
                // 1.
                Assert.Null(counter.Guard(s => { if (queued++ < settings.ErrorRetryCount) throw new IOException(); return "late"; }, true));
                retries.ProcessAndWaitUntilQueueFinished();
                Assert.Equal(settings.ErrorRetryCount + 1, queued);

                Assert.Equal("ok", counter.Guard(s =>
                {
                    // calls carries over from the first Guard, so this only throws while calls is
                    // below 6, and the call succeeds within the retries.
                    if (calls++ < 6)
                        throw new IOException();
                    return "ok";
                }, false));

                var queue = new RetryQueue(settings);
                var ran = 0;
                queue.Add(s => ran++);
                queue.Add(s => ran += 10);
                queue.ProcessAndWaitUntilQueueFinished();
                // Both queued actions run: 1 + 10 = 11.
                Assert.Equal(11, ran);
            }
        }

        [Fact]
        public void MadeUpMissingAndShortLicenseKeysAreRefused()
        {
            var keyer = new LicenseKeyer();
            // A made-up key, null, empty and a short key each leave the application unlicensed
            // after Initialize.
            foreach (var key in new[] { "k7m2-x9q4-b3n8-c5v1-z6w0", null, "", "abcd-efgh" })
            {
                keyer.Initialize(key);
                Assert.False(keyer.ApplicationIsLicensed(ApplicationID.V2));
            }
        }

        [Fact]
        public void InternalSettingsOnANewDatabaseFile()
        {
            using (var folder = new TempFolder())
            {
                File.WriteAllBytes(folder.File("new.mdb"), new byte[0]);
                var settings = new FileSettings(folder.File("new.mdb"));

                settings.CheckCreateInternalSettingsTable();
                // A second call on an existing table does not fail.
                settings.CheckCreateInternalSettingsTable();
                Assert.Null(settings.GetValue("DatabaseVersion"));

                settings.SetValue("DatabaseVersion", "7");
                settings.SetValue("DatabaseVersion", "8");
                settings.SetValue("Owner", "O'Brien");
                // The second SetValue replaces the first, and names are matched regardless of
                // case.
                Assert.Equal("8", settings.GetValue("databaseversion"));
                Assert.Equal("O'Brien", settings.GetValue("Owner"));

                settings.SetEncryptedValue("Password", "secret");
                // The encrypted value, read back raw, differs from the plain text.
                Assert.NotEqual("secret", settings.GetValue("Password"));

                settings.FaxReplacements = upgradeRules();
                // The rule collection is stored through the property and reads back with all five
                // rules.
                Assert.Equal(5, settings.FaxReplacements.Count);
            }
        }
    }
}

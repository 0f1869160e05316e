/*
 * Runs the engine on an EngineJob environment and checks its results through the file system and
 * the database tables. Most tests write a PostScript job with inline tokens and run it through
 * EngineJob.Run, the way the printer port hands over a job; one starts the program under Mono and
 * feeds the job on standard input. They then check the PDFs in the user folder, the XML file
 * written beside a PDF, the Events and PrintLog rows and the removal of the spooled job. Two tests
 * call TokenBag and RulesProcessor directly, with a Processor built only for its DatabaseHelper.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using AlbeBex.EngineProcessor.Code;
using AlbeBex.EngineProcessor.Code.CoreProcessing;
using AlbeBex.EngineProcessor.Code.Helper;
using AlbeBex.EngineProcessor.Code.Rules;
using Xunit;

namespace AlbeBex.Tests.Engine
{
    public class EngineTests
    {
        [Fact]
        public void JobFileBecomesPdfInTheUserFolderUnderTheSettingPatternWithEventsAndPrintLog()
        {
            using (var engine = new EngineJob())
            {
                // No administrator password is shipped, nor stored by the engine where it is missing.
                Assert.Equal(new object[] { "" }, Assert.Single(engine.Rows("SELECT SettingsValue FROM Settings WHERE ID = ?", 300)));
                // Removing the row lets the run show whether the engine writes it back; the
                // assertion after the run expects it not to.
                engine.Execute("DELETE FROM Settings WHERE ID = ?", 300);
                var job = engine.Job("ann", "Offer for customer 4711");
                engine.Run(job);
                Assert.Empty(engine.Rows("SELECT ID FROM Settings WHERE ID = ?", 300));

                var pdf = Assert.Single(engine.Pdfs("ann"));
                // With no destination token the name is the date and time of the run, an
                // underscore and the user ID.
                Assert.Matches(@"^\d{4}-\d\d-\d\d_\d\d-\d\d-\d\d_ann\.pdf$", pdf);
                Assert.Contains("Offer for customer 4711", engine.PdfText("ann", pdf));
                // The engine moves or removes the job file, leaving the spool empty.
                Assert.False(File.Exists(job));
                Assert.Empty(Directory.GetFiles(Path.GetDirectoryName(job)));
                Assert.Contains(engine.Rows("SELECT EventText FROM Events WHERE UserID = ?", "ann"), r => r[0].ToString().Contains("File moved to default folder"));
                var printLog = Assert.Single(engine.Rows("SELECT UserID, PageCount FROM PrintLog"));
                // One print log row: the job's user and the single page declared and drawn by
                // JobText.
                Assert.Equal("ann 1", string.Join(" ", printLog));
            }
        }

        [Fact]
        public void JobOnStandardInputOfTheProgramBecomesPdf()
        {
            using (var engine = new EngineJob())
            {
                // Only the database path is passed; with no job file argument the program reads
                // the job from standard input.
                var start = new ProcessStartInfo("mono", $"\"{Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "albebex.exe")}\" \"{engine.DatabasePath}\"")
                {
                    UseShellExecute = false,
                    RedirectStandardInput = true,
                    RedirectStandardError = true
                };
                // MONO_IOMAP=all makes Mono ignore case and accept backslashes in file paths.
                start.EnvironmentVariables["MONO_IOMAP"] = "all";
                start.WorkingDirectory = Path.GetDirectoryName(engine.DatabasePath);
                using (var process = Process.Start(start))
                {
                    process.StandardInput.Write(EngineJob.JobText("ann", "From standard input"));
                    process.StandardInput.Close();
                    // Standard error is read to its end before waiting, so a full pipe cannot
                    // block the program while the test waits for it to exit.
                    var errors = process.StandardError.ReadToEnd();
                    Assert.True(process.WaitForExit(120000));
                    // On failure the program's error output becomes the assertion message.
                    Assert.True(process.ExitCode == 0, errors);
                }

                var pdf = Assert.Single(engine.Pdfs("ann"));
                Assert.Contains("From standard input", engine.PdfText("ann", pdf));
            }
        }

        [Fact]
        public void JobTokensAndTheUserRuleNameTheFileAndFillTheXmlFile()
        {
            using (var engine = new EngineJob())
            {
                // Rule routed to user row 1 with command bcdestfile; [un] in its value is filled
                // with the user ID, giving offer_ann.
                engine.Execute("INSERT INTO DefaultMetaData (Active, Sort, RoutingUserID, Command, MetaValue) VALUES (?, ?, ?, ?, ?)", true, 1, 1, "bcdestfile", "offer_[un]");
                engine.Run(engine.Job("ann", "Offer", "bcsubject:Offer:bcend", "bcxml:customer;4711:bcend"));

                Assert.Equal(new[] { "offer_ann.pdf" }, engine.Pdfs("ann"));
                // TokenBag on Processor still holds the tokens of the last run, so the bcsubject
                // token from the job text can be read after Run.
                Assert.Equal("Offer", Processor.TokenBag.GetMetaData<string>("bcsubject"));
                var xml = File.ReadAllText(Path.Combine(engine.UserFolder("ann"), "offer_ann.xml"));
                Assert.Contains("<UserName>ann</UserName>", xml);
                // Each bcxml token "key;value" becomes an element named by the key.
                Assert.Contains("<customer>4711</customer>", xml);

                // An upper-case extension: the XML goes beside the PDF, not over it.
                engine.Run(engine.Job("ann", "Order", "bcdestfile:order.PDF:bcend", "bcxml:customer;4712:bcend"));
                Assert.StartsWith("%PDF", File.ReadAllText(Path.Combine(engine.UserFolder("ann"), "order.PDF")));
                // The XML file takes the PDF's base name with the extension replaced, whatever the
                // PDF extension's case.
                Assert.Contains("<customer>4712</customer>", File.ReadAllText(Path.Combine(engine.UserFolder("ann"), "order.xml")));
            }
        }

        [Fact]
        public void UnknownAndInactiveUsersGetNoPdfAndSurplusActiveUsersAreDeactivated()
        {
            using (var engine = new EngineJob())
            {
                engine.Execute("UPDATE Settings SET SettingsValue = ? WHERE ID = ?", "admin@example.com", 5);
                // No MailServer exists here, so notifying the address in setting 5 about the
                // unknown user fails and only an error event is left.
                engine.Run(engine.Job("bob", "Unknown user"));
                Assert.Empty(engine.Pdfs("bob"));
                // An unknown job user is not added to the Users table.
                Assert.Empty(engine.Rows("SELECT ID FROM Users WHERE UserID = ?", "bob"));
                Assert.Contains(engine.Rows("SELECT EventText FROM Events"), r => r[0].ToString().Contains("Error sending e-mail message to 'admin@example.com'"));

                // No licence key: one active user. Of ann and zoe, zoe goes (user IDs descending).
                engine.Execute("INSERT INTO Users (UserID, Active) VALUES (?, ?)", "zoe", true);
                // Running a job of the surplus user deactivates that user, and that job produces
                // no PDF.
                engine.Run(engine.Job("zoe", "Surplus user"));
                Assert.Empty(engine.Pdfs("zoe"));
                Assert.Equal(new object[] { "ann" }, Assert.Single(engine.Rows("SELECT UserID FROM Users WHERE Active <> ?", 0)));
                engine.Run(engine.Job("ann", "Licensed user"));
                Assert.Single(engine.Pdfs("ann"));
            }
        }

        [Fact]
        public void OversizedPdfIsNotDeliveredAndOldEventsAreRemoved()
        {
            using (var engine = new EngineJob())
            {
                engine.Execute("UPDATE Settings SET SettingsValue = ? WHERE ID = ?", "0", 30);
                engine.Execute("UPDATE Settings SET SettingsValue = ? WHERE ID = ?", "10", 200);
                // Forty events that the run is expected to remove, alongside refusing to deliver
                // the PDF.
                for (var i = 0; i < 40; i++)
                    engine.Execute("INSERT INTO Events (EventText, Type) VALUES (?, ?)", "old", 1);
                var job = engine.Job("ann", "Too big");
                engine.Run(job);

                Assert.Empty(engine.Pdfs("ann"));
                // The job is removed from the spool even though no PDF is delivered.
                Assert.Empty(Directory.GetFiles(Path.GetDirectoryName(job)));
                Assert.Empty(engine.Rows("SELECT ID FROM Events WHERE EventText = ?", "old"));
            }
        }

        [Fact]
        public void FileNamePlaceholdersAreFilledAndAPathOutOfTheFolderIsRefused()
        {
            using (var engine = new EngineJob())
            {
                engine.Run(engine.Job("ann", @"bcdestfile:[un]_[yyyy]-[MM]-[dd]:bcend"));
                // [un], [yyyy], [MM] and [dd] are replaced by the user ID and the parts of the
                // current date, and .pdf is appended.
                Assert.Equal(new[] { $"ann_{DateTime.Now:yyyy-MM-dd}.pdf" }, engine.Pdfs("ann"));

                var job = engine.Job("ann", @"bcdestfile:..\x:bcend");
                // A destination that climbs out of the user folder makes the run throw an
                // IOException.
                Assert.Throws<IOException>(() => engine.Run(job));
                // The spool's parent is the temporary folder, where "..\x" would otherwise have
                // placed x.pdf.
                Assert.False(File.Exists(Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(job)), "x.pdf")));
                // The job file is removed even when the run fails.
                Assert.False(File.Exists(job));
            }
        }

        [Fact]
        public void TokensAreReadWithUmlautsJoinedWhenRepeatedAndRejectedWhenInvalid()
        {
            using (var engine = new EngineJob())
            {
                // The Processor is only needed for its DatabaseHelper; no job is processed.
                var processor = new Processor(new[] { "albebex.exe", engine.DatabasePath });
                var tokenBag = new TokenBag();
                tokenBag.InitTokenBag("ann", new FileInfo(engine.Job("ann",
                    @"bcsubject:Gr\374\337e aus K\366ln:bcend", "bcxml:a;1:bcend", "bcxml:b;2:bcend",
                    "bctomail:no address:bcend", "bcbody:never ended")), new ProcessorSettings(processor.DatabaseHelper), processor.DatabaseHelper);

                // The PostScript octal escapes \374, \337 and \366 are read as ü, ß and ö.
                Assert.Equal("Grüße aus Köln", tokenBag.GetMetaData<string>("bcsubject"));
                // Repeated bcxml tokens are kept together as one list of key/value pairs in job
                // order.
                Assert.Equal(new[] { "a", "b" }, tokenBag.GetMetaData<System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>>("bcxml").Select(p => p.Key));
                Assert.False(tokenBag.MetadataCollection.ContainsKey("bctomail"));
                // A bctomail value that is no valid address is dropped from the tokens and
                // recorded as an error instead.
                Assert.Contains(tokenBag.MetadataErrorCollection, e => e.PostScriptToken == "bctomail");
                // A token with no closing :bcend is not taken.
                Assert.False(tokenBag.MetadataCollection.ContainsKey("bcbody"));
            }
        }

        [Fact]
        public void RulesApplyDefaultsThenPrinterThenUserThenBothAndSearchExpressionsLast()
        {
            using (var engine = new EngineJob())
            {
                var processor = new Processor(new[] { "albebex.exe", engine.DatabasePath });
                engine.Execute("INSERT INTO AvailablePrinters (PrinterName) VALUES (?)", "Office");
                var rules = new[]
                {
                    // Sort, printer ID, user ID, search expression, command, value
                    new object[] { 1, null, null, null, "bcsubject", "all" },
                    new object[] { 2, 1, null, null, "bcsubject", "printer" },
                    new object[] { 3, null, 1, null, "bcsubject", "user" },
                    new object[] { 4, 1, 1, null, "bcsubject", "both" },
                    new object[] { 5, 1, null, null, "bcbody", "printer" },
                    new object[] { 6, null, 1, null, "bcbody", "user" },
                    new object[] { 7, null, 1, null, "bcdestfile", "plain" },
                    new object[] { 8, null, null, "Invoice;%4711", "bcdestfile", "found" },
                };
                // Each rule is inserted as Active followed by the six values above; nulls become
                // DBNull so the columns stay empty.
                foreach (var rule in rules)
                    engine.Execute("INSERT INTO DefaultMetaData (Active, Sort, AvailablePrinterID, RoutingUserID, SearchExpression, Command, MetaValue) VALUES (?, ?, ?, ?, ?, ?, ?)",
                        new object[] { true }.Concat(rule.Select(v => v ?? DBNull.Value)).ToArray());

                var tokenBag = new TokenBag();
                // Each test pass starts from a token bag reset from the settings, so earlier
                // results do not carry over.
                tokenBag.InitTokenBagForAbusingByConfigurator(new ProcessorSettings(processor.DatabaseHelper));
                new RulesProcessor(tokenBag, processor.DatabaseHelper, "Office", "ann", "Invoice no. 4711").ProcessRules();
                // Precedence traced from the rules above: bcsubject ends as "both" from the
                // printer-and-user rule, bcbody as "user" over "printer", and the matching search
                // rule sets bcdestfile to "found".
                Assert.Equal("both", tokenBag.GetMetaData<string>("bcsubject"));
                Assert.Equal("user", tokenBag.GetMetaData<string>("bcbody"));
                Assert.Equal("found", tokenBag.GetMetaData<string>("bcdestfile"));

                tokenBag.InitTokenBagForAbusingByConfigurator(new ProcessorSettings(processor.DatabaseHelper));
                // No printer this time: only rules without a printer apply, and "Invoices 47110"
                // does not meet the search rule, so the plain user rule's "plain" remains.
                new RulesProcessor(tokenBag, processor.DatabaseHelper, null, "ann", "Invoices 47110").ProcessRules();
                Assert.Equal("user", tokenBag.GetMetaData<string>("bcsubject"));
                Assert.Equal("plain", tokenBag.GetMetaData<string>("bcdestfile"));

                // Each expression is searched from the start, and one occurrence meets both bounds.
                Assert.True(new SearchStringToPdfValidator("Invoice 4711 paid").DoesSearchStringMatch("4711;Invoice"));
                // "abcX" has a match with a start bound only and "Yabc" one with an end bound
                // only; no single occurrence has both, so the match fails.
                Assert.False(new SearchStringToPdfValidator("no. abcX Yabc").DoesSearchStringMatch("abc"));
                Assert.True(new SearchStringToPdfValidator("Xabc abc1").DoesSearchStringMatch("%abc"));
            }
        }
    }
}

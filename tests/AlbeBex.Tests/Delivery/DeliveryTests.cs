/*
 * Drives complete print jobs through the engine and checks what comes out: mail caught by a local
 * SMTP server, PDFs in user or destination folders, files in printer queues, programs started from
 * the SysCaller folder, and database rows. Each test builds an EngineJob and adjusts users and
 * settings with SQL. It then creates a job whose text carries tokens written as name:value:bcend,
 * runs it, and asserts on the results. PDF content is checked by extracting page text with PdfPig,
 * so a token missing from that text shows the engine removed it. Shell scripts and Mono's printer
 * list tie these tests to a Unix-like system.
 */
using System;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using AlbeBex.EngineProcessor.Code.CoreProcessing;
using AlbeBex.Runtime.Code.Licensing;
using AlbeBex.Tests.Engine;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Exceptions;
using Xunit;

namespace AlbeBex.Tests.Delivery
{
    /// <summary>
    /// No state is shared between tests; each one makes its own engine, mail server and queues in
    /// using blocks.
    /// </summary>
    public class DeliveryTests
    {
        [Fact]
        public void MailGoesToTheRoutingUserAndTheTokenRecipientsAndBadRecipientsReachTheAdministrator()
        {
            using (var engine = new EngineJob())
            using (var server = new MailServer(engine))
            {
                // Delivery type 1 puts the job's user among the mail recipients, which is why that
                // address appears in the list below.
                routed(engine, 1);
                var extra = Path.Combine(folder(engine), "extra.txt");
                File.WriteAllText(extra, "extra");
                // Two bctomail tokens differ only in case and one has no address; bcbody uses
                // ##$## as its line break, and bcattach and bcxml add the text and XML
                // attachments.
                var job = engine.Job("ann", "Offer", "bcsubject:Offer 4711:bcend", "bcbody:Dear Bob##$##see attached:bcend",
                    "bctomail:bob@example.com;Bob:bcend", "bctomail:BOB@example.com:bcend", "bctomail:no address:bcend",
                    "bccctomail:carl@example.com:bcend", "bcbcctomail:dora@example.com:bcend", "bcreplyto:office@example.com:bcend",
                    $"bcattach:{extra}:bcend", "bcxml:customer;4711:bcend");
                engine.Run(job);

                var mail = server.To("bob@example.com");
                // Worked recipients: the two differently cased addresses collapse into one, cc and
                // bcc join, and delivery type 1 adds the user, giving four; the bad address is not
                // among them.
                Assert.Equal(new[] { "ann@example.com", "bob@example.com", "carl@example.com", "dora@example.com" }, mail.Recipients.OrderBy(r => r));
                Assert.Equal("Offer 4711", mail.Message.Subject);
                // The pattern accepts LF or CRLF where ##$## stood.
                Assert.Matches("Dear Bob\r?\nsee attached", mail.Message.TextBody);
                Assert.Equal("office@example.com", mail.Message.ReplyTo.Mailboxes.Single().Address);
                Assert.Equal(new[] { ".pdf", ".txt", ".xml" }, mail.AttachmentNames.Select(Path.GetExtension).OrderBy(e => e));
                Assert.Contains("Offer", text(mail.Attachment(mail.AttachmentNames.Single(n => n.EndsWith(".pdf")))));
                // The unconvertible recipient is reported in a mail to the administrator, while
                // the delivery itself still goes out.
                Assert.Contains("bctomail: Could not convert 'no address'", server.To("admin@example.com").Message.TextBody);
                // Mailed: nothing is filed, and nothing stays beside the job.
                Assert.Empty(engine.Pdfs("ann"));
                // The folder holding the job file must be empty afterwards, so the job file itself
                // is gone too.
                Assert.Empty(Directory.GetFiles(Path.GetDirectoryName(job)));
            }
        }

        [Fact]
        public void PrintingUserGetsTheMailByDeliveryTypeCopyTokenOrSuccessSetting()
        {
            using (var engine = new EngineJob())
            using (var server = new MailServer(engine))
            {
                // With delivery type 2 the user is not a recipient by type; only the copy token or
                // the success setting adds them.
                routed(engine, 2);
                engine.Run(engine.Job("ann", "Folder user", "bctomail:bob@example.com:bcend"));
                engine.Run(engine.Job("ann", "Copy", "bctomail:bob@example.com:bcend", "bccopyme:1:bcend", "bcnosubject:1:bcend", "bcnobody:1:bcend"));
                // Switching setting 19 to 1 makes the third job mail the printing user as well.
                engine.Execute("UPDATE Settings SET SettingsValue = ? WHERE ID = ?", "1", 19);
                engine.Run(engine.Job("ann", "Success", "bctomail:bob@example.com:bcend"));

                var mails = server.Mails;
                // Worked recipient lists in order: the first job reaches only the token recipient,
                // bccopyme appends the user after it, and setting 19 puts the user first.
                Assert.Equal(new[] { "bob@example.com", "bob@example.com ann@example.com", "ann@example.com bob@example.com" }, mails.Select(m => string.Join(" ", m.Recipients)));
                // Without subject and body tokens the defaults are used, while bcnosubject and
                // bcnobody leave the second mail's subject empty and drop the default body.
                Assert.Equal("Default e-mail subject", mails[0].Message.Subject);
                Assert.Contains("Default e-mail body", mails[0].Message.TextBody);
                Assert.True(string.IsNullOrEmpty(mails[1].Message.Subject));
                Assert.DoesNotContain("Default e-mail body", mails[1].Message.TextBody);
            }
        }

        [Fact]
        public void FaxNumbersGoToTheGatewayAfterTheReplacementRules()
        {
            using (var engine = new EngineJob())
            using (var server = new MailServer(engine))
            {
                routed(engine, 1);
                // Settings 403 and 404 hold the gateway domain and the From address that the fax
                // mails are expected to use.
                engine.Execute("UPDATE Settings SET SettingsValue = ? WHERE ID = ?", "fax.example.com", 403);
                engine.Execute("UPDATE Settings SET SettingsValue = ? WHERE ID = ?", "fax@example.com", 404);
                engine.Run(engine.Job("ann", "Fax", "bcsubject:Order:bcend", "bctomail:+49 (89) 123-45:bcend", "bccctomail:0049 89/777:bcend", "bctomail:bob@example.com:bcend"));

                // Each fax number becomes its own mail to number@gateway, after the mail to the
                // normal recipients. For example, +49 (89) 123-45 arrives as 08912345 and 0049
                // 89/777 as 089777: the country prefix turns into 0, and brackets, spaces, dashes
                // and slashes are dropped.
                Assert.Equal(new[] { "ann@example.com bob@example.com", "08912345@fax.example.com", "089777@fax.example.com" }, server.Mails.Select(m => string.Join(" ", m.Recipients)));
                var fax = server.To("08912345@fax.example.com");
                Assert.Equal("fax@example.com", fax.Message.From.Mailboxes.Single().Address);
                Assert.Equal("Order", fax.Message.Subject);
                // Every mail, fax or not, carries one attachment whose text holds the job text.
                Assert.All(server.Mails, m => Assert.Contains("Fax", text(m.Attachment(m.AttachmentNames.Single()))));
            }
        }

        [Fact]
        public void NewTemplateIsMadeAndMergedBehindOrOverThePageByTokenOrSetting()
        {
            using (var engine = new EngineJob())
            {
                // A bcnewtemplate job saves its page as a template in the data folder's Templates
                // folder, without the token text and without filing a PDF for the user.
                engine.Run(engine.Job("ann", "LETTERHEAD", "bcnewtemplate:Head.pdf:bcend"));
                var template = text(File.ReadAllBytes(Path.Combine(folder(engine), "Templates", "Head.pdf")));
                Assert.Contains("LETTERHEAD", template);
                Assert.DoesNotContain("bcnewtemplate", template);
                Assert.Empty(engine.Pdfs("ann"));

                // Setting 505 holds the default layering and a bctemplatebackground token
                // overrides it; bcdestfile names each result so it can be found.
                engine.Run(engine.Job("ann", "Offer", "bctemplate:Head.pdf:bcend", "bcdestfile:setting1:bcend"));
                engine.Run(engine.Job("ann", "Offer", "bctemplate:Head.pdf:bcend", "bctemplatebackground:0:bcend", "bcdestfile:token0:bcend"));
                engine.Execute("UPDATE Settings SET SettingsValue = ? WHERE ID = ?", "0", 505);
                engine.Run(engine.Job("ann", "Offer", "bctemplate:Head.pdf:bcend", "bcdestfile:setting0:bcend"));
                engine.Run(engine.Job("ann", "Offer", "bctemplate:Head.pdf:bcend", "bctemplatebackground:1:bcend", "bcdestfile:token1:bcend"));

                // Worked: the default setting gives behind, token 0 gives over, setting 0 gives
                // over, and token 1 gives behind even with the setting still at 0.
                Assert.Equal(new[] { true, false, false, true }, new[] { "setting1", "token0", "setting0", "token1" }.Select(name => templateBehind(engine, name + ".pdf")));
            }
        }

        [Fact]
        public void PdfPasswordLocksTheMailedPdfAfterThePrintoutAndPasswordsAreBlankedOut()
        {
            using (var engine = new EngineJob())
            using (var server = new MailServer(engine))
            using (var queue = new PrinterQueue(engine, "Office"))
            {
                routed(engine, 1);
                // bcpdfpass sets the password needed to open the mailed PDF, bcadminpass gives a
                // second password, and bcprintout also sends the job to the Office queue.
                engine.Run(engine.Job("ann", "Secret offer", "bcpdfpass:geheim:bcend", "bcadminpass:ADMINPASS:bcend", "bcprintout:Office:bcend"));

                var mail = server.To("ann@example.com");
                var pdf = mail.Attachment(mail.AttachmentNames.Single());
                // PdfPig refuses the mailed file without a password and opens it with one; neither
                // password appears in the page text.
                Assert.Throws<PdfDocumentEncryptedException>(() => text(pdf));
                var pdfText = text(pdf, "geheim");
                Assert.Contains("Secret offer", pdfText);
                Assert.DoesNotContain("geheim", pdfText);
                Assert.DoesNotContain("ADMINPASS", pdfText);
                // The printed copy opens without a password, so only the mailed PDF is encrypted.
                Assert.Contains("Secret offer", text(File.ReadAllBytes(Assert.Single(queue.Files))));
            }
        }

        [Fact]
        public void PrintoutLandsInThePrinterQueueAndAnUnknownPrinterIsAMetadataError()
        {
            using (var engine = new EngineJob())
            using (var queue = new PrinterQueue(engine, "Office"))
            {
                // One known and one unknown printer: the known one gets the file and a PrintLog
                // row, the unknown one raises a metadata error naming bcprintout, and the job
                // still files its PDF once.
                engine.Run(engine.Job("ann", "Print me", "bcprintout:Office:bcend", "bcprintout:Nowhere:bcend"));

                Assert.Contains("Print me", text(File.ReadAllBytes(Assert.Single(queue.Files))));
                Assert.Equal(new object[] { "Office" }, Assert.Single(engine.Rows("SELECT PrinterName FROM PrintLog")));
                Assert.Contains(Processor.TokenBag.MetadataErrorCollection, e => e.PostScriptToken == "bcprintout");
                Assert.Single(engine.Pdfs("ann"));
            }
        }

        [Fact]
        public void ProgramFromTheSysCallerFolderGetsThePdfTheUserAndThePrinter()
        {
            using (var engine = new EngineJob())
            {
                var output = Path.Combine(folder(engine), "program");
                // The script writes its arguments to program.txt and copies its first argument,
                // the PDF, to program.pdf, so the test can see what the engine passed.
                program(engine, "archive.sh", $"echo \"$@\" > '{output}.txt'; cp \"$1\" '{output}.pdf'");
                // The number after the semicolon is how many seconds the engine waits for the
                // program, as the next test shows.
                var job = engine.Job("ann", "Archive me", "bccallbot:archive.sh;30:bcend");
                // PRINTER is set only around Run and cleared in finally; the printer name the
                // program receives is expected to come from it.
                Environment.SetEnvironmentVariable("PRINTER", "AlbeBexPdf");
                try { engine.Run(job); }
                finally { Environment.SetEnvironmentVariable("PRINTER", null); }

                var pdf = Assert.Single(engine.Pdfs("ann"));
                // Expected arguments: the PDF's path in the job's folder, the user, and the
                // printer name.
                Assert.Equal($"{Path.Combine(Path.GetDirectoryName(job), pdf)} ann AlbeBexPdf", File.ReadAllText(output + ".txt").Trim());
                Assert.Contains("Archive me", text(File.ReadAllBytes(output + ".pdf")));
            }
        }

        [Fact]
        public void EngineWaitsForAProgramUpToItsTimeoutAndReportsAMissingOne()
        {
            using (var engine = new EngineJob())
            {
                var done = Path.Combine(folder(engine), "done");
                // Both scripts take 3 seconds. With a 1 s timeout the engine returns before the
                // marker file exists; with 10 s it waits until the file is written.
                program(engine, "short.sh", $"sleep 3; touch '{done}1'");
                program(engine, "long.sh", $"sleep 3; touch '{done}2'");
                engine.Run(engine.Job("ann", "Short", "bccallbot:short.sh;1:bcend"));
                Assert.False(File.Exists(done + "1"));
                engine.Run(engine.Job("ann", "Long", "bccallbot:long.sh;10:bcend"));
                Assert.True(File.Exists(done + "2"));

                // A script name with no file in SysCaller produces a metadata error starting with
                // the executable-not-found text.
                engine.Run(engine.Job("ann", "Missing", "bccallbot:missing.sh;1:bcend"));
                Assert.Contains(Processor.TokenBag.MetadataErrorCollection, e => e.ErrorMessage.StartsWith("Executable file does not exist"));
            }
        }

        [Fact]
        public void DestinationFolderGetsThePdfWithAndWithoutImpersonationAndAFolderUserGetsOneCopy()
        {
            using (var engine = new EngineJob())
            {
                var destination = Path.Combine(folder(engine), "destination");
                Directory.CreateDirectory(destination);
                // With delivery type 2 the user's folder gets exactly one PDF, even though a
                // destination path is also given.
                engine.Execute("UPDATE Users SET DefaultDeliveryTypeID = ? WHERE UserID = ?", 2, "ann");
                engine.Run(engine.Job("ann", "First", $"bcdestpath:{destination}:bcend", "bcdestfile:[guid]:bcend"));
                Assert.Single(engine.Pdfs("ann"));
                // The second job runs with setting 600 at 1, the impersonation case in the test's
                // name, and must reach the same destination.
                engine.Execute("UPDATE Settings SET SettingsValue = ? WHERE ID = ?", "1", 600);
                engine.Run(engine.Job("ann", "Second", $"bcdestpath:{destination}:bcend"));

                // Each page text is cut at the bcdestpath token, which follows the job text; the
                // sorted prefixes must be exactly First and Second.
                Assert.Equal(new[] { "First", "Second" }, Directory.GetFiles(destination, "*.pdf").Select(f => text(File.ReadAllBytes(f))).Select(t => t.Substring(0, t.IndexOf("bcdestpath"))).OrderBy(t => t));
            }
        }

        [Fact]
        public void RegistrationTokenSendsTheRegistrationMailInsteadOfAPdf()
        {
            using (var engine = new EngineJob())
            using (var server = new MailServer(engine))
            {
                // bcregister sends a registration mail containing the machine ID to the given
                // address and files no PDF.
                engine.Run(engine.Job("ann", "Register", "bcregister:new@example.com:bcend"));

                var mail = Assert.Single(server.Mails);
                Assert.Equal(new[] { "new@example.com" }, mail.Recipients);
                Assert.Equal("Register albebex", mail.Message.Subject);
                Assert.Contains(LicenseKeyer.CurrentPCID, mail.Message.TextBody);
                Assert.Empty(engine.Pdfs("ann"));
            }
        }

        [Fact]
        public void SupportLogIsMailedAndAnOversizedPdfSendsTwoNoticesInstead()
        {
            using (var engine = new EngineJob())
            using (var server = new MailServer(engine))
            {
                routed(engine, 1);
                // bcloginfo mails the processing log with the job's subject prefixed by LOGINFO:,
                // carrying one attachment.
                engine.Run(engine.Job("ann", "Help", "bcsubject:Help:bcend", "bcloginfo:support@example.com:bcend"));
                var log = server.To("support@example.com");
                Assert.Equal("LOGINFO: Help", log.Message.Subject);
                Assert.Contains("Processing started.", log.Message.TextBody);
                Assert.Single(log.AttachmentNames);

                // Setting 30 at 0 makes every PDF too big, so instead of mailing the recipient the
                // engine sends two notices, one to the administrator and one to the printing user.
                engine.Execute("UPDATE Settings SET SettingsValue = ? WHERE ID = ?", "0", 30);
                engine.Run(engine.Job("ann", "Too big", "bctomail:bob@example.com:bcend"));
                Assert.Equal(new[] { "admin@example.com", "ann@example.com" }, server.Mails.Where(m => m.Message.Subject == "albebex: file size too big").Select(m => m.Recipients.Single()));
                Assert.DoesNotContain(server.Mails, m => m.Recipients.Contains("bob@example.com"));
            }
        }

        [Fact]
        public void PdfOfAUserBeyondTheLicensedCountCarriesTheTrialStamp()
        {
            using (var engine = new EngineJob())
            {
                // A user without an Active value counts first, so ann is beyond the one user allowed.
                engine.Execute("INSERT INTO Users (UserID) VALUES (?)", "old");
                // With one licensed user and an earlier user counted first, the printing user is
                // over the limit, so the stamp text is written into the filed PDF.
                engine.Run(engine.Job("ann", "Stamped"));

                Assert.Contains("User 'ann' exceeds the number of licensed users.", engine.PdfText("ann", Assert.Single(engine.Pdfs("ann"))));
            }
        }

        private static void routed(EngineJob engine, int deliveryType)
        {
            // Sets the job user's address and delivery type; the tests use 1 to put the user among
            // the recipients and 2 for a user who gets the PDF in a folder.
            engine.Execute("UPDATE Users SET EMail = ?, DefaultDeliveryTypeID = ? WHERE UserID = ?", "ann@example.com", deliveryType, "ann");
        }

        private static string folder(EngineJob engine)
        {
            // The data folder is the database's folder; templates, SysCaller scripts, queues and
            // output files all go under it.
            return Path.GetDirectoryName(engine.DatabasePath);
        }

        private static string text(byte[] pdf, string password = null)
        {
            // Page texts are joined with spaces; a password is only needed for encrypted files,
            // and without it PdfPig throws, as the password test expects.
            using (var document = PdfDocument.Open(pdf, new ParsingOptions { Password = password }))
                return string.Join(" ", document.GetPages().Select(page => page.Text));
        }

        /// <summary>True when the page draws the template (a form) before its own text.</summary>
        private static bool templateBehind(EngineJob engine, string pdfName)
        {
            // Reads the named PDF from the user's folder and inspects only page 1.
            using (var document = PdfDocument.Open(Path.Combine(engine.UserFolder("ann"), pdfName)))
            {
                var operators = document.GetPage(1).Operations.Select(o => o.Operator).ToList();
                // In PDF content streams, Do paints a named XObject such as the template form, and
                // Tj or TJ show text, so comparing their first positions tells which was drawn
                // first.
                return operators.IndexOf("Do") < operators.FindIndex(o => o == "Tj" || o == "TJ");
            }
        }

        private static void program(EngineJob engine, string name, string script)
        {
            // Scripts go in SysCaller under the data folder, where bccallbot finds them by name.
            var path = Path.Combine(folder(engine), "SysCaller", name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // The shebang line lets the file run directly and chmod +x marks it executable;
            // waiting for chmod makes sure the flag is set before the job runs.
            File.WriteAllText(path, "#!/bin/sh\n" + script + "\n");
            Process.Start("chmod", $"+x \"{path}\"").WaitForExit();
        }

        /// <summary>A printer queue of the print spooler stand-in, in the job's folder.</summary>
        private sealed class PrinterQueue : IDisposable
        {
            /// <summary>
            /// Full path of this printer's folder, where printed PDFs appear.
            /// </summary>
            private readonly string _folder;

            public PrinterQueue(EngineJob engine, string printerName)
            {
                // The queue root is passed on through ALBEBEX_PRINTER_QUEUES, and one folder per
                // printer is created under it before the printer list is read.
                Environment.SetEnvironmentVariable("ALBEBEX_PRINTER_QUEUES", Path.Combine(folder(engine), "queues"));
                _folder = Directory.CreateDirectory(Path.Combine(folder(engine), "queues", printerName)).FullName;
                // Mono reads the printer list once; asking for it reads it again.
                Assert.Contains(printerName, PrinterSettings.InstalledPrinters.Cast<string>());
            }

            /// <summary>
            /// Only PDFs are listed, so a test can use Assert.Single on the printed output.
            /// </summary>
            public string[] Files
            {
                get { return Directory.GetFiles(_folder, "*.pdf"); }
            }

            public void Dispose()
            {
                // Only the variable is cleared; the queue folder stays with the job's data.
                Environment.SetEnvironmentVariable("ALBEBEX_PRINTER_QUEUES", null);
            }
        }
    }
}

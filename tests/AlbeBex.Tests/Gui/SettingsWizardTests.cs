/*
 * Drives the Settings screen, the fax-rule screen and the startup wizard through their editors,
 * buttons and dialogs, then checks the screens and the database. Editor finds a setting's editor
 * by its Tag or by the name "setting" plus the id. Enter types into that editor and hands it to
 * ConfiguratorDatabase.Leave, after which the tests read saved values and messages. Click builds a
 * dialog handler that fills named fields and presses a button, and is passed to Answer to respond
 * to dialogs opened inside its using block.
 */
using System;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using AlbeBex.Configurator.GUI.UI;
using AlbeBex.Configurator.GUI.UI.UserControls;
using AlbeBex.Runtime.Code.FaxReplacements;
using AlbeBex.Tests.Configurator;
using DevExpress.XtraEditors;
using netDumbster.smtp;
using Xunit;

namespace AlbeBex.Tests.Gui
{
    /// <summary>
    /// The Settings screen with its fax rules, and the startup wizard, driven through their
    /// editors and buttons (the helpers are GuiTests').
    /// </summary>
    public sealed partial class GuiTests
    {
        /// <summary>The editor of a setting: its Tag (Settings screen) or its name (wizard) names the setting.</summary>
        private static BaseEdit Editor(Control screen, int settingId)
        {
            // Single throws unless exactly one editor matches. Equals compares the boxed int, so a
            // Tag holding the id as a string would not match.
            return All(screen).OfType<BaseEdit>().Single(e => Equals(e.Tag, settingId) || e.Name == "setting" + settingId);
        }

        private static void Enter(Control screen, int settingId, string text)
        {
            var editor = Editor(screen, settingId);
            editor.Text = text;
            // Setting Text alone is not what the tests rely on; every stored value and message is
            // checked only after this Leave call on the editor.
            ConfiguratorDatabase.Leave(editor);
        }

        /// <summary>The text of a message box (Mono's message box is a form that draws its text).</summary>
        private static string MessageText(Form box)
        {
            // Reads the private field by reflection; if the field is absent, GetField returns null
            // and GetValue throws a NullReferenceException.
            return (string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
        }

        /// <summary>Fills the fields (name, text, name, text, …) of the dialog and presses the button.</summary>
        private static Action<Form> Click(string button, params string[] fieldsAndTexts)
        {
            return dialog =>
            {
                // The array must hold name/text pairs, so an odd count throws on the last i + 1.
                for (var i = 0; i < fieldsAndTexts.Length; i += 2)
                    Find<Control>(dialog, fieldsAndTexts[i]).Text = fieldsAndTexts[i + 1];
                // Removing "&" lets a caption with a mnemonic marker such as "&Yes" match "Yes";
                // First takes the earliest match in All's order.
                All(dialog).OfType<Button>().First(b => b.Name == button || b.Text.Replace("&", "") == button).PerformClick();
            };
        }

        [Fact]
        public void SettingsAreSavedFromTheirEditorsWithMessagesBesideThem()
        {
            var screen = Show(new SettingsUserControl());
            Func<int, string> message = id => Find<Label>(screen, "message" + id).Text;
            // There is one tagged editor per row of Settings; the count is cast to long to match
            // the boxed value the query returns.
            Assert.Equal(db.Value("SELECT COUNT(*) FROM Settings"), (long)All(screen).OfType<BaseEdit>().Count(e => e.Tag != null));

            Enter(screen, 10, "/tmp/pdfs");
            string picker = null;
            // The handler records the type of the dialog the editor's button opens and closes it
            // without choosing, so the text stays as entered.
            using (Answer(dialog => { picker = dialog.GetType().Name; dialog.Close(); }))
                All(Editor(screen, 10)).OfType<Button>().Single().PerformClick();
            Assert.NotNull(picker);
            Assert.Equal("/tmp/pdfs", Editor(screen, 10).Text);

            // An invalid address is refused beside its editor; the other settings stay saved.
            Enter(screen, 5, "nobody");
            // Only the refused editor gets its message; 25002 already shows its own prompt, and 10
            // has none.
            Assert.Equal("nobody is not a valid email address", message(5));
            Assert.Equal("Please enter a value", message(25002));
            Assert.Equal(string.Empty, message(10));

            // The sender's provider fills server, port, SSL and user name while the server is empty.
            Enter(screen, 4, "");
            Assert.Equal("SMTP Server must not be null", message(4));
            Enter(screen, 6, "x@gmx.de");
            Assert.Equal(new[] { "mail.gmx.net", "587", "x@gmx.de" }, new[] { 4, 25000, 25001 }.Select(id => Editor(screen, id).Text));
            Assert.True(((CheckEdit)Editor(screen, 25003)).Checked);
            Assert.Equal(string.Empty, message(4));
            Assert.Equal("Please enter a value", message(25002));
            Assert.Equal("'Sender e-mail address' saved.", Find<Label>(screen, "savedLabelControl").Text);
            Enter(screen, 6, "y@web.de");
            // The server is no longer empty, so the second sender leaves it unchanged.
            Assert.Equal("mail.gmx.net", Editor(screen, 4).Text);

            Enter(screen, 602, "s3cret");
            // The stored value differs from the typed text, yet a fresh SettingsUserControl shows
            // "s3cret", so the screen turns the stored form back into the text.
            Assert.NotEqual("s3cret", db.Setting(602));
            using (var again = new SettingsUserControl())
                Assert.Equal("s3cret", Editor(again, 602).Text);
        }

        [Fact]
        public void FaxRulesAreAddedMovedEditedAndDeleted()
        {
            var screen = Show(new FaxRegexConfigurationUserControl());
            // Parses the stored row on each call, so every assertion sees the database rather than
            // the list on screen.
            Func<FaxReplacementCollection> stored = () => FaxReplacementCollection.LoadFromString((string)db.Value("SELECT [Value] FROM InternalSettings WHERE Name = ?", "FaxReplacements"));
            Action<string> press = name => Find<Button>(screen, name).PerformClick();

            using (Answer(Click("okSimpleButton", "patternTextEdit", @"^\+41", "replacementTextEdit", "0041", "flagsTextEdit", "gi")))
                press("buttonNew");
            // Five rules were already stored, so the new one is the sixth, at index 5.
            Assert.Equal(6, stored().Count);
            Assert.Equal(@"^\+41", stored()[5].Pattern);

            // The new rule stays selected, so moving it up swaps it with "[^0-9+]" at index 4,
            // both in storage and in the ListView.
            press("buttonMoveUp");
            Assert.Equal(new[] { @"^\+41", "[^0-9+]" }, stored().Skip(4).Select(r => r.Pattern));
            Assert.Equal(@"^\+41", Find<ListView>(screen).Items[4].Text);

            // Cancel keeps the rule as it was; OK stores the edit.
            using (Answer(Click("cancelSimpleButton", "replacementTextEdit", "x"), Click("okSimpleButton", "remarksMemoEdit", "Swiss")))
            {
                // The first edit dialog is answered by the Cancel handler (replacement "x" typed,
                // then dropped), the second by the OK handler (remarks "Swiss"); the next
                // assertion shows "0041" survived.
                press("buttonEdit");
                press("buttonEdit");
            }
            Assert.Equal(new[] { "0041", "gi", "Swiss" }, new[] { stored()[4].Replacement, stored()[4].Flags, stored()[4].Remarks });

            // Deleting asks for confirmation, answered with "Yes".
            using (Answer(Click("Yes")))
                press("buttonDelete");
            Assert.Equal(5, stored().Count);
            Assert.DoesNotContain(stored(), r => r.Pattern == @"^\+41");
        }

        [Fact]
        public void WizardWalksFoldersMailFirstUserPrintersAndStartChoice()
        {
            // The Settings panel is open while the wizard runs.
            var settings = Show(new SettingsUserControl());
            // A netDumbster SMTP server on the loopback address and a random port receives the
            // test mails.
            using (var smtp = Configuration.Configure().WithAddress(IPAddress.Loopback).WithRandomPort().Build())
            using (var wizard = new StartupWizardXtraForm())
            {
                wizard.Show();
                Application.DoEvents();
                var next = Find<Button>(wizard, "nextSimpleButton");
                // Exactly one panel named "…Page" is visible at a time, and its name tells which
                // page is showing.
                Func<string> page = () => All(wizard).OfType<Panel>().Single(p => p.Visible && p.Name.EndsWith("Page")).Name;
                // The wizard's private ErrorProvider is read by reflection to check the error set
                // on a field.
                var errors = (ErrorProvider)typeof(StartupWizardXtraForm).GetField("errorProvider", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(wizard);
                string shown = null;
                Action sendTestMail = () =>
                {
                    using (Answer(dialog => { shown = MessageText(dialog); dialog.Close(); }))
                        Find<Button>(wizard, "sendTestMailSimpleButton").PerformClick();
                };

                // The first Next leaves the opening page for foldersPage.
                next.PerformClick();
                Assert.Equal("foldersPage", page());
                Enter(wizard, 10, "/tmp/pdfs");
                // The wizard stores the folder as soon as its editor is left, before any further
                // Next.
                Assert.Equal("/tmp/pdfs", db.Setting(10));

                next.PerformClick();
                Enter(wizard, 5, "admin@example.com");
                Enter(wizard, 6, "albebex@example.com");
                Enter(wizard, 4, "127.0.0.1");
                // Port 1 makes the test mail fail: the message is not the success text, is not
                // empty, and nothing arrives.
                Enter(wizard, 25000, "1");
                Enter(wizard, 8, "Your PDF");
                Assert.Equal("Default e-mail body", Editor(wizard, 9).Text);
                sendTestMail();
                Assert.DoesNotContain("Test email was sent", shown);
                Assert.NotEmpty(shown);
                Assert.Equal(0, smtp.ReceivedEmailCount);
                // With the server's real port the same mail goes through and reaches the
                // administrator address.
                Enter(wizard, 25000, smtp.Configuration.Port.ToString());
                sendTestMail();
                Assert.Equal("Test email was sent to 'admin@example.com' from 'albebex@example.com'", shown);
                Assert.Equal("admin@example.com", smtp.ReceivedEmail.Single().ToAddresses.Single().Address);
                // Refused: the administrator address stays as stored.
                Enter(wizard, 5, "nobody");

                // Without an e-mail address the user is refused and the page stays.
                next.PerformClick();
                Assert.Equal("userPage", page());
                Find<Control>(wizard, "UserIDTextEdit").Text = "ann";
                // With only a user ID the page stays, and the error provider marks the e-mail
                // field.
                next.PerformClick();
                Assert.Equal("userPage", page());
                Assert.Equal("Email address is required", errors.GetError(Find<Control>(wizard, "EMailTextEdit")));
                Find<Control>(wizard, "EMailTextEdit").Text = "ann@example.com";
                var deliveryType = Find<ComboBox>(wizard, "deliveryTypeComboBox");
                Assert.Equal("email", deliveryType.Text);
                deliveryType.SelectedIndex = deliveryType.FindStringExact("folder");
                next.PerformClick();
                // Choosing "folder" stores DefaultDeliveryTypeID 2, and the new user is active.
                Assert.Equal(1L, db.Value("SELECT COUNT(*) FROM Users WHERE UserID = ? AND EMail = ? AND Active <> 0 AND DefaultDeliveryTypeID = ?", "ann", "ann@example.com", 2));

                Assert.Equal("printersPage", page());
                // PrinterName("Office") answers the add-printer dialog; the label then counts one
                // installed printer.
                using (Answer(PrinterName("Office")))
                    Find<Button>(wizard, "addPrinterSimpleButton").PerformClick();
                Assert.Equal("1 printer(s) installed.", Find<Label>(wizard, "printersLabelControl").Text);

                next.PerformClick();
                ((CheckEdit)Editor(wizard, 26000)).Checked = false;
                // Unchecking the start choice stores "0" in setting 26000 at once.
                Assert.Equal("0", db.Setting(26000));
                // The last Next closes the wizard, which disposes it.
                next.PerformClick();
                Assert.True(wizard.IsDisposed);
            }

            // The Settings panel shows what the wizard stored (not what it refused), and leaving
            // its editor keeps it.
            Assert.Equal("admin@example.com", Editor(settings, 5).Text);
            // The Settings panel, open throughout, shows the values the wizard stored, not the
            // refused "nobody".
            Assert.Equal("Your PDF", Editor(settings, 8).Text);
            ConfiguratorDatabase.Leave(Editor(settings, 5));
            // Leaving the panel's editor keeps the stored address.
            Assert.Equal("admin@example.com", db.Setting(5));
        }

        [Fact]
        public void WizardOpensAtStartWhileChosenAndSkipsFirstUserWhenThereIsOne()
        {
            // With a user already present, the wizard skips its first-user page.
            db.Execute("INSERT INTO Users (UserID, Active) VALUES (?, ?)", "ann", true);
            string reached = null;
            Action<Form> walk = wizard =>
            {
                // Three Next presses go opening → folders → mail → printers; without the skip they
                // would end on userPage.
                for (var i = 0; i < 3; i++)
                    Find<Button>(wizard, "nextSimpleButton").PerformClick();
                reached = All(wizard).OfType<Panel>().Single(p => p.Visible && p.Name.EndsWith("Page")).Name;
                wizard.Close();
            };
            // Showing MainRibbonForm opens the wizard, which walk answers and closes.
            using (Answer(walk))
            using (var form = new MainRibbonForm())
            {
                form.Show();
                Application.DoEvents();
            }
            Assert.Equal("printersPage", reached);

            reached = null;
            // Setting 26000 to "0" stops the wizard from opening, so reached stays null.
            db.SetSetting(26000, "0");
            using (Answer(walk))
            using (var form = new MainRibbonForm())
            {
                form.Show();
                Application.DoEvents();
            }
            Assert.Null(reached);
        }
    }
}

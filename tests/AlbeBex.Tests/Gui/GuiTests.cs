/*
 * Drives Configurator screens as a user would, each shown filling a host form on a fresh database
 * copy that xUnit creates with each test instance and disposes after it. Helpers find controls by
 * type or name, reach the DataGridView inside a screen's GridControl, type into cells by column
 * header, move between rows to post them and raise key presses. Answer handles modal windows that
 * block the test thread while open. Each test checks its results in the database copy and in the
 * screen's own controls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AlbeBex.Configurator.GUI;
using AlbeBex.Configurator.GUI.UI;
using AlbeBex.Configurator.GUI.UI.UserControls;
using AlbeBex.Tests.Configurator;
using DevExpress.XtraGrid;
using Xunit;

namespace AlbeBex.Tests.Gui
{
    /// <summary>
    /// The Configurator's screens, shown in a window (under Xvfb) on a copy of the shipped
    /// database, driven through their grids and buttons as a user drives them. The modal windows
    /// they open are answered from a timer that ticks inside their message loop.
    /// </summary>
    public sealed partial class GuiTests : IDisposable
    {
        private readonly ConfiguratorDatabase db = new ConfiguratorDatabase();
        /// <summary>
        /// One host per test; Show docks a screen into it, so a test works with one screen at a
        /// time.
        /// </summary>
        private readonly Form host = new Form { ClientSize = new Size(900, 450) };

        public void Dispose()
        {
            host.Dispose();
            db.Dispose();
        }

        private T Show<T>(T control) where T : Control
        {
            control.Dock = DockStyle.Fill;
            host.Controls.Add(control);
            host.Show();
            // Lets the form's pending messages, such as load and layout, be handled before the
            // test touches the control.
            Application.DoEvents();
            return control;
        }

        private static T Find<T>(Control parent, string name = null) where T : Control
        {
            // Without a name the first control of the type in All's order is taken; with a name,
            // Controls.Find searches all descendants.
            return (name == null ? All(parent) : parent.Controls.Find(name, true)).OfType<T>().First();
        }

        private static IEnumerable<Control> All(Control parent)
        {
            // Depth-first with each control after its own descendants, so Find without a name
            // prefers the deepest matching control.
            return parent.Controls.Cast<Control>().SelectMany(c => All(c).Concat(new[] { c }));
        }

        private static DataGridView Grid(Control screen)
        {
            // Single throws unless the screen's grid control contains exactly one DataGridView.
            return All(Find<GridControl>(screen)).OfType<DataGridView>().Single();
        }

        private static DataGridViewCell Cell(DataGridView grid, int row, string header)
        {
            // Columns are found by their header text; First throws if no column has that header.
            return grid.Rows[row].Cells[grid.Columns.Cast<DataGridViewColumn>().First(c => c.HeaderText == header).Index];
        }

        /// <summary>Types the text into the cell's editor and commits it.</summary>
        private static void Type(DataGridView grid, int row, string header, string text)
        {
            grid.CurrentCell = Cell(grid, row, header);
            // BeginEdit(true) selects the cell's current text; setting Text and ending the edit
            // commits the new value to the cell.
            grid.BeginEdit(true);
            grid.EditingControl.Text = text;
            grid.EndEdit();
        }

        /// <summary>Moves to another row, which leaves (validates and posts) the current one.</summary>
        private static void MoveTo(DataGridView grid, int row)
        {
            // The column stays the same, so only the row changes.
            grid.CurrentCell = grid.Rows[row].Cells[grid.CurrentCell.ColumnIndex];
            Application.DoEvents();
        }

        private static void Press(Control control, Keys key)
        {
            // OnKeyDown is protected, so reflection raises the key event on the control directly,
            // with no focus or real keyboard needed.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { new KeyEventArgs(key) });
        }

        /// <summary>Answers the modal windows opened while it lives, one action per window, in order.</summary>
        private static IDisposable Answer(params Action<Form>[] answers)
        {
            var pending = new Queue<Action<Form>>(answers);
            // A Windows Forms timer ticks on the UI thread, including inside a modal window's own
            // message loop, so it can act while ShowDialog blocks the test.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // The last visible modal form is taken as the window to answer.
                var dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                // One action per tick while a modal window is open; an action that leaves its
                // window open gets the next action at the next tick, so each action should close
                // its window.
                if (dialog != null && pending.Count > 0)
                    pending.Dequeue()(dialog);
            };
            timer.Start();
            // Disposing the timer when the using block ends stops it, so leftover actions never
            // reach later windows.
            return timer;
        }

        private static Action<Form> PrinterName(string name)
        {
            return dialog =>
            {
                // Fills the name input and confirms with OK.
                Find<Control>(dialog, "inputTextBox").Text = name;
                Find<Button>(dialog, "okSimpleButton").PerformClick();
            };
        }

        /// <summary>
        /// Dismisses a window without answering it.
        /// </summary>
        private static readonly Action<Form> Close = dialog => dialog.Close();

        [Fact]
        public void MainWindowStartsOnUsersAndSwitchesPanels()
        {
            db.SetSetting(26000, "0");
            using (var form = new MainRibbonForm())
            {
                form.Show();
                Application.DoEvents();

                // After start-up, setting 10 must hold no "$$".
                Assert.DoesNotContain("$$", db.Setting(10));
                var panel = Find<Panel>(form, "mainPanelControl");
                Assert.IsType<UserListViewUserControl>(panel.Controls[0]);
                // Clicking the "Printers" tool strip item replaces the panel's content with the
                // printer list.
                All(form).OfType<ToolStrip>().SelectMany(s => s.Items.Cast<ToolStripItem>()).First(i => i.Text == "Printers").PerformClick();
                Assert.IsType<PrinterListViewUserControl>(panel.Controls[0]);
            }
        }

        [Fact]
        public void UsersAreAddedValidatedAndDeletedInTheGrid()
        {
            var screen = Show(new UserListViewUserControl());
            var grid = Grid(screen);
            var licence = Find<Label>(screen, "LicenseLabelControl");

            Type(grid, 0, "User ID", "ann");
            Cell(grid, 0, "Active").Value = true;
            MoveTo(grid, 1);
            Assert.Equal(1L, db.Value("SELECT COUNT(*) FROM Users WHERE UserID = ? AND Active <> ?", "ann", 0));
            // One active user against one licence.
            Assert.Equal("1 of 1 licenses in use", licence.Text);

            // Too long: the row keeps the focus, with the error on the cell.
            Type(grid, 1, "User ID", new string('u', 51));
            // User IDs are limited to 50 characters, so 51 fails validation and the move is
            // refused.
            MoveTo(grid, 0);
            Assert.Equal(1, grid.CurrentCell.RowIndex);
            Assert.Contains("50 characters", Cell(grid, 1, "User ID").ErrorText);
            Type(grid, 1, "User ID", "bob");
            MoveTo(grid, 0);
            Assert.Equal(1L, db.Value("SELECT COUNT(*) FROM Users WHERE UserID = ?", "bob"));

            // A user ID that is taken is refused when the cell is committed.
            string error = null;
            // The duplicate brings up a modal window; the cell's error text is read while it is
            // still open, then the window is closed.
            using (Answer(dialog => { error = Cell(grid, 1, "User ID").ErrorText; dialog.Close(); }))
                Type(grid, 1, "User ID", "ann");
            Application.DoEvents();
            Assert.Equal("UserUI must be unique", error);
            // The refused edit leaves the stored user unchanged.
            Assert.Equal(1L, db.Value("SELECT COUNT(*) FROM Users WHERE UserID = ?", "bob"));

            MoveTo(grid, 0);
            // Row 0 holds ann; pressing Delete removes that user from the table and frees the
            // licence.
            Press(grid, Keys.Delete);
            Assert.Equal(0L, db.Value("SELECT COUNT(*) FROM Users WHERE UserID = ?", "ann"));
            Assert.Equal("0 of 1 licenses in use", licence.Text);
        }

        [Fact]
        public void PrintersAreAddedRenamedAndDeleted()
        {
            var screen = Show((PrinterListViewUserControl)UserControlFactory.CreateUserControl(typeof(PrinterListViewUserControl)));
            var grid = Grid(screen);

            using (Answer(PrinterName("Office")))
                screen.AddPrinterDialog();
            Assert.Equal("Office", grid.Rows.Cast<DataGridViewRow>().Single().Cells[0].Value);

            // Modify opens two windows: the first is closed unanswered and the second gets the new
            // name.
            using (Answer(Close, PrinterName("Sales")))
                Find<Button>(screen, "modifySimpleButton").PerformClick();
            Assert.Equal("Sales", grid.Rows.Cast<DataGridViewRow>().Single().Cells[0].Value);

            // The delete confirmation is answered with OK.
            using (Answer(dialog => Find<Button>(dialog, "okSimpleButton").PerformClick()))
                Find<Button>(screen, "deleteSimpleButton").PerformClick();
            Assert.Empty(grid.Rows.Cast<DataGridViewRow>());
        }

        [Fact]
        public void RulesTakeUserPrinterAndKnownCommandsOnly()
        {
            db.Execute("INSERT INTO Users (UserID, Active) VALUES (?, ?)", "ann", true);
            db.Execute("INSERT INTO AvailablePrinters (PrinterName) VALUES (?)", "Office");
            var screen = Show(new RulesListViewUserControl());
            var grid = Grid(screen);
            // The Command column's combo box lists the known commands.
            var commands = All(screen).OfType<GridControl>().Single().RepositoryItems.OfType<DevExpress.XtraEditors.Repository.RepositoryItemComboBox>().Single().Items;
            Assert.Contains("bcsubject", commands);

            Type(grid, 0, "Command", "bcsubject");
            Cell(grid, 0, "User").Value = "ann";
            Cell(grid, 0, "Printer").Value = "Office";
            Type(grid, 0, "Value", "Offer");
            MoveTo(grid, 1);
            // User and printer are stored as IDs; the subselects turn them back into names for
            // comparison.
            Assert.Equal(new[] { "bcsubject", "Offer", "ann", "Office" }, new[] { "Command", "MetaValue",
                "(SELECT UserID FROM Users WHERE ID = RoutingUserID)", "(SELECT PrinterName FROM AvailablePrinters WHERE ID = AvailablePrinterID)" }.Select(c => db.Value("SELECT " + c + " FROM DefaultMetaData")));

            Type(grid, 1, "Command", "bcnothing");
            Type(grid, 1, "Value", "x");
            MoveTo(grid, 0);
            // An unknown command fails validation, so the row keeps the focus and nothing new is
            // stored.
            Assert.Equal(1, grid.CurrentCell.RowIndex);
            Assert.Equal("bcnothing is an unknown command", Cell(grid, 1, "Command").ErrorText);
            Assert.Equal(1L, db.Value("SELECT COUNT(*) FROM DefaultMetaData"));
        }

        [Fact]
        public void TemplatesAreThePdfsOfTheTemplateFolder()
        {
            using (var folder = new TempFolder())
            {
                File.WriteAllText(folder.File("Letter.pdf"), "%PDF-1.4");
                File.WriteAllText(folder.File("notes.txt"), "x");
                db.SetSetting(10001, folder.Path);
                var grid = Grid(Show(new TemplateUserControl()));
                // Only the .pdf file of the template folder is listed; the text file is not.
                Assert.Equal(new object[] { "Letter.pdf" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value));
            }
        }

        [Fact]
        public void EventLogRefreshesItselfUntilTurnedOff()
        {
            var screen = Show(new EventLogListViewUserControl());
            var grid = Grid(screen);
            // The newest event shown once the given time has passed, or once it is the expected one.
            Func<object> top = () => grid.Rows.Count == 0 ? null : Cell(grid, 0, "Event").Value;
            // Pumps messages until the newest row equals the expected value or the time is up;
            // with expected null on a filled grid it always waits the full time.
            Func<string, double, object> newest = (expected, seconds) =>
            {
                for (var end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end && !Equals(top(), expected); )
                    Application.DoEvents();
                return top();
            };
            Action<string> log = text => db.Execute("INSERT INTO Events ([DateTime], UserID, EventText, [Type]) VALUES (?, ?, ?, ?)", DateTime.Now, "ann", text, 1);

            log("PDF filed");
            Assert.Equal("PDF filed", newest("PDF filed", 3));

            // The screen's check box turns automatic refreshing off.
            Find<CheckBox>(screen).Checked = false;
            log("Mail sent");
            // 1.5 seconds pass without the new event appearing, since refreshing is off.
            Assert.Equal("PDF filed", newest(null, 1.5));
            Find<Button>(screen, "refreshSimpleButton").PerformClick();
            // A manual refresh shows the new event.
            Assert.Equal("Mail sent", newest("Mail sent", 1));
        }

        [Fact]
        public void RemoveAllPrintersRunsWithoutMainWindow()
        {
            db.Execute("INSERT INTO AvailablePrinters (PrinterName) VALUES (?)", "Office");
            db.Execute("INSERT INTO AvailablePrinters (PrinterName) VALUES (?)", "Sales");
            var shown = false;
            CommandlineOperations.WaitForm = null;
            // shown becomes true only if the form read back after the null assignment is displayed
            // while the command runs.
            CommandlineOperations.WaitForm.Shown += (s, e) => shown = true;

            // /removeAllPrinters makes ProcessCmdArgs return false; it returns true with no
            // argument or an unrecognised one.
            Assert.False(CommandlineOperations.ProcessCmdArgs(new[] { "albebex_Configurator.exe", "/removeAllPrinters" }));

            Assert.True(shown);
            Assert.Equal(0L, db.Value("SELECT COUNT(*) FROM AvailablePrinters"));
            Assert.True(CommandlineOperations.ProcessCmdArgs(new[] { "albebex_Configurator.exe" }));
            Assert.True(CommandlineOperations.ProcessCmdArgs(new[] { "albebex_Configurator.exe", "/other" }));
        }
    }
}

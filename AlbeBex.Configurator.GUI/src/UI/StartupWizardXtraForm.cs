namespace AlbeBex.Configurator.GUI.UI
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using Microsoft.Practices.EnterpriseLibrary.Validation;
    using AlbeBex.Configurator.BLL.RepositoryAggregator;
    using AlbeBex.Configurator.BLL.ViewModel;
    using AlbeBex.Configurator.DAL.EntityInterfaces;
    using AlbeBex.Configurator.GUI.Properties;
    using AlbeBex.Configurator.GUI.UI.Helper;
    using AlbeBex.Configurator.GUI.UI.UserControls;

    /// <summary>
    /// The startup wizard: the folders, the mail settings with a test mail, the first user (only
    /// while there is none), the printers, and whether the wizard opens at the next start. A
    /// setting is saved as soon as its editor is left.
    /// </summary>
    public class StartupWizardXtraForm : XtraForm
    {
        #region Fields

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Shows the validation messages beside the editors.
        /// </summary>
        private ErrorProvider errorProvider;

        private PictureEdit pagePictureEdit;
        private SimpleButton backSimpleButton;
        private SimpleButton nextSimpleButton;
        private SimpleButton cancelSimpleButton;
        private SimpleButton sendTestMailSimpleButton;
        private SimpleButton addPrinterSimpleButton;
        private LabelControl printersLabelControl;
        private TextEdit userIdTextEdit;
        private TextEdit firstNameTextEdit;
        private TextEdit surnameTextEdit;
        private TextEdit emailTextEdit;
        private CheckEdit activeCheckEdit;
        private ComboBox deliveryTypeComboBox;

        private Panel welcomePage;
        private Panel foldersPage;
        private Panel mailPage;
        private Panel userPage;
        private Panel printersPage;
        private Panel finishPage;

        /// <summary>
        /// The pages in the order they are walked; the user page only while there is no user.
        /// </summary>
        private List<Panel> pages = new List<Panel>();

        private Panel currentPage;

        /// <summary>
        /// The page laid out, and the top of its next row.
        /// </summary>
        private Panel layoutPage;
        private int top;

        private WizardViewModel wizardViewModel;

        /// <summary>
        /// The printer panel, for its printer check and its dialog to add a printer.
        /// </summary>
        private PrinterListViewUserControl printerListViewUserControl;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="StartupWizardXtraForm"/> class.
        /// </summary>
        public StartupWizardXtraForm()
        {
            wizardViewModel = new WizardViewModel(RepositoryChangedAggregator.Aggregator);
            printerListViewUserControl = (PrinterListViewUserControl)UserControlFactory.CreateUserControl(typeof(PrinterListViewUserControl));

            InitializeComponent();

            // Asked before NewCreatedUser is read, since reading it adds the new user.
            if (wizardViewModel.DoesUserExist())
            {
                pages.Remove(userPage);
            }
            else
            {
                userIdTextEdit.Text = wizardViewModel.NewCreatedUser.UserID;
                deliveryTypeComboBox.SelectedItem = wizardViewModel.DefaultDeliveryTypeRepository.GetByID(wizardViewModel.NewCreatedUser.DefaultDeliveryTypeID);
            }

            wizardViewModel.SettingsChanged += wizardViewModel_SettingsChanged;
            wizardViewModel.PrintersChanged += wizardViewModel_PrintersChanged;
            ShowPage(welcomePage);
        }

        #endregion Constructors

        #region Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            errorProvider = new ErrorProvider(components) { BlinkStyle = ErrorBlinkStyle.NeverBlink };
            pagePictureEdit = new PictureEdit { Name = "pagePictureEdit", Location = new Point(12, 12), Size = new Size(128, 128) };
            pagePictureEdit.Properties.BorderStyle = BorderStyles.NoBorder;
            backSimpleButton = new SimpleButton { Name = "backSimpleButton", Text = "< &Back", Location = new Point(306, 425), Size = new Size(97, 23) };
            nextSimpleButton = new SimpleButton { Name = "nextSimpleButton", Location = new Point(409, 425), Size = new Size(97, 23) };
            cancelSimpleButton = new SimpleButton { Name = "cancelSimpleButton", Text = "&Cancel", Location = new Point(531, 425), Size = new Size(97, 23), DialogResult = DialogResult.Cancel };
            backSimpleButton.Click += backSimpleButton_Click;
            nextSimpleButton.Click += nextSimpleButton_Click;
            SuspendLayout();

            welcomePage = AddPage("welcomePage", Resources.welcome_128, "Welcome to albebex",
                "This wizard sets up albebex: its folders, the mail server, the first user and the printers. "
                + "Each value is saved as soon as you leave its field; the Configurator changes them later.");

            foldersPage = AddPage("foldersPage", Resources.workstation_128, "Folders",
                "Where albebex files the PDFs, keeps its temporary files, finds its templates and the programs it runs after printing.");
            AddFolderSetting("Default folder", wizardViewModel.DefaultFolder);
            AddFolderSetting("Temporary folder", wizardViewModel.TempFolder);
            AddFolderSetting("Template folder", wizardViewModel.TemplateFolder);
            AddFolderSetting("Programs folder", wizardViewModel.SysCallerFolder);

            mailPage = AddPage("mailPage", Resources.server_mail_128, "Mail settings",
                "The sender address suggests the server of its mail provider while no server is set.");
            AddSetting("Sender e-mail address", new TextEdit(), wizardViewModel.SenderEmailAddress);
            AddSetting("Sender display name", new TextEdit(), wizardViewModel.SenderDisplayName);
            AddSetting("Administrator e-mail address", new TextEdit(), wizardViewModel.AdministratorEmailAddress);
            AddSetting("SMTP server", new TextEdit(), wizardViewModel.SMTPServer);
            AddSetting("SMTP port", new TextEdit(), wizardViewModel.SMTPPort);
            AddSetting("Use SSL", new CheckEdit(), wizardViewModel.EnableSsl);
            AddSetting("SMTP user name", new TextEdit(), wizardViewModel.SMTPUsername);
            AddSetting("SMTP password", new TextEdit(), wizardViewModel.SMTPPassword);
            AddSetting("Default subject", new TextEdit(), wizardViewModel.DefaultEmailSubject);
            AddSetting("Default body", new MemoEdit { Height = 48 }, wizardViewModel.DefaultMailBody);
            sendTestMailSimpleButton = AddRow(string.Empty, new SimpleButton { Name = "sendTestMailSimpleButton", Text = "Send &test mail", Size = new Size(120, 23) });
            sendTestMailSimpleButton.Click += sendTestMailSimpleButton_Click;

            userPage = AddPage("userPage", Resources.demographic_128, "First user",
                "The first user that prints to albebex; the PDFs are mailed to the e-mail address.");
            userIdTextEdit = AddUserField("User ID", "UserID");
            firstNameTextEdit = AddUserField("First name", "First_Name");
            surnameTextEdit = AddUserField("Surname", "Surname");
            emailTextEdit = AddUserField("E-mail address", "EMail");
            // The first user takes the one user the licence allows.
            activeCheckEdit = AddRow("Active", new CheckEdit { Name = "activeCheckEdit", Checked = true });
            deliveryTypeComboBox = AddRow("Delivery type", new ComboBox { Name = "deliveryTypeComboBox", DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Type", Width = 270 });
            deliveryTypeComboBox.Items.AddRange(wizardViewModel.DefaultDeliveryTypeRepository.Cast<object>().ToArray());

            printersPage = AddPage("printersPage", Resources.bubble_jet_printer_48, "Printers",
                "Users print to albebex printers; each one is a printer queue of this machine.");
            printersLabelControl = AddRow(string.Empty, new LabelControl { Name = "printersLabelControl" });
            addPrinterSimpleButton = AddRow(string.Empty, new SimpleButton { Name = "addPrinterSimpleButton", Text = "&Add printer...", Size = new Size(120, 23) });
            addPrinterSimpleButton.Click += addPrinterSimpleButton_Click;

            finishPage = AddPage("finishPage", Resources.checkered_flag_128, "Done",
                "albebex is set up. The Configurator's ribbon opens this wizard again whenever you need it.");
            AddSetting("Open this wizard at start", new CheckEdit(), wizardViewModel.LaunchWizardOnStartup);

            Controls.AddRange(new Control[] { pagePictureEdit, backSimpleButton, nextSimpleButton, cancelSimpleButton });
            CancelButton = cancelSimpleButton;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(640, 460);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "StartupWizardXtraForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "albebex startup wizard";
            FormClosed += StartupWizardXtraForm_FormClosed;
            ResumeLayout(false);
        }

        /// <summary>
        /// Adds a page with its picture (kept in its Tag), title and text.
        /// </summary>
        private Panel AddPage(string name, Image image, string title, string text)
        {
            Panel page = new Panel { Name = name, Tag = image, Location = new Point(160, 12), Size = new Size(468, 400), Visible = false };
            page.Controls.Add(new LabelControl { Text = title, Location = new Point(0, 0), Font = new Font(Font.FontFamily, 12F, FontStyle.Bold) });
            page.Controls.Add(new Label { Text = text, Location = new Point(0, 30), Size = new Size(468, 48) });
            Controls.Add(page);
            pages.Add(page);
            layoutPage = page;
            top = 84;
            return page;
        }

        /// <summary>
        /// Adds a row with its caption to the page laid out.
        /// </summary>
        private T AddRow<T>(string caption, T control) where T : Control
        {
            layoutPage.Controls.Add(new LabelControl { Text = caption, Location = new Point(0, top + 3) });
            control.Location = new Point(170, top);
            layoutPage.Controls.Add(control);
            top += control.Height + 6;
            return control;
        }

        /// <summary>
        /// Adds the editor of a setting; its Tag is the setting, saved when the editor is left (a
        /// check box: when it changes).
        /// </summary>
        private BaseEdit AddSetting(string caption, BaseEdit editor, ISetting setting)
        {
            editor.Name = "setting" + setting.ID;
            editor.Tag = setting;
            editor.Width = 270;
            ShowSetting(editor);
            if (editor is CheckEdit)
            {
                ((CheckEdit)editor).CheckedChanged += settingEditor_Changed;
            }
            else
            {
                editor.Leave += settingEditor_Changed;
            }

            return AddRow(caption, editor);
        }

        private void AddFolderSetting(string caption, ISetting setting)
        {
            ButtonEdit buttonEdit = new ButtonEdit();
            buttonEdit.Properties.ButtonClick += folderButtonEdit_ButtonClick;
            AddSetting(caption, buttonEdit, setting);
        }

        /// <summary>
        /// Adds a field of the first user; its Tag is the user's property it edits.
        /// </summary>
        private TextEdit AddUserField(string caption, string propertyName)
        {
            return AddRow(caption, new TextEdit { Name = propertyName + "TextEdit", Tag = propertyName, Width = 270 });
        }

        private static void ShowSetting(BaseEdit editor)
        {
            ISetting setting = (ISetting)editor.Tag;
            if (editor is CheckEdit)
            {
                ((CheckEdit)editor).Checked = setting.SettingsValue == "1";
            }
            else
            {
                editor.Text = setting.SettingsValue;
            }
        }

        private void ShowPage(Panel page)
        {
            foreach (Panel otherPage in pages)
            {
                otherPage.Visible = otherPage == page;
            }

            currentPage = page;
            pagePictureEdit.EditValue = page.Tag;
            backSimpleButton.Enabled = page != pages.First();
            nextSimpleButton.Text = page == finishPage ? "&Finish" : "&Next >";
            if (page == printersPage)
            {
                printersLabelControl.Text = printerListViewUserControl.HasPrinter()
                    ? "A printer is installed; add more if you like."
                    : "No printer is installed yet: add one.";
            }
        }

        /// <summary>
        /// Saves the first user when it is valid, else shows the messages beside its fields.
        /// </summary>
        /// <returns>True when the user was saved.</returns>
        private bool SubmitUser()
        {
            IUser user = wizardViewModel.NewCreatedUser;
            user.UserID = userIdTextEdit.Text;
            user.First_Name = firstNameTextEdit.Text;
            user.Surname = surnameTextEdit.Text;
            user.EMail = emailTextEdit.Text;
            user.Active = activeCheckEdit.Checked;
            user.DefaultDeliveryType = (IDefaultDeliveryType)deliveryTypeComboBox.SelectedItem;

            ValidationResults results = wizardViewModel.ValidateUser(user);
            foreach (TextEdit field in new[] { userIdTextEdit, firstNameTextEdit, surnameTextEdit, emailTextEdit })
            {
                errorProvider.SetError(field, string.Join(Environment.NewLine, results.Where(res => res.Key == (string)field.Tag).Select(res => res.Message)));
            }

            if (!results.IsValid)
            {
                return false;
            }

            wizardViewModel.SubmitUserChanges();
            return true;
        }

        #endregion Methods

        #region Eventhandler

        private void backSimpleButton_Click(object sender, EventArgs e)
        {
            ShowPage(pages[pages.IndexOf(currentPage) - 1]);
        }

        private void nextSimpleButton_Click(object sender, EventArgs e)
        {
            if (currentPage == userPage && !SubmitUser())
            {
                return;
            }

            if (currentPage == finishPage)
            {
                DialogResult = DialogResult.OK;
                Close();
                return;
            }

            ShowPage(pages[pages.IndexOf(currentPage) + 1]);
        }

        /// <summary>
        /// Takes the editor's value into its setting and saves it when it is valid; an invalid
        /// value shows its messages and is not saved (an empty server still lets the sender
        /// address suggest the mail provider's).
        /// </summary>
        private void settingEditor_Changed(object sender, EventArgs e)
        {
            BaseEdit editor = (BaseEdit)sender;
            ISetting setting = (ISetting)editor.Tag;
            string value = editor is CheckEdit ? (((CheckEdit)editor).Checked ? "1" : "0") : editor.Text;
            if (value == (setting.SettingsValue ?? string.Empty))
            {
                return;
            }

            setting.SettingsValue = value;
            ValidationResults results = wizardViewModel.ValidateSetting(setting);
            errorProvider.SetError(editor, string.Join(Environment.NewLine, results.Select(res => res.Message)));
            if (results.IsValid)
            {
                wizardViewModel.SaveSetting(setting);
            }
        }

        /// <summary>
        /// Shows the settings again after the view model changed them (the mail provider's server).
        /// </summary>
        private void wizardViewModel_SettingsChanged(object sender, EventArgs e)
        {
            foreach (BaseEdit editor in Controls.All().OfType<BaseEdit>().Where(edit => edit.Tag is ISetting))
            {
                object shownValue = editor.EditValue;
                ShowSetting(editor);

                // A value put in place of the one entered drops the message of that one.
                if (!Equals(shownValue, editor.EditValue))
                {
                    errorProvider.SetError(editor, string.Empty);
                }
            }
        }

        private void wizardViewModel_PrintersChanged(object sender, WizardViewModel.PrintersChangedEventArgs args)
        {
            printersLabelControl.Text = string.Format("{0} printer(s) installed.", args.PrinterCount);
        }

        private void sendTestMailSimpleButton_Click(object sender, EventArgs e)
        {
            ValidationResults results;
            Cursor = Cursors.WaitCursor;
            try
            {
                results = wizardViewModel.SendTestEmail();
            }
            catch (FormatException ex)
            {
                // The port and the SSL choice are read as numbers before anything is sent.
                results = new ValidationResults();
                results.AddResult(new ValidationResult(ex.Message, null, null, null, null));
            }
            catch (OverflowException ex)
            {
                results = new ValidationResults();
                results.AddResult(new ValidationResult(ex.Message, null, null, null, null));
            }
            finally
            {
                Cursor = Cursors.Default;
            }

            if (results.IsValid)
            {
                XtraMessageBox.Show(wizardViewModel.SendTestMailSuccessMessage, "Test email", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                XtraMessageBox.Show(string.Join(Environment.NewLine, results.Select(res => res.Message)), "Test email", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void addPrinterSimpleButton_Click(object sender, EventArgs e)
        {
            printerListViewUserControl.AddPrinterDialog();
        }

        /// <summary>
        /// Picks a folder; the setting is saved when its editor is left, as a typed one is.
        /// </summary>
        private void folderButtonEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            ButtonEdit buttonEdit = (ButtonEdit)sender;
            using (FolderBrowserDialog dialog = new FolderBrowserDialog { SelectedPath = buttonEdit.Text })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    buttonEdit.EditValue = dialog.SelectedPath;
                }
            }
        }

        /// <summary>
        /// The view model stops listening to the repositories. The printer panel is not disposed:
        /// its view models stay registered, and their changes still reach it.
        /// </summary>
        private void StartupWizardXtraForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            wizardViewModel.SettingsChanged -= wizardViewModel_SettingsChanged;
            wizardViewModel.PrintersChanged -= wizardViewModel_PrintersChanged;
            // The submit tells the other view models (the Settings panel) to show what the wizard
            // stored; it writes every value the wizard's rows hold, so the refused ones are dropped.
            ((DataRow)wizardViewModel.LaunchWizardOnStartup).Table.RejectChanges();
            wizardViewModel.SubmitSettingsChanges();
            RepositoryChangedAggregator.Aggregator.StopListening(wizardViewModel);
        }

        #endregion Eventhandler
    }
}

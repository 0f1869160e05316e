namespace AlbeBex.Configurator.GUI.UI.UserControls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using Microsoft.Practices.EnterpriseLibrary.Validation;
    using AlbeBex.Configurator.BLL.Validation;
    using AlbeBex.Configurator.BLL.ViewModel;
    using AlbeBex.Configurator.DAL.EntityInterfaces;
    using AlbeBex.Configurator.GUI.Properties;
    using AlbeBex.Configurator.GUI.UI.Helper;

    /// <summary>
    /// The settings panel: one editor per setting, its Tag holding the setting ID, so that the
    /// setting view model fills and saves it; and the fax number replacement rules.
    /// </summary>
    public class SettingsUserControl : XtraUserControl
    {
        #region Fields

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// The label confirming the last save.
        /// </summary>
        private LabelControl savedLabelControl;

        /// <summary>
        /// The fax number replacement rules.
        /// </summary>
        private FaxRegexConfigurationUserControl faxRegexConfigurationUserControl;

        /// <summary>
        /// The caption of each setting's editor, by setting ID.
        /// </summary>
        private Dictionary<int, string> captions = new Dictionary<int, string>();

        /// <summary>
        /// The label beside each setting's editor that shows its validation messages, by setting ID.
        /// </summary>
        private Dictionary<int, LabelControl> messageLabels = new Dictionary<int, LabelControl>();

        /// <summary>
        /// The top of the next row while the panel is laid out.
        /// </summary>
        private int top;

        private SettingViewModel settingViewModel;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsUserControl"/> class.
        /// </summary>
        public SettingsUserControl()
        {
            InitializeComponent();

            settingViewModel = new SettingViewModel();
            settingViewModel.SettingViewModelValidated += settingViewModel_SettingViewModelValidated;
            settingViewModel.SettingSaved += settingViewModel_SettingSaved;

            // Only the setting editors carry a Tag: their setting ID.
            settingViewModel.FillControls(Controls.All().Where(con => con.Tag != null));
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
            savedLabelControl = new LabelControl { Name = "savedLabelControl", Location = new Point(74, 13) };
            faxRegexConfigurationUserControl = new FaxRegexConfigurationUserControl { Name = "faxRegexConfigurationUserControl" };
            SuspendLayout();
            Controls.Add(savedLabelControl);
            top = 26;

            AddGroup(Resources.server_48, "E-mail server");
            AddSetting(4, "SMTP server", new TextEdit());
            AddSetting(25000, "SMTP port", new TextEdit());
            AddSetting(25003, "Use SSL", new CheckEdit());
            AddSetting(25001, "SMTP user name", new TextEdit());
            AddSetting(25002, "SMTP password", new TextEdit());

            AddGroup(Resources.mail_48, "E-mail");
            AddSetting(5, "Administrator e-mail address", new TextEdit());
            AddSetting(6, "Sender e-mail address", new TextEdit());
            AddSetting(7, "Sender display name", new TextEdit());
            AddSetting(500, "Always use the sender address", new CheckEdit());
            AddSetting(19, "Confirm delivery to the sender", new CheckEdit());
            AddSetting(8, "Default subject", new TextEdit());
            AddSetting(9, "Default body", new MemoEdit { Height = 48 });
            AddSetting(401, "Signature added to the body", new MemoEdit { Height = 48 });
            AddSetting(400, "Line break characters in bcbody", new TextEdit());

            AddGroup(Resources.fax_48, "Fax");
            AddSetting(403, "Fax gateway suffix", new TextEdit());
            AddSetting(404, "Fax sender address", new TextEdit());
            AddSetting(405, "Use the new fax method", new CheckEdit());
            AddSetting(20, "Create fax files", new CheckEdit());
            AddSetting(101, "Wait for fax success (seconds)", new TextEdit());
            AddSetting(503, "Remove bcbody from faxes", new CheckEdit());
            AddSetting(504, "Remove bcsubject from faxes", new CheckEdit());
            AddRow("Fax number replacements", faxRegexConfigurationUserControl);

            AddGroup(Resources.workstation_48, "Folders");
            AddFolderSetting(10, "Default folder");
            AddFolderSetting(11, "Temporary folder");
            AddFolderSetting(100, "Fax folder");
            AddFolderSetting(10001, "Template folder");
            AddFolderSetting(506, "Programs folder (bccallbot)");

            AddGroup(Resources.runningl_process_48, "Processing");
            AddSetting(502, "PDF file name", new TextEdit());
            AddSetting(505, "Template behind the page", new CheckEdit());
            AddSetting(406, "Always create the XML file", new CheckEdit());
            AddSetting(402, "Remove meta tags from printouts", new CheckEdit());
            AddSetting(30, "Maximum PDF size", new TextEdit());
            AddSetting(200, "Maximum number of log lines", new TextEdit());
            AddSetting(300, "Password for remote commands", new TextEdit());
            AddSetting(26000, "Launch the startup wizard at start", new CheckEdit());

            AddGroup(Resources.executive_48, "Impersonation (destination folders)");
            AddSetting(600, "Use impersonation", new CheckEdit());
            AddSetting(601, "User name", new TextEdit());
            AddSetting(602, "Password", new TextEdit());
            AddSetting(603, "Domain", new TextEdit());

            AddGroup(Resources.keys_48, "Licence");
            // The PC ID is this machine's, shown for the licence key; it is not to be changed.
            AddSetting(20000, "PC ID", new TextEdit()).Enabled = false;
            AddSetting(20001, "Licence key", new TextEdit());

            Appearance.BackColor = Color.White;
            Appearance.Options.UseBackColor = true;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoScroll = true;
            Name = "SettingsUserControl";
            Padding = new Padding(10);
            Size = new Size(869, 431);
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Adds a group heading with its picture.
        /// </summary>
        private void AddGroup(Image image, string title)
        {
            PictureEdit pictureEdit = new PictureEdit { EditValue = image, Location = new Point(13, top + 10), Size = new Size(48, 48) };
            pictureEdit.Properties.BorderStyle = BorderStyles.NoBorder;
            Controls.Add(pictureEdit);
            Controls.Add(new LabelControl { Text = title, Location = new Point(74, top + 26), Font = new Font(Font, FontStyle.Bold) });
            top += 64;
        }

        /// <summary>
        /// Adds the editor of a setting; its Tag is the setting ID.
        /// </summary>
        private BaseEdit AddSetting(int settingId, string caption, BaseEdit editor)
        {
            editor.Name = "setting" + settingId;
            editor.Tag = settingId;
            editor.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            editor.Width = 330;
            editor.TextChanged += settingEditor_TextChanged;
            captions.Add(settingId, caption);
            messageLabels.Add(settingId, new LabelControl { Name = "message" + settingId, ForeColor = Color.Red, Location = new Point(620, top + 3), Anchor = AnchorStyles.Top | AnchorStyles.Right });
            Controls.Add(messageLabels[settingId]);
            AddRow(caption, editor);
            return editor;
        }

        /// <summary>
        /// Adds the editor of a folder setting, whose button picks the folder.
        /// </summary>
        private void AddFolderSetting(int settingId, string caption)
        {
            ButtonEdit buttonEdit = new ButtonEdit();
            buttonEdit.Properties.ButtonClick += folderButtonEdit_ButtonClick;
            AddSetting(settingId, caption, buttonEdit);
        }

        /// <summary>
        /// The messages of the results that name the setting.
        /// </summary>
        private static string Messages(IEnumerable<ValidationResult> results, int settingId)
        {
            return string.Join(" ", results.Where(res => ((ISetting)res.Target).ID == settingId).Select(res => res.Message));
        }

        private void AddRow(string caption, Control control)
        {
            Controls.Add(new LabelControl { Text = caption, Location = new Point(74, top + 3) });
            control.Location = new Point(280, top);
            Controls.Add(control);
            top += control.Height + 6;
        }

        #endregion Methods

        #region Eventhandler

        /// <summary>
        /// Shows each message beside the editor of the setting it names, and clears the others.
        /// </summary>
        private void settingViewModel_SettingViewModelValidated(object sender, SettingViewModel.SettingViewModelValidatedEventArgs args)
        {
            foreach (KeyValuePair<int, LabelControl> messageLabel in messageLabels)
            {
                messageLabel.Value.Text = Messages(args.Results, messageLabel.Key);
            }

            // Without any message all settings were saved at once.
            savedLabelControl.Text = args.Results.Any() ? string.Empty : "All settings saved.";
        }

        /// <summary>
        /// A value the view model puts into an editor the user is not in (the stored one, the mail
        /// provider's server) shows its own messages.
        /// </summary>
        private void settingEditor_TextChanged(object sender, EventArgs e)
        {
            Control con = (Control)sender;
            if (!con.ContainsFocus)
            {
                int settingId = Convert.ToInt32(con.Tag);
                messageLabels[settingId].Text = Messages(SettingsValidator.Validate(settingViewModel.Repository[settingId]), settingId);
            }
        }

        /// <summary>
        /// Confirms a setting saved while others are still invalid.
        /// </summary>
        private void settingViewModel_SettingSaved(object sender, SettingViewModel.SettingSavedEventArgs args)
        {
            savedLabelControl.Text = string.Format("'{0}' saved.", captions[args.SettingId]);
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

        #endregion Eventhandler
    }
}

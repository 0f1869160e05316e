using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using AlbeBex.Configurator.BLL.ViewModel;
using AlbeBex.Configurator.GUI.Properties;
using AlbeBex.Configurator.GUI.UI.UserControls;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AlbeBex.Configurator.GUI.UI
{
    public partial class MainRibbonForm : DevExpress.XtraBars.Ribbon.RibbonForm
    {

        private SettingViewModel settingViewModel;

        private BarButtonItem previousButton;

        /// <summary>
        /// One instance per panel type, created on first use and kept for the form's lifetime. All
        /// of them stay inside mainPanelControl, and switching only changes the z-order, so each
        /// panel keeps its state between visits.
        /// </summary>
        private Dictionary<Type, XtraUserControl> userControls = new Dictionary<Type, XtraUserControl>();

        public MainRibbonForm()
        {
            InitializeComponent();

            // initialize the button state
            previousButton = usersBarButtonItem;
            // This matches Load, which brings the users panel to the top last.
            previousButton.Down = true;

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            // we need to know the checkResult BEFORE the constructor of the setting view model is called
            SettingViewModel.checkUpgrade();

            // we need this object to initialize the database
            settingViewModel = new SettingViewModel();

            this.Cursor = System.Windows.Forms.Cursors.Default;
        }

        /// <summary> 
        /// Shows a specified user control on the form
        /// </summary>
        /// <param name="userControlType"></param>
        private void ShowUserControl(Type userControlType)
        {
            // If the factory returns null, nothing is cached or shown and the current panel stays
            // on top. A later click tries to create it again.
            if (!userControls.ContainsKey(userControlType))
            {
                XtraUserControl newControl = UserControlFactory.CreateUserControl(userControlType);
                if (newControl != null)
                {
                    newControl.Dock = System.Windows.Forms.DockStyle.Fill;
                    this.userControls.Add(userControlType, newControl);
                    this.mainPanelControl.Controls.Add(newControl);
                    // bring specified control to the top
                    this.userControls[userControlType].BringToFront();
                    return;
                }
            }
            else
            {
                // bring specified control to the top
                this.userControls[userControlType].BringToFront();
            }
        }

        /// <summary>
        /// Makes sure, only one button, when clicked, persists down
        /// </summary>
        /// <param name="button"></param>
        private void ChangeButtonState(BarButtonItem button)
        {
            if (this.previousButton == null)
            {
                this.previousButton = button;
                return;
            }

            // Clicking a Check-style button that is already down toggles it up, so it is forced
            // back down to keep exactly one panel button pressed.
            if (this.previousButton == button)
            {
                this.previousButton.Down = true;
                return;
            }

            // The newly clicked button sets itself down through its Check style, so only the old
            // one needs releasing.
            this.previousButton.Down = false;
            this.previousButton = button;
        }

        /// <summary>
        /// starts the startup wizard
        /// </summary>
        private void ShowWizard()
        {
            // ShowDialog is modal and blocks until the wizard closes.
            StartupWizardXtraForm startupWizard = new StartupWizardXtraForm();
            startupWizard.ShowDialog();
            startupWizard.Dispose();
        }

        #region eventhandler

        private void usersBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.ChangeButtonState(this.usersBarButtonItem);
            this.ShowUserControl(typeof(UserListViewUserControl));
        }

        private void printersBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.ChangeButtonState(this.printersBarButtonItem);
            this.ShowUserControl(typeof(PrinterListViewUserControl));
        }

        private void templatesBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.ChangeButtonState(this.templatesBarButtonItem);
            this.ShowUserControl(typeof(TemplateUserControl));
        }

        private void rulesBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.ChangeButtonState(this.rulesBarButtonItem);
            this.ShowUserControl(typeof(RulesListViewUserControl));
        }

        private void settingBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.ChangeButtonState(this.settingBarButtonItem);
            this.ShowUserControl(typeof(SettingsUserControl));
        }

        private void eventLogBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.ChangeButtonState(this.eventLogBarButtonItem);
            this.ShowUserControl(typeof(EventLogListViewUserControl));
        }

        /// <summary>
        /// The wizard button is not Check style and skips ChangeButtonState, so the selected panel
        /// button stays as it is.
        /// </summary>
        private void StartupWizardBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.ShowWizard();
        }

        #endregion

        #region formevents

        private void closeBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.Close();
        }

        private void MainRibbonForm_Load(object sender, EventArgs e)
        {
            // checks for value placeholders in db... value is not set by the user
            // because, it may vary from machine to machine
            settingViewModel.CheckForSettingPlaceholders();

            // set the Template control as the first one to be seen when the user
            // enters this window
            this.ShowUserControl(typeof(TemplateUserControl));

            // needed otherwise, show wizard somehow goes into a dead loop, because
            // startup wizard uses control from this control that must be 
            // initialized first.
            this.ShowUserControl(typeof(UserListViewUserControl));

        }

        private void MainRibbonForm_Shown(object sender, EventArgs e)
        {
            // Shown fires after Load, so the panels created there exist before the wizard opens.
            if (settingViewModel.LaunchWizardAtStartup())
            {
                // shows the startup wizard only, if the user wants it
                this.ShowWizard();
            }

        }

        #endregion

    }
}

using System;
using System.Linq;
using DevExpress.XtraEditors;
using AlbeBex.Configurator.DAL.EntityInterfaces;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using AlbeBex.Configurator.BLL.ViewModel;
using AlbeBex.Configurator.GUI.UI.Helper;

namespace AlbeBex.Configurator.GUI.UI.UserControls {
    public partial class UserListViewUserControl : XtraUserControl {
        #region ViewModel

        private UserViewModel userViewModel=new UserViewModel();

        #endregion

        #region Constructor

        public UserListViewUserControl() {
            InitializeComponent();
            this.userGridControl.DataSource = userViewModel.Data;                     
            // Setup LookUpEdit DataSource
            this.defaultDeliveryTypeRepositoryItemGridLookUpEdit.DataSource = userViewModel.DefaultDeliveryTypeData;
            // update licence info
            LicenseLabelControl.Text = userViewModel.UpdateUserLicenceInfo();
            // register event handler
            this.userViewModel.LicenseCountChanged += new EventHandler(userViewModel_LicenseCountChanged);
            // UsersChanged reloads both the grid data and the licence text.
            this.userViewModel.UsersChanged += new EventHandler(userViewModel_UsersChanged);
        }

        #endregion

        #region Methods       
        
        /// <summary>
        /// refresh list view 
        /// </summary>
        private void RefreshUsersListView() {
            // refresh viewmodel
            this.userViewModel.Refresh();

            // Runs after Refresh so the licence text reflects the reloaded users.
            LicenseLabelControl.Text = userViewModel.UpdateUserLicenceInfo();
        }

        #endregion

        #region Eventhandler

        /// <summary>
        /// disposing 
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                if (this.userViewModel != null) {
                    // A new delegate with the same method and target removes the one added in the
                    // constructor, so the view model stops calling into this disposed control.
                    this.userViewModel.LicenseCountChanged -= new EventHandler(userViewModel_LicenseCountChanged);
                    this.userViewModel.UsersChanged -= new EventHandler(userViewModel_UsersChanged);
                }
                // Components disposen!
                components.Dispose();
            }

            // Basis Dispose Aufruf
            base.Dispose(disposing);
        }

        /// <summary>
        /// refresh users from database
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void refreshSimpleButton_Click(object sender, EventArgs e) {
            RefreshUsersListView();
        }

        /// <summary>
        /// delete rows on DEL key
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void userGridView_KeyDown(object sender, KeyEventArgs e) {
            
            if (e.KeyCode == Keys.Delete) {
                // Negative handles, such as the new item row, have no user to delete.
                if (this.userGridView.FocusedRowHandle >= 0) {
                    this.userViewModel.Delete((IUser)this.userGridView.GetRow(userGridView.FocusedRowHandle));
                }
            }
        }

        /// <summary>
        /// validate any data
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void userGridView_ValidateRow(object sender, DevExpress.XtraGrid.Views.Base.ValidateRowEventArgs e) {

            foreach (Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResult res in userViewModel.Validate(e.Row)) {
                // Each result's Key is looked up as a column field name, so it must match a
                // FieldName such as "UserID" for the error to appear on that cell.
                userGridView.SetColumnError(this.userGridView.Columns[res.Key],res.Message);
                // A single result is enough to reject the row, and the grid keeps it in edit mode
                // until every rule passes.
                e.Valid = false;
            }
        }


        /// <summary>
        /// Suppresses the grid's default message box, since ValidateRow already marks the failing
        /// cells.
        /// </summary>
        private void userGridView_InvalidRowException(object sender, DevExpress.XtraGrid.Views.Base.InvalidRowExceptionEventArgs e) {
            // switch off error
            e.ExceptionMode =DevExpress.XtraEditors.Controls.ExceptionMode.NoAction;
        }

        /// <summary>
        /// update license info if user changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void userGridView_RowUpdated(object sender, DevExpress.XtraGrid.Views.Base.RowObjectEventArgs e) {
            // update database
            this.userViewModel.SubmitChanges();

            // update licence info
            LicenseLabelControl.Text = userViewModel.UpdateUserLicenceInfo();            
        }

        /// <summary>
        /// filter editor columns
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void defaultDeliveryTypeRepositoryItemGridLookUpEdit_Popup(object sender, EventArgs e) {
            GridHelper.FilterEditorColumns((GridLookUpEdit)sender);
        }

        // is called if grid key processed
        private void userGridControl_ProcessGridKey(object sender, KeyEventArgs e) {
            
            if (e.KeyCode == Keys.Escape) {
                
                DevExpress.XtraGrid.GridControl grid = sender as DevExpress.XtraGrid.GridControl;

                if (grid == null) return;
                // Get the GridView to display the context menu for.
                if (grid.FocusedView.ActiveEditor == null) {
                    
                    // The cast relies on userGridView being the only view in the grid.
                    DevExpress.XtraGrid.Views.Grid.GridView view = (DevExpress.XtraGrid.Views.Grid.GridView)grid.FocusedView;

                    // Escape on the new item row, with no editor open, reloads the data so the
                    // half-entered row is dropped.
                    if (view.IsNewItemRow(view.FocusedRowHandle)) {
                        // reset data source
                        userViewModel.Refresh();
                    }
                }
            }
            
        }


      

        /// <summary>
        /// get users from active directory
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void syncActiveDirectorySimpleButton_Click(object sender, EventArgs e) {
            // set waitcursor
            this.Cursor = Cursors.WaitCursor;

            // The licence text is re-read straight after the import, before the grid data is
            // reloaded.
            userViewModel.SyncWithAD();
            
            LicenseLabelControl.Text = userViewModel.UpdateUserLicenceInfo();

            this.Cursor = Cursors.Default;

            this.userViewModel.Refresh();
        }
        

        private void folderRepositoryItemButtonEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e) {

            using (FolderBrowserDialog dialog = new FolderBrowserDialog()) {
                // Only OK writes the path; on cancel the cell keeps its old value.
                if (dialog.ShowDialog() == DialogResult.OK) {                    
                    ((ButtonEdit)sender).EditValue=dialog.SelectedPath;
                }
            }
        }

        /// <summary>
        /// user ID must be unique
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void userGridView_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e) {

            // Only UserID is checked per cell; all other fields are checked in ValidateRow.
            if (this.userGridView.FocusedColumn.FieldName == "UserID") {
                // A null value skips the uniqueness check and is left to row validation.
                if (e.Value != null) {

                    // get a instance of current user
                    IUser user = this.userGridView.GetFocusedRow() as IUser;

                    // The row's own ID is passed so its current UserID is not counted as a
                    // duplicate, and a true result is treated as taken. If the focused row is not
                    // an IUser, the check is skipped.
                    if (user != null && this.userViewModel.CheckUserID(e.Value.ToString(), user.ID)) {
                        e.Valid = false;
                        e.ErrorText = "UserUI must be unique";
                    }
                    
                }
            }

        }


        #region event handler

        /// <summary>
        /// license count in ViewModel was changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void userViewModel_LicenseCountChanged(object sender, EventArgs e) {
            LicenseLabelControl.Text = userViewModel.UpdateUserLicenceInfo();
        }

        void userViewModel_UsersChanged(object sender, EventArgs e) {
            RefreshUsersListView();
        }
        #endregion

        #endregion

    }
}

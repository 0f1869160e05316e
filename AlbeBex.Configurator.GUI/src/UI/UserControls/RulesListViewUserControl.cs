/*
 * Edits the default metadata rules in a grid bound to one DefaultMetadatumViewModel. The
 * constructor binds the user and printer look-ups and the command list to that view model. It then
 * calls RefreshData and only after that binds the grid to Data. When a row is edited, ValidateRow
 * asks the view model to check it, and an invalid row stays open with its errors shown on its
 * cells. A valid row goes on to RowUpdated, which submits the changes. Delete, the refresh button
 * and Escape on the new row all act through the view model rather than through the grid alone.
 */
namespace AlbeBex.Configurator.GUI.UI.UserControls
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    using DevExpress.XtraEditors;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Grid;
    using AlbeBex.Configurator.BLL.ViewModel;
    using AlbeBex.Configurator.DAL.EntityInterfaces;
    using AlbeBex.Configurator.GUI.UI.Helper;

    /// <summary>
    /// A user control to edit the default metadata rules: the command and value given to the jobs
    /// of a user and a printer ("&lt;all&gt;" for every one), optionally only when the search
    /// expression is found in the job.
    /// </summary>
    public class RulesListViewUserControl : XtraUserControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// The grid control displaying the rules.
        /// </summary>
        private DevExpress.XtraGrid.GridControl rulesGridControl;

        /// <summary>
        /// The grid view displaying the rules.
        /// </summary>
        private GridView rulesGridView;

        /// <summary>
        /// Read-only and never made visible, so the ID is bound but not shown.
        /// </summary>
        private GridColumn colID;

        private GridColumn colActive;

        /// <summary>
        /// The view sorts ascending on this column, so the rows appear in Sort order rather than in
        /// the order of Data.
        /// </summary>
        private GridColumn colSort;

        /// <summary>
        /// Stores the user's ID, but through the look-up (ValueMember ID, DisplayMember UserID) the
        /// cell shows the UserID text.
        /// </summary>
        private GridColumn colRoutingUserID;

        /// <summary>
        /// Stores the printer's ID, but the cell shows its PrinterName through the printer look-up.
        /// </summary>
        private GridColumn colAvailablePrinterID;

        private GridColumn colSearchExpression;

        private GridColumn colCommand;

        private GridColumn colMetaValue;

        private GridColumn colDescription;

        /// <summary>
        /// The user choice, from the users of the view model.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit userRepositoryItemGridLookUpEdit;

        private GridView userRepositoryItemGridLookUpEditView;

        /// <summary>
        /// The printer choice, from the printers of the view model.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit printerRepositoryItemGridLookUpEdit;

        private GridView printerRepositoryItemGridLookUpEditView;

        /// <summary>
        /// The command list of the engine.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox commandRepositoryItemComboBox;

        private SimpleButton refreshSimpleButton;

        private LabelControl rulesLabelControl;

        private PictureEdit rulesPictureEdit;

        /// <summary>
        /// The rules, with the users and printers to choose from.
        /// </summary>
        private DefaultMetadatumViewModel defaultMetadatumViewModel = new DefaultMetadatumViewModel();

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RulesListViewUserControl"/> class.
        /// </summary>
        public RulesListViewUserControl()
        {
            this.InitializeComponent();

            this.userRepositoryItemGridLookUpEdit.DataSource = this.defaultMetadatumViewModel.UserData;
            this.printerRepositoryItemGridLookUpEdit.DataSource = this.defaultMetadatumViewModel.PrinterData;
            // The command list is filled once here; nothing in this control adds to it or clears
            // it afterwards.
            this.commandRepositoryItemComboBox.Items.AddRange(this.defaultMetadatumViewModel.CreateCommandList());

            // Adds the "<all>" user and printer to the choices.
            this.defaultMetadatumViewModel.RefreshData();
            this.rulesGridControl.DataSource = this.defaultMetadatumViewModel.Data;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Handles the ValidateRow event of the rulesGridView control. Shows the errors of the rule
        /// on its cells; an invalid rule keeps the focus.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        private void rulesGridView_ValidateRow(object sender, DevExpress.XtraGrid.Views.Base.ValidateRowEventArgs e)
        {
            // Columns[result.Key] looks a column up by field name, so each result's Key must match
            // a FieldName such as RoutingUserID. If no results come back, the row is accepted
            // unchanged.
            foreach (Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResult result in this.defaultMetadatumViewModel.Validate(e.Row))
            {
                this.rulesGridView.SetColumnError(this.rulesGridView.Columns[result.Key], result.Message);
                // A single result rejects the row, but the loop goes on so that every failing cell
                // is marked.
                e.Valid = false;
            }
        }

        /// <summary>
        /// Suppresses the grid's message box, since ValidateRow already marks the failing cells.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        private void rulesGridView_InvalidRowException(object sender, DevExpress.XtraGrid.Views.Base.InvalidRowExceptionEventArgs e)
        {
            // NoAction keeps the invalid row focused and open for editing without any dialog.
            e.ExceptionMode = DevExpress.XtraEditors.Controls.ExceptionMode.NoAction;
        }

        /// <summary>
        /// Handles the RowUpdated event of the rulesGridView control. Saves the rules.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        private void rulesGridView_RowUpdated(object sender, DevExpress.XtraGrid.Views.Base.RowObjectEventArgs e)
        {
            // Reached only for rows that passed ValidateRow. SubmitChanges takes no row, so what
            // is saved is whatever the view model holds as changed.
            this.defaultMetadatumViewModel.SubmitChanges();
        }

        /// <summary>
        /// Handles the KeyDown event of the rulesGridView control. DEL deletes the focused rule.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
        private void rulesGridView_KeyDown(object sender, KeyEventArgs e)
        {
            // FocusedRowHandle is negative on the new-item row and on group rows, so pressing
            // Delete there does nothing.
            if (e.KeyCode == Keys.Delete && this.rulesGridView.FocusedRowHandle >= 0)
            {
                // Deletes at once, without asking for confirmation, through the view model rather
                // than through the grid's own row deletion.
                this.defaultMetadatumViewModel.Delete((IDefaultMetadatum)this.rulesGridView.GetRow(this.rulesGridView.FocusedRowHandle));
            }
        }

        /// <summary>
        /// Handles the ProcessGridKey event of the rulesGridControl control. Escape on the new rule,
        /// with no editor open, drops it by reading the rules again.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
        private void rulesGridControl_ProcessGridKey(object sender, KeyEventArgs e)
        {
            // With an editor open, this Escape is left to the grid to cancel the cell edit. Only
            // an Escape on the new row itself, with no editor open, rereads the rules.
            if (e.KeyCode == Keys.Escape && this.rulesGridView.ActiveEditor == null && this.rulesGridView.IsNewItemRow(this.rulesGridView.FocusedRowHandle))
            {
                // The same call the refresh button makes. Rereading the rules discards the
                // half-entered new row.
                this.defaultMetadatumViewModel.RefreshData();
            }
        }

        /// <summary>
        /// Handles the Popup event of the user and printer choices.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void lookUpEdit_Popup(object sender, EventArgs e)
        {
            // Both look-ups share this handler. The sender is the in-place GridLookUpEdit that
            // opened, not its repository item.
            GridHelper.FilterEditorColumns((GridLookUpEdit)sender);
        }

        /// <summary>
        /// Handles the Click event of the refreshSimpleButton control. Reads the rules again.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void refreshSimpleButton_Click(object sender, EventArgs e)
        {
            this.defaultMetadatumViewModel.RefreshData();
        }

        /// <summary>
        /// Disposes the specified disposing.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> disposed resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.rulesGridControl = new DevExpress.XtraGrid.GridControl();
            this.rulesGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colActive = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSort = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colRoutingUserID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.userRepositoryItemGridLookUpEdit = new DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit();
            this.userRepositoryItemGridLookUpEditView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colAvailablePrinterID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.printerRepositoryItemGridLookUpEdit = new DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit();
            this.printerRepositoryItemGridLookUpEditView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colSearchExpression = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCommand = new DevExpress.XtraGrid.Columns.GridColumn();
            this.commandRepositoryItemComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.colMetaValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.refreshSimpleButton = new DevExpress.XtraEditors.SimpleButton();
            this.rulesLabelControl = new DevExpress.XtraEditors.LabelControl();
            this.rulesPictureEdit = new DevExpress.XtraEditors.PictureEdit();
            ((System.ComponentModel.ISupportInitialize)(this.rulesGridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rulesGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.userRepositoryItemGridLookUpEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.userRepositoryItemGridLookUpEditView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.printerRepositoryItemGridLookUpEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.printerRepositoryItemGridLookUpEditView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.commandRepositoryItemComboBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rulesPictureEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // rulesGridControl
            // 
            this.rulesGridControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rulesGridControl.Location = new System.Drawing.Point(74, 32);
            this.rulesGridControl.MainView = this.rulesGridView;
            this.rulesGridControl.Name = "rulesGridControl";
            this.rulesGridControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.userRepositoryItemGridLookUpEdit,
            this.printerRepositoryItemGridLookUpEdit,
            this.commandRepositoryItemComboBox});
            this.rulesGridControl.Size = new System.Drawing.Size(782, 357);
            this.rulesGridControl.TabIndex = 2;
            this.rulesGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.rulesGridView});
            this.rulesGridControl.ProcessGridKey += new System.Windows.Forms.KeyEventHandler(this.rulesGridControl_ProcessGridKey);
            // 
            // rulesGridView
            // 
            this.rulesGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colID,
            this.colActive,
            this.colSort,
            this.colRoutingUserID,
            this.colAvailablePrinterID,
            this.colSearchExpression,
            this.colCommand,
            this.colMetaValue,
            this.colDescription});
            this.rulesGridView.GridControl = this.rulesGridControl;
            this.rulesGridView.Name = "rulesGridView";
            this.rulesGridView.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
            this.rulesGridView.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
            this.rulesGridView.OptionsBehavior.AutoPopulateColumns = false;
            this.rulesGridView.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.rulesGridView.OptionsView.ShowGroupPanel = false;
            this.rulesGridView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colSort, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.rulesGridView.InvalidRowException += new DevExpress.XtraGrid.Views.Base.InvalidRowExceptionEventHandler(this.rulesGridView_InvalidRowException);
            this.rulesGridView.ValidateRow += new DevExpress.XtraGrid.Views.Base.ValidateRowEventHandler(this.rulesGridView_ValidateRow);
            this.rulesGridView.RowUpdated += new DevExpress.XtraGrid.Views.Base.RowObjectEventHandler(this.rulesGridView_RowUpdated);
            this.rulesGridView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.rulesGridView_KeyDown);
            // 
            // colID
            // 
            this.colID.FieldName = "ID";
            this.colID.Name = "colID";
            this.colID.OptionsColumn.ReadOnly = true;
            // 
            // colActive
            // 
            this.colActive.FieldName = "Active";
            this.colActive.Name = "colActive";
            this.colActive.Visible = true;
            this.colActive.VisibleIndex = 0;
            this.colActive.Width = 45;
            // 
            // colSort
            // 
            this.colSort.FieldName = "Sort";
            this.colSort.Name = "colSort";
            this.colSort.Visible = true;
            this.colSort.VisibleIndex = 1;
            this.colSort.Width = 40;
            // 
            // colRoutingUserID
            // 
            this.colRoutingUserID.Caption = "User";
            this.colRoutingUserID.ColumnEdit = this.userRepositoryItemGridLookUpEdit;
            this.colRoutingUserID.FieldName = "RoutingUserID";
            this.colRoutingUserID.Name = "colRoutingUserID";
            this.colRoutingUserID.Visible = true;
            this.colRoutingUserID.VisibleIndex = 2;
            // 
            // userRepositoryItemGridLookUpEdit
            // 
            this.userRepositoryItemGridLookUpEdit.AutoHeight = false;
            this.userRepositoryItemGridLookUpEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.userRepositoryItemGridLookUpEdit.DisplayMember = "UserID";
            this.userRepositoryItemGridLookUpEdit.Name = "userRepositoryItemGridLookUpEdit";
            this.userRepositoryItemGridLookUpEdit.ValueMember = "ID";
            this.userRepositoryItemGridLookUpEdit.View = this.userRepositoryItemGridLookUpEditView;
            this.userRepositoryItemGridLookUpEdit.Popup += new System.EventHandler(this.lookUpEdit_Popup);
            // 
            // userRepositoryItemGridLookUpEditView
            // 
            this.userRepositoryItemGridLookUpEditView.Name = "userRepositoryItemGridLookUpEditView";
            this.userRepositoryItemGridLookUpEditView.OptionsView.ShowGroupPanel = false;
            // 
            // colAvailablePrinterID
            // 
            this.colAvailablePrinterID.Caption = "Printer";
            this.colAvailablePrinterID.ColumnEdit = this.printerRepositoryItemGridLookUpEdit;
            this.colAvailablePrinterID.FieldName = "AvailablePrinterID";
            this.colAvailablePrinterID.Name = "colAvailablePrinterID";
            this.colAvailablePrinterID.Visible = true;
            this.colAvailablePrinterID.VisibleIndex = 3;
            // 
            // printerRepositoryItemGridLookUpEdit
            // 
            this.printerRepositoryItemGridLookUpEdit.AutoHeight = false;
            this.printerRepositoryItemGridLookUpEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.printerRepositoryItemGridLookUpEdit.DisplayMember = "PrinterName";
            this.printerRepositoryItemGridLookUpEdit.Name = "printerRepositoryItemGridLookUpEdit";
            this.printerRepositoryItemGridLookUpEdit.ValueMember = "ID";
            this.printerRepositoryItemGridLookUpEdit.View = this.printerRepositoryItemGridLookUpEditView;
            this.printerRepositoryItemGridLookUpEdit.Popup += new System.EventHandler(this.lookUpEdit_Popup);
            // 
            // printerRepositoryItemGridLookUpEditView
            // 
            this.printerRepositoryItemGridLookUpEditView.Name = "printerRepositoryItemGridLookUpEditView";
            this.printerRepositoryItemGridLookUpEditView.OptionsView.ShowGroupPanel = false;
            // 
            // colSearchExpression
            // 
            this.colSearchExpression.Caption = "Search expression";
            this.colSearchExpression.FieldName = "SearchExpression";
            this.colSearchExpression.Name = "colSearchExpression";
            this.colSearchExpression.Visible = true;
            this.colSearchExpression.VisibleIndex = 4;
            // 
            // colCommand
            // 
            this.colCommand.ColumnEdit = this.commandRepositoryItemComboBox;
            this.colCommand.FieldName = "Command";
            this.colCommand.Name = "colCommand";
            this.colCommand.Visible = true;
            this.colCommand.VisibleIndex = 5;
            // 
            // commandRepositoryItemComboBox
            // 
            this.commandRepositoryItemComboBox.AutoHeight = false;
            this.commandRepositoryItemComboBox.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.commandRepositoryItemComboBox.Name = "commandRepositoryItemComboBox";
            // 
            // colMetaValue
            // 
            this.colMetaValue.Caption = "Value";
            this.colMetaValue.FieldName = "MetaValue";
            this.colMetaValue.Name = "colMetaValue";
            this.colMetaValue.Visible = true;
            this.colMetaValue.VisibleIndex = 6;
            // 
            // colDescription
            // 
            this.colDescription.FieldName = "Description";
            this.colDescription.Name = "colDescription";
            this.colDescription.Visible = true;
            this.colDescription.VisibleIndex = 7;
            // 
            // refreshSimpleButton
            // 
            this.refreshSimpleButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.refreshSimpleButton.Location = new System.Drawing.Point(760, 395);
            this.refreshSimpleButton.Name = "refreshSimpleButton";
            this.refreshSimpleButton.Size = new System.Drawing.Size(96, 23);
            this.refreshSimpleButton.TabIndex = 3;
            this.refreshSimpleButton.Text = "Refresh now";
            this.refreshSimpleButton.Click += new System.EventHandler(this.refreshSimpleButton_Click);
            // 
            // rulesLabelControl
            // 
            this.rulesLabelControl.Location = new System.Drawing.Point(74, 13);
            this.rulesLabelControl.Name = "rulesLabelControl";
            this.rulesLabelControl.TabIndex = 1;
            this.rulesLabelControl.Text = "Default metadata rules";
            // 
            // rulesPictureEdit
            // 
            this.rulesPictureEdit.EditValue = global::AlbeBex.Configurator.GUI.Properties.Resources.drawing_pen_48;
            this.rulesPictureEdit.Location = new System.Drawing.Point(13, 13);
            this.rulesPictureEdit.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            this.rulesPictureEdit.Name = "rulesPictureEdit";
            this.rulesPictureEdit.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.rulesPictureEdit.Size = new System.Drawing.Size(48, 48);
            this.rulesPictureEdit.TabIndex = 0;
            // 
            // RulesListViewUserControl
            // 
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.rulesLabelControl);
            this.Controls.Add(this.rulesPictureEdit);
            this.Controls.Add(this.refreshSimpleButton);
            this.Controls.Add(this.rulesGridControl);
            this.Name = "RulesListViewUserControl";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.Size = new System.Drawing.Size(869, 431);
            ((System.ComponentModel.ISupportInitialize)(this.rulesGridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rulesGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.userRepositoryItemGridLookUpEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.userRepositoryItemGridLookUpEditView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.printerRepositoryItemGridLookUpEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.printerRepositoryItemGridLookUpEditView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.commandRepositoryItemComboBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rulesPictureEdit.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Methods
    }
}

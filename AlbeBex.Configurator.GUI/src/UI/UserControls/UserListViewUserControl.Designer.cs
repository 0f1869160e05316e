namespace AlbeBex.Configurator.GUI.UI.UserControls {
    partial class UserListViewUserControl {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserListViewUserControl));
            this.LicenseLabelControl = new DevExpress.XtraEditors.LabelControl();
            this.syncActiveDirectorySimpleButton = new DevExpress.XtraEditors.SimpleButton();
            this.refreshSimpleButton = new DevExpress.XtraEditors.SimpleButton();
            this.userGridControl = new DevExpress.XtraGrid.GridControl();
            this.userGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colUserID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colEMail = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colFirstName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSurname = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colFolder = new DevExpress.XtraGrid.Columns.GridColumn();
            this.folderRepositoryItemButtonEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.colActive = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colID1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colObjectGUID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDefaultDeliveryTypeID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.defaultDeliveryTypeRepositoryItemGridLookUpEdit = new DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit();
            this.defaultDeliveryTypeRepositoryItemGridLookUpEditView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.usersPictureEdit = new DevExpress.XtraEditors.PictureEdit();
            this.usersLabelControl = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.userGridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.userGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.folderRepositoryItemButtonEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.defaultDeliveryTypeRepositoryItemGridLookUpEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.defaultDeliveryTypeRepositoryItemGridLookUpEditView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.usersPictureEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // LicenseLabelControl
            // 
            this.LicenseLabelControl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.LicenseLabelControl.Location = new System.Drawing.Point(74, 395);
            this.LicenseLabelControl.Name = "LicenseLabelControl";
            this.LicenseLabelControl.Size = new System.Drawing.Size(99, 13);
            this.LicenseLabelControl.TabIndex = 3;
            this.LicenseLabelControl.Text = "0 of 1 licenses in use";
            // 
            // syncActiveDirectorySimpleButton
            // 
            this.syncActiveDirectorySimpleButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.syncActiveDirectorySimpleButton.Image = ((System.Drawing.Image)(resources.GetObject("syncActiveDirectorySimpleButton.Image")));
            this.syncActiveDirectorySimpleButton.Location = new System.Drawing.Point(599, 395);
            this.syncActiveDirectorySimpleButton.Name = "syncActiveDirectorySimpleButton";
            this.syncActiveDirectorySimpleButton.Size = new System.Drawing.Size(155, 23);
            this.syncActiveDirectorySimpleButton.TabIndex = 4;
            this.syncActiveDirectorySimpleButton.Text = "Get users from current AD";
            this.syncActiveDirectorySimpleButton.Click += new System.EventHandler(this.syncActiveDirectorySimpleButton_Click);
            // 
            // refreshSimpleButton
            // 
            this.refreshSimpleButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.refreshSimpleButton.Image = ((System.Drawing.Image)(resources.GetObject("refreshSimpleButton.Image")));
            this.refreshSimpleButton.Location = new System.Drawing.Point(760, 395);
            this.refreshSimpleButton.Name = "refreshSimpleButton";
            this.refreshSimpleButton.Size = new System.Drawing.Size(96, 23);
            this.refreshSimpleButton.TabIndex = 5;
            this.refreshSimpleButton.Text = "Refresh now";
            this.refreshSimpleButton.Click += new System.EventHandler(this.refreshSimpleButton_Click);
            // 
            // userGridControl
            // 
            this.userGridControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.userGridControl.Location = new System.Drawing.Point(74, 32);
            this.userGridControl.MainView = this.userGridView;
            this.userGridControl.Name = "userGridControl";
            this.userGridControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.defaultDeliveryTypeRepositoryItemGridLookUpEdit,
            this.folderRepositoryItemButtonEdit});
            this.userGridControl.Size = new System.Drawing.Size(782, 357);
            this.userGridControl.TabIndex = 2;
            this.userGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.userGridView});
            this.userGridControl.ProcessGridKey += new System.Windows.Forms.KeyEventHandler(this.userGridControl_ProcessGridKey);
            // 
            // userGridView
            // 
            this.userGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colUserID,
            this.colEMail,
            this.colFirstName,
            this.colSurname,
            this.colFolder,
            this.colActive,
            this.colID1,
            this.colObjectGUID,
            this.colDefaultDeliveryTypeID});
            this.userGridView.GridControl = this.userGridControl;
            this.userGridView.Name = "userGridView";
            this.userGridView.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
            this.userGridView.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
            this.userGridView.OptionsBehavior.AutoPopulateColumns = false;
            this.userGridView.OptionsCustomization.AllowGroup = false;
            this.userGridView.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.userGridView.OptionsView.ShowGroupPanel = false;
            this.userGridView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            this.userGridView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colID1, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.userGridView.InvalidRowException += new DevExpress.XtraGrid.Views.Base.InvalidRowExceptionEventHandler(this.userGridView_InvalidRowException);
            this.userGridView.ValidateRow += new DevExpress.XtraGrid.Views.Base.ValidateRowEventHandler(this.userGridView_ValidateRow);
            this.userGridView.RowUpdated += new DevExpress.XtraGrid.Views.Base.RowObjectEventHandler(this.userGridView_RowUpdated);
            this.userGridView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.userGridView_KeyDown);
            this.userGridView.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.userGridView_ValidatingEditor);
            // 
            // colUserID
            // 
            this.colUserID.FieldName = "UserID";
            this.colUserID.Name = "colUserID";
            this.colUserID.Visible = true;
            this.colUserID.VisibleIndex = 0;
            // 
            // colEMail
            // 
            this.colEMail.Caption = "Email";
            this.colEMail.FieldName = "EMail";
            this.colEMail.Name = "colEMail";
            this.colEMail.Visible = true;
            this.colEMail.VisibleIndex = 1;
            // 
            // colFirstName
            // 
            this.colFirstName.Caption = "First Name";
            this.colFirstName.FieldName = "First_Name";
            this.colFirstName.Name = "colFirstName";
            this.colFirstName.Visible = true;
            this.colFirstName.VisibleIndex = 2;
            // 
            // colSurname
            // 
            this.colSurname.FieldName = "Surname";
            this.colSurname.Name = "colSurname";
            this.colSurname.Visible = true;
            this.colSurname.VisibleIndex = 3;
            // 
            // colFolder
            // 
            this.colFolder.ColumnEdit = this.folderRepositoryItemButtonEdit;
            this.colFolder.FieldName = "Folder";
            this.colFolder.Name = "colFolder";
            this.colFolder.Visible = true;
            this.colFolder.VisibleIndex = 4;
            // 
            // folderRepositoryItemButtonEdit
            // 
            this.folderRepositoryItemButtonEdit.AutoHeight = false;
            this.folderRepositoryItemButtonEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.folderRepositoryItemButtonEdit.Name = "folderRepositoryItemButtonEdit";
            this.folderRepositoryItemButtonEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.folderRepositoryItemButtonEdit_ButtonClick);
            // 
            // colActive
            // 
            this.colActive.FieldName = "Active";
            this.colActive.Name = "colActive";
            this.colActive.Visible = true;
            this.colActive.VisibleIndex = 7;
            // 
            // colID1
            // 
            this.colID1.FieldName = "ID";
            this.colID1.Name = "colID1";
            this.colID1.OptionsColumn.ReadOnly = true;
            // 
            // colObjectGUID
            // 
            this.colObjectGUID.FieldName = "ObjectGUID";
            this.colObjectGUID.Name = "colObjectGUID";
            this.colObjectGUID.OptionsColumn.ReadOnly = true;
            this.colObjectGUID.Visible = true;
            this.colObjectGUID.VisibleIndex = 5;
            // 
            // colDefaultDeliveryTypeID
            // 
            this.colDefaultDeliveryTypeID.Caption = "Default Delivery Type";
            this.colDefaultDeliveryTypeID.ColumnEdit = this.defaultDeliveryTypeRepositoryItemGridLookUpEdit;
            this.colDefaultDeliveryTypeID.FieldName = "DefaultDeliveryTypeID";
            this.colDefaultDeliveryTypeID.Name = "colDefaultDeliveryTypeID";
            this.colDefaultDeliveryTypeID.Visible = true;
            this.colDefaultDeliveryTypeID.VisibleIndex = 6;
            // 
            // defaultDeliveryTypeRepositoryItemGridLookUpEdit
            // 
            this.defaultDeliveryTypeRepositoryItemGridLookUpEdit.AutoHeight = false;
            this.defaultDeliveryTypeRepositoryItemGridLookUpEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.defaultDeliveryTypeRepositoryItemGridLookUpEdit.DisplayMember = "Type";
            this.defaultDeliveryTypeRepositoryItemGridLookUpEdit.ImmediatePopup = true;
            this.defaultDeliveryTypeRepositoryItemGridLookUpEdit.Name = "defaultDeliveryTypeRepositoryItemGridLookUpEdit";
            this.defaultDeliveryTypeRepositoryItemGridLookUpEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
            this.defaultDeliveryTypeRepositoryItemGridLookUpEdit.ValueMember = "ID";
            this.defaultDeliveryTypeRepositoryItemGridLookUpEdit.View = this.defaultDeliveryTypeRepositoryItemGridLookUpEditView;
            this.defaultDeliveryTypeRepositoryItemGridLookUpEdit.Popup += new System.EventHandler(this.defaultDeliveryTypeRepositoryItemGridLookUpEdit_Popup);
            // 
            // defaultDeliveryTypeRepositoryItemGridLookUpEditView
            // 
            this.defaultDeliveryTypeRepositoryItemGridLookUpEditView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.defaultDeliveryTypeRepositoryItemGridLookUpEditView.Name = "defaultDeliveryTypeRepositoryItemGridLookUpEditView";
            this.defaultDeliveryTypeRepositoryItemGridLookUpEditView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.defaultDeliveryTypeRepositoryItemGridLookUpEditView.OptionsView.ShowGroupPanel = false;
            // 
            // usersPictureEdit
            // 
            this.usersPictureEdit.EditValue = global::AlbeBex.Configurator.GUI.Properties.Resources.demographic_48;
            this.usersPictureEdit.Location = new System.Drawing.Point(13, 13);
            this.usersPictureEdit.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            this.usersPictureEdit.Name = "usersPictureEdit";
            this.usersPictureEdit.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.usersPictureEdit.Size = new System.Drawing.Size(48, 48);
            this.usersPictureEdit.TabIndex = 0;
            // 
            // usersLabelControl
            // 
            this.usersLabelControl.Location = new System.Drawing.Point(74, 13);
            this.usersLabelControl.Name = "usersLabelControl";
            this.usersLabelControl.Size = new System.Drawing.Size(72, 13);
            this.usersLabelControl.TabIndex = 1;
            this.usersLabelControl.Text = "Available users";
            // 
            // UserListViewUserControl
            // 
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.usersLabelControl);
            this.Controls.Add(this.usersPictureEdit);
            this.Controls.Add(this.LicenseLabelControl);
            this.Controls.Add(this.syncActiveDirectorySimpleButton);
            this.Controls.Add(this.refreshSimpleButton);
            this.Controls.Add(this.userGridControl);
            this.Name = "UserListViewUserControl";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.Size = new System.Drawing.Size(869, 431);
            ((System.ComponentModel.ISupportInitialize)(this.userGridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.userGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.folderRepositoryItemButtonEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.defaultDeliveryTypeRepositoryItemGridLookUpEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.defaultDeliveryTypeRepositoryItemGridLookUpEditView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.usersPictureEdit.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.LabelControl LicenseLabelControl;
        private DevExpress.XtraEditors.SimpleButton syncActiveDirectorySimpleButton;
        private DevExpress.XtraEditors.SimpleButton refreshSimpleButton;
        private DevExpress.XtraGrid.GridControl userGridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView userGridView;
        private DevExpress.XtraGrid.Columns.GridColumn colUserID;
        private DevExpress.XtraGrid.Columns.GridColumn colEMail;
        private DevExpress.XtraGrid.Columns.GridColumn colFirstName;
        private DevExpress.XtraGrid.Columns.GridColumn colSurname;
        private DevExpress.XtraGrid.Columns.GridColumn colFolder;
        private DevExpress.XtraGrid.Columns.GridColumn colActive;
        private DevExpress.XtraGrid.Columns.GridColumn colID1;
        private DevExpress.XtraEditors.PictureEdit usersPictureEdit;
        private DevExpress.XtraEditors.LabelControl usersLabelControl;
        private DevExpress.XtraGrid.Columns.GridColumn colObjectGUID;
        private DevExpress.XtraGrid.Columns.GridColumn colDefaultDeliveryTypeID;
        private DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit defaultDeliveryTypeRepositoryItemGridLookUpEdit;
        private DevExpress.XtraGrid.Views.Grid.GridView defaultDeliveryTypeRepositoryItemGridLookUpEditView;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit folderRepositoryItemButtonEdit;
    }
}

namespace AlbeBex.Configurator.GUI.UI.UserControls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;

    using DevExpress.XtraEditors;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Grid;
    using AlbeBex.Configurator.BLL.ViewModel;

    /// <summary>
    /// A user control to display the template PDFs of the template folder (setting 10001).
    /// </summary>
    public class TemplateUserControl : XtraUserControl
    {
        /// <summary>
        /// The ID of the setting holding the template folder.
        /// </summary>
        private const int TemplateFolderSettingId = 10001;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// The grid control displaying the templates.
        /// </summary>
        private DevExpress.XtraGrid.GridControl templatesGridControl;

        /// <summary>
        /// The grid view displaying the templates.
        /// </summary>
        private GridView templatesGridView;

        /// <summary>
        /// The column with the file name.
        /// </summary>
        private GridColumn colName;

        /// <summary>
        /// The column with the file size.
        /// </summary>
        private GridColumn colLength;

        /// <summary>
        /// The column with the time of the last change.
        /// </summary>
        private GridColumn colLastWriteTime;

        /// <summary>
        /// The refresh button.
        /// </summary>
        private SimpleButton refreshSimpleButton;

        /// <summary>
        /// The label showing the template folder.
        /// </summary>
        private LabelControl templatesLabelControl;

        /// <summary>
        /// The picture of the panel.
        /// </summary>
        private PictureEdit templatesPictureEdit;

        /// <summary>
        /// The settings, for the template folder.
        /// </summary>
        private SettingViewModel settingViewModel = new SettingViewModel();

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateUserControl"/> class.
        /// </summary>
        public TemplateUserControl()
        {
            this.InitializeComponent();
            this.RefreshTemplates();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Reads the template folder and the PDF files in it.
        /// </summary>
        private void RefreshTemplates()
        {
            this.settingViewModel.Repository.Refresh();
            string templateFolder = this.settingViewModel.Repository.GetByID(TemplateFolderSettingId).SettingsValue;

            this.templatesLabelControl.Text = string.Format("Templates in {0}", templateFolder);

            // A folder that does not exist yet holds no templates.
            DirectoryInfo folder = new DirectoryInfo(templateFolder ?? string.Empty);
            this.templatesGridControl.DataSource = folder.Exists
                ? folder.GetFiles("*.pdf").OrderBy(file => file.Name).ToList()
                : new List<FileInfo>();
        }

        /// <summary>
        /// Handles the Click event of the refreshSimpleButton control. Reads the templates again.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void refreshSimpleButton_Click(object sender, EventArgs e)
        {
            this.RefreshTemplates();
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
            this.templatesGridControl = new DevExpress.XtraGrid.GridControl();
            this.templatesGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLength = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLastWriteTime = new DevExpress.XtraGrid.Columns.GridColumn();
            this.refreshSimpleButton = new DevExpress.XtraEditors.SimpleButton();
            this.templatesLabelControl = new DevExpress.XtraEditors.LabelControl();
            this.templatesPictureEdit = new DevExpress.XtraEditors.PictureEdit();
            ((System.ComponentModel.ISupportInitialize)(this.templatesGridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.templatesGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.templatesPictureEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // templatesGridControl
            // 
            this.templatesGridControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.templatesGridControl.Location = new System.Drawing.Point(74, 32);
            this.templatesGridControl.MainView = this.templatesGridView;
            this.templatesGridControl.Name = "templatesGridControl";
            this.templatesGridControl.Size = new System.Drawing.Size(782, 357);
            this.templatesGridControl.TabIndex = 2;
            this.templatesGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.templatesGridView});
            // 
            // templatesGridView
            // 
            this.templatesGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colName,
            this.colLength,
            this.colLastWriteTime});
            this.templatesGridView.GridControl = this.templatesGridControl;
            this.templatesGridView.Name = "templatesGridView";
            this.templatesGridView.OptionsBehavior.Editable = false;
            this.templatesGridView.OptionsBehavior.ReadOnly = true;
            this.templatesGridView.OptionsView.ShowGroupPanel = false;
            // 
            // colName
            // 
            this.colName.Caption = "Template";
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            this.colName.Visible = true;
            this.colName.VisibleIndex = 0;
            this.colName.Width = 500;
            // 
            // colLength
            // 
            this.colLength.Caption = "Size (bytes)";
            this.colLength.FieldName = "Length";
            this.colLength.Name = "colLength";
            this.colLength.Visible = true;
            this.colLength.VisibleIndex = 1;
            this.colLength.Width = 110;
            // 
            // colLastWriteTime
            // 
            this.colLastWriteTime.Caption = "Changed";
            this.colLastWriteTime.DisplayFormat.FormatString = "G";
            this.colLastWriteTime.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.colLastWriteTime.FieldName = "LastWriteTime";
            this.colLastWriteTime.Name = "colLastWriteTime";
            this.colLastWriteTime.Visible = true;
            this.colLastWriteTime.VisibleIndex = 2;
            this.colLastWriteTime.Width = 150;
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
            // templatesLabelControl
            // 
            this.templatesLabelControl.Location = new System.Drawing.Point(74, 13);
            this.templatesLabelControl.Name = "templatesLabelControl";
            this.templatesLabelControl.TabIndex = 1;
            this.templatesLabelControl.Text = "Templates";
            // 
            // templatesPictureEdit
            // 
            this.templatesPictureEdit.EditValue = global::AlbeBex.Configurator.GUI.Properties.Resources.template_48;
            this.templatesPictureEdit.Location = new System.Drawing.Point(13, 13);
            this.templatesPictureEdit.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            this.templatesPictureEdit.Name = "templatesPictureEdit";
            this.templatesPictureEdit.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.templatesPictureEdit.Size = new System.Drawing.Size(48, 48);
            this.templatesPictureEdit.TabIndex = 0;
            // 
            // TemplateUserControl
            // 
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.templatesLabelControl);
            this.Controls.Add(this.templatesPictureEdit);
            this.Controls.Add(this.refreshSimpleButton);
            this.Controls.Add(this.templatesGridControl);
            this.Name = "TemplateUserControl";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.Size = new System.Drawing.Size(869, 431);
            ((System.ComponentModel.ISupportInitialize)(this.templatesGridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.templatesGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.templatesPictureEdit.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Methods
    }
}

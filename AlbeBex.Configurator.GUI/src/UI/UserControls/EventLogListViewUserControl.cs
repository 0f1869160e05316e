namespace AlbeBex.Configurator.GUI.UI.UserControls
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    using DevExpress.Utils;
    using DevExpress.XtraEditors;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Grid;
    using AlbeBex.Configurator.BLL.ViewModel;

    /// <summary>
    /// A user control to display the current log in a list view
    /// </summary>
    public class EventLogListViewUserControl : XtraUserControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// The grid control displaying the event log
        /// </summary>
        private DevExpress.XtraGrid.GridControl eventLogGridControl;

        /// <summary>
        /// The grid view displaying the event log
        /// </summary>
        private DevExpress.XtraGrid.Views.Grid.GridView eventLogGridView;

        /// <summary>
        /// Gets or sets the column ID2.
        /// </summary>
        private DevExpress.XtraGrid.Columns.GridColumn colID2;

        /// <summary>
        /// Gets or sets the column date and time
        /// </summary>
        private DevExpress.XtraGrid.Columns.GridColumn colDateTime;

        /// <summary>
        /// Gets or sets the column UserID1.
        /// </summary>
        private DevExpress.XtraGrid.Columns.GridColumn colUserID1;

        /// <summary>
        /// Gets or sets the column event text
        /// </summary>
        private DevExpress.XtraGrid.Columns.GridColumn colEventText;

        /// <summary>
        /// Gets or sets the column Type1.
        /// </summary>
        private DevExpress.XtraGrid.Columns.GridColumn colType1;

        /// <summary>
        /// Gets or sets the column Source.
        /// </summary>
        private DevExpress.XtraGrid.Columns.GridColumn colSource;

        /// <summary>
        /// Gets or sets the column Process ID.
        /// </summary>
        private DevExpress.XtraGrid.Columns.GridColumn colProcessID;

        /// <summary>
        /// Gets or sets the grid view1.
        /// </summary>
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;

        /// <summary>
        /// Gets or sets the refresh simple button.
        /// </summary>
        private DevExpress.XtraEditors.SimpleButton refreshSimpleButton;

        /// <summary>
        /// Gets or sets the automatically refresh check box.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit automaticallyRefreshCheckBox;

        /// <summary>
        /// Gets or sets the event log label control.
        /// </summary>
        private DevExpress.XtraEditors.LabelControl eventLogLabelControl;

        /// <summary>
        /// Gets or sets the event log picture edit.
        /// </summary>
        private DevExpress.XtraEditors.PictureEdit eventLogPictureEdit;

        /// <summary>
        /// Gets or sets the refresh event log timer.
        /// </summary>
        private Timer refreshEventLogTimer;
        /// <summary>
        /// The grid is bound to this model's Data once, in the constructor. RefreshData has to
        /// update that same object, because DataSource is never reassigned.
        /// </summary>
        private EventViewModel eventViewModel = new EventViewModel();

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EventLogListViewUserControl"/> class.
        /// </summary>
        public EventLogListViewUserControl()
        {
            // This must run first: the grid control is only created here. It also starts the 500
            // ms timer, whose ticks arrive once the message loop runs.
            this.InitializeComponent();

            // Bound only once. Later refreshes reach the grid only through changes to this Data
            // object.
            this.eventLogGridControl.DataSource = eventViewModel.Data;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Refreshes the live log grid data.
        /// </summary>
        private void refreshLiveLogGridData()
        {
            // The Windows Forms timer and the button both call this on the UI thread, so the UI
            // blocks for as long as RefreshData runs.
            this.eventViewModel.RefreshData();
        }

        /// <summary>
        /// Handles the CheckedChanged event of the automaticallyRefreshCheckBox control. Enables or disables the automatic refresh timer.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void automaticallyRefreshCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // The designer starts the check box as checked and the timer as enabled. This handler
            // keeps the two in step afterwards.
            this.refreshEventLogTimer.Enabled = this.automaticallyRefreshCheckBox.Checked;
        }

        /// <summary>
        /// Handles the Tick event of the refreshEventLogTimer control. Refreshes the log.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void refreshEventLogTimer_Tick(object sender, EventArgs e)
        {
            // Fires every 500 ms while the check box is checked.
            this.refreshLiveLogGridData();
        }

        /// <summary>
        /// Handles the Click event of the refreshSimpleButton control. Refreshes the log.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void refreshSimpleButton_Click(object sender, EventArgs e)
        {
            this.refreshLiveLogGridData();
        }

        /// <summary>
        /// Disposes the specified disposing.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> disposed resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The refresh timer was created inside components, so disposing components also stops
            // and disposes it.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EventLogListViewUserControl));
            this.eventLogGridControl = new DevExpress.XtraGrid.GridControl();
            this.eventLogGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colID2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDateTime = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colUserID1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colEventText = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colType1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSource = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colProcessID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.refreshSimpleButton = new DevExpress.XtraEditors.SimpleButton();
            this.automaticallyRefreshCheckBox = new DevExpress.XtraEditors.CheckEdit();
            this.eventLogLabelControl = new DevExpress.XtraEditors.LabelControl();
            this.eventLogPictureEdit = new DevExpress.XtraEditors.PictureEdit();
            this.refreshEventLogTimer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.eventLogGridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.eventLogGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.automaticallyRefreshCheckBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.eventLogPictureEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // eventLogGridControl
            // 
            this.eventLogGridControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.eventLogGridControl.Location = new System.Drawing.Point(74, 32);
            this.eventLogGridControl.MainView = this.eventLogGridView;
            this.eventLogGridControl.Name = "eventLogGridControl";
            this.eventLogGridControl.Size = new System.Drawing.Size(782, 357);
            this.eventLogGridControl.TabIndex = 2;
            this.eventLogGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.eventLogGridView,
            this.gridView1});
            // 
            // eventLogGridView
            // 
            this.eventLogGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colID2,
            this.colDateTime,
            this.colUserID1,
            this.colEventText,
            this.colType1,
            this.colSource,
            this.colProcessID});
            this.eventLogGridView.GridControl = this.eventLogGridControl;
            this.eventLogGridView.Name = "eventLogGridView";
            this.eventLogGridView.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
            this.eventLogGridView.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
            this.eventLogGridView.OptionsBehavior.AutoExpandAllGroups = true;
            this.eventLogGridView.OptionsBehavior.AutoPopulateColumns = false;
            this.eventLogGridView.OptionsBehavior.Editable = false;
            this.eventLogGridView.OptionsBehavior.ReadOnly = true;
            this.eventLogGridView.OptionsView.ShowGroupPanel = false;
            this.eventLogGridView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colDateTime, DevExpress.Data.ColumnSortOrder.Descending)});
            // 
            // colID2
            // 
            this.colID2.FieldName = "ID";
            this.colID2.Name = "colID2";
            // 
            // colDateTime
            // 
            this.colDateTime.Caption = "Time";
            this.colDateTime.DisplayFormat.FormatString = "G";
            this.colDateTime.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.colDateTime.FieldName = "DateTime";
            this.colDateTime.Name = "colDateTime";
            this.colDateTime.Visible = true;
            this.colDateTime.VisibleIndex = 0;
            this.colDateTime.Width = 110;
            // 
            // colUserID1
            // 
            this.colUserID1.FieldName = "UserID";
            this.colUserID1.Name = "colUserID1";
            this.colUserID1.Visible = true;
            this.colUserID1.VisibleIndex = 1;
            this.colUserID1.Width = 79;
            // 
            // colEventText
            // 
            this.colEventText.Caption = "Event";
            this.colEventText.FieldName = "EventText";
            this.colEventText.Name = "colEventText";
            this.colEventText.Visible = true;
            this.colEventText.VisibleIndex = 2;
            this.colEventText.Width = 580;
            // 
            // colType1
            // 
            this.colType1.FieldName = "Type";
            this.colType1.Name = "colType1";
            // 
            // colSource
            // 
            this.colSource.FieldName = "Source";
            this.colSource.Name = "colSource";
            // 
            // colProcessID
            // 
            this.colProcessID.FieldName = "ProcessID";
            this.colProcessID.Name = "colProcessID";
            // 
            // gridView1
            // 
            this.gridView1.GridControl = this.eventLogGridControl;
            this.gridView1.Name = "gridView1";
            // 
            // refreshSimpleButton
            // 
            this.refreshSimpleButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.refreshSimpleButton.Image = ((System.Drawing.Image)(resources.GetObject("refreshSimpleButton.Image")));
            this.refreshSimpleButton.Location = new System.Drawing.Point(760, 395);
            this.refreshSimpleButton.Name = "refreshSimpleButton";
            this.refreshSimpleButton.Size = new System.Drawing.Size(96, 23);
            this.refreshSimpleButton.TabIndex = 4;
            this.refreshSimpleButton.Text = "Refresh now";
            this.refreshSimpleButton.Click += new System.EventHandler(this.refreshSimpleButton_Click);
            // 
            // automaticallyRefreshCheckBox
            // 
            this.automaticallyRefreshCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.automaticallyRefreshCheckBox.EditValue = true;
            this.automaticallyRefreshCheckBox.Location = new System.Drawing.Point(72, 395);
            this.automaticallyRefreshCheckBox.Name = "automaticallyRefreshCheckBox";
            this.automaticallyRefreshCheckBox.Properties.Caption = "Automatically refresh the live event log periodically";
            this.automaticallyRefreshCheckBox.Size = new System.Drawing.Size(292, 19);
            this.automaticallyRefreshCheckBox.TabIndex = 3;
            this.automaticallyRefreshCheckBox.CheckedChanged += new System.EventHandler(this.automaticallyRefreshCheckBox_CheckedChanged);
            // 
            // eventLogLabelControl
            // 
            this.eventLogLabelControl.Location = new System.Drawing.Point(74, 13);
            this.eventLogLabelControl.Name = "eventLogLabelControl";
            this.eventLogLabelControl.Size = new System.Drawing.Size(140, 13);
            this.eventLogLabelControl.TabIndex = 1;
            this.eventLogLabelControl.Text = "All available event log entries";
            // 
            // eventLogPictureEdit
            // 
            this.eventLogPictureEdit.EditValue = global::AlbeBex.Configurator.GUI.Properties.Resources.activity_close_48;
            this.eventLogPictureEdit.Location = new System.Drawing.Point(13, 13);
            this.eventLogPictureEdit.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            this.eventLogPictureEdit.Name = "eventLogPictureEdit";
            this.eventLogPictureEdit.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.eventLogPictureEdit.Size = new System.Drawing.Size(48, 48);
            this.eventLogPictureEdit.TabIndex = 0;
            // 
            // refreshEventLogTimer
            // 
            this.refreshEventLogTimer.Enabled = true;
            this.refreshEventLogTimer.Interval = 500;
            this.refreshEventLogTimer.Tick += new System.EventHandler(this.refreshEventLogTimer_Tick);
            // 
            // EventLogListViewUserControl
            // 
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.eventLogLabelControl);
            this.Controls.Add(this.eventLogPictureEdit);
            this.Controls.Add(this.automaticallyRefreshCheckBox);
            this.Controls.Add(this.refreshSimpleButton);
            this.Controls.Add(this.eventLogGridControl);
            this.Name = "EventLogListViewUserControl";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.Size = new System.Drawing.Size(869, 431);
            ((System.ComponentModel.ISupportInitialize)(this.eventLogGridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.eventLogGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.automaticallyRefreshCheckBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.eventLogPictureEdit.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion Methods
    }
}

/*
 * A WinForms user control that shows available printers in a read-only DevExpress grid bound to
 * the Data list of an AvailablePrinterViewModel. After construction, Initialize must be called
 * before HasPrinter, AddPrinterDialog or any button click, because those use the view models it
 * creates. The add, modify and delete actions each build a printer command around the view model's
 * repository and hand it to a PrinterDialogForm. When that dialog returns OK, the grid is rebound
 * to the refreshed data. A PrintersChanged event from the view model triggers the same rebind.
 */
#region

using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using AlbeBex.Configurator.BLL.Command.Printer;
using AlbeBex.Configurator.BLL.ViewModel;
using AlbeBex.Configurator.DAL.EntityInterfaces;
using AlbeBex.Configurator.DAL.RepositoryInterfaces;
using AlbeBex.Configurator.GUI.Properties;
using AlbeBex.Configurator.GUI.UI.UserControls.Dialogs;

#endregion

namespace AlbeBex.Configurator.GUI.UI.UserControls
{
    public class PrinterListViewUserControl : XtraUserControl
    {
        private IContainer components;

        private DevExpress.XtraGrid.GridControl printersGridControl;
        private GridView printersGridView;
        private GridColumn colID;
        private GridColumn colPrinterName;
        private DevExpress.XtraEditors.SimpleButton deleteSimpleButton;
        private DevExpress.XtraEditors.SimpleButton modifySimpleButton;
        private DevExpress.XtraEditors.SimpleButton newSimpleButton;
        private LabelControl printersLabelControl;
        private PictureEdit printersPictureEdit;

        /// <summary>
        /// Null until Initialize runs, so every method below except Dispose fails before then.
        /// </summary>
        private AvailablePrinterViewModel availablePrinterViewModel;
        /// <summary>
        /// Only its Repository is used, and only by the delete command.
        /// </summary>
        private DefaultMetadatumViewModel defaultMetadatumViewModel;
        private GridColumn colComment;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // The view model is null when Initialize was never called.
                if (availablePrinterViewModel != null)
                {
                    availablePrinterViewModel.PrintersChanged -= availablePrinterViewModel_PrintersChanged;
                }
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PrinterListViewUserControl));
            this.printersLabelControl = new DevExpress.XtraEditors.LabelControl();
            this.printersGridControl = new DevExpress.XtraGrid.GridControl();
            this.printersGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPrinterName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colComment = new DevExpress.XtraGrid.Columns.GridColumn();
            this.deleteSimpleButton = new DevExpress.XtraEditors.SimpleButton();
            this.modifySimpleButton = new DevExpress.XtraEditors.SimpleButton();
            this.newSimpleButton = new DevExpress.XtraEditors.SimpleButton();
            this.printersPictureEdit = new DevExpress.XtraEditors.PictureEdit();
            ((System.ComponentModel.ISupportInitialize)(this.printersGridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.printersGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.printersPictureEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // printersLabelControl
            // 
            this.printersLabelControl.Location = new System.Drawing.Point(74, 13);
            this.printersLabelControl.Name = "printersLabelControl";
            this.printersLabelControl.Size = new System.Drawing.Size(83, 13);
            this.printersLabelControl.TabIndex = 1;
            this.printersLabelControl.Text = "Available printers";
            // 
            // printersGridControl
            // 
            this.printersGridControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.printersGridControl.Location = new System.Drawing.Point(74, 32);
            this.printersGridControl.MainView = this.printersGridView;
            this.printersGridControl.Name = "printersGridControl";
            this.printersGridControl.Size = new System.Drawing.Size(679, 386);
            this.printersGridControl.TabIndex = 2;
            this.printersGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.printersGridView});
            // 
            // printersGridView
            // 
            this.printersGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colID,
            this.colPrinterName,
            this.colComment});
            this.printersGridView.GridControl = this.printersGridControl;
            this.printersGridView.Name = "printersGridView";
            this.printersGridView.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            this.printersGridView.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            this.printersGridView.OptionsBehavior.Editable = false;
            this.printersGridView.OptionsBehavior.ReadOnly = true;
            this.printersGridView.OptionsView.ShowGroupPanel = false;
            // 
            // colID
            // 
            this.colID.FieldName = "ID";
            this.colID.Name = "colID";
            // 
            // colPrinterName
            // 
            this.colPrinterName.FieldName = "PrinterName";
            this.colPrinterName.Name = "colPrinterName";
            this.colPrinterName.Visible = true;
            this.colPrinterName.VisibleIndex = 0;
            // 
            // colComment
            // 
            this.colComment.FieldName = "Comment";
            this.colComment.Name = "colComment";
            this.colComment.Visible = true;
            this.colComment.VisibleIndex = 1;
            // 
            // deleteSimpleButton
            // 
            this.deleteSimpleButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.deleteSimpleButton.Image = ((System.Drawing.Image)(resources.GetObject("deleteSimpleButton.Image")));
            this.deleteSimpleButton.Location = new System.Drawing.Point(759, 90);
            this.deleteSimpleButton.Name = "deleteSimpleButton";
            this.deleteSimpleButton.Size = new System.Drawing.Size(97, 23);
            this.deleteSimpleButton.TabIndex = 5;
            this.deleteSimpleButton.Text = "&Delete...";
            this.deleteSimpleButton.Click += new System.EventHandler(this.deleteSimpleButton_Click);
            // 
            // modifySimpleButton
            // 
            this.modifySimpleButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.modifySimpleButton.Image = ((System.Drawing.Image)(resources.GetObject("modifySimpleButton.Image")));
            this.modifySimpleButton.Location = new System.Drawing.Point(759, 61);
            this.modifySimpleButton.Name = "modifySimpleButton";
            this.modifySimpleButton.Size = new System.Drawing.Size(97, 23);
            this.modifySimpleButton.TabIndex = 4;
            this.modifySimpleButton.Text = "&Modify...";
            this.modifySimpleButton.Click += new System.EventHandler(this.modifySimpleButton_Click);
            // 
            // newSimpleButton
            // 
            this.newSimpleButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.newSimpleButton.Image = ((System.Drawing.Image)(resources.GetObject("newSimpleButton.Image")));
            this.newSimpleButton.Location = new System.Drawing.Point(759, 32);
            this.newSimpleButton.Name = "newSimpleButton";
            this.newSimpleButton.Size = new System.Drawing.Size(97, 23);
            this.newSimpleButton.TabIndex = 3;
            this.newSimpleButton.Text = "&Add new...";
            this.newSimpleButton.Click += new System.EventHandler(this.newSimpleButton_Click);
            // 
            // printersPictureEdit
            // 
            this.printersPictureEdit.EditValue = global::AlbeBex.Configurator.GUI.Properties.Resources.bubble_jet_printer_48;
            this.printersPictureEdit.Location = new System.Drawing.Point(13, 13);
            this.printersPictureEdit.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            this.printersPictureEdit.Name = "printersPictureEdit";
            this.printersPictureEdit.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.printersPictureEdit.Size = new System.Drawing.Size(48, 48);
            this.printersPictureEdit.TabIndex = 0;
            // 
            // PrinterListViewUserControl
            // 
            this.Appearance.BackColor = System.Drawing.Color.White;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.printersPictureEdit);
            this.Controls.Add(this.printersLabelControl);
            this.Controls.Add(this.printersGridControl);
            this.Controls.Add(this.deleteSimpleButton);
            this.Controls.Add(this.newSimpleButton);
            this.Controls.Add(this.modifySimpleButton);
            this.Name = "PrinterListViewUserControl";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.Size = new System.Drawing.Size(869, 431);
            ((System.ComponentModel.ISupportInitialize)(this.printersGridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.printersGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.printersPictureEdit.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public PrinterListViewUserControl()
        {
            InitializeComponent();
        }

        public void Initialize()
        {
            availablePrinterViewModel = new AvailablePrinterViewModel();
            defaultMetadatumViewModel = new DefaultMetadatumViewModel();
            // Subscribing here lets changes reported by the view model rebind the grid without a
            // dialog.
            availablePrinterViewModel.PrintersChanged += availablePrinterViewModel_PrintersChanged;

            printersGridControl.DataSource = availablePrinterViewModel.Data;
        }

        private void RefreshPrinterListView()
        {
            availablePrinterViewModel.Refresh();
            // Clearing DataSource before reassigning makes the grid drop its old binding and
            // rebind to Data, even if Refresh left Data as the same list object.
            printersGridControl.DataSource = null;
            printersGridControl.DataSource = availablePrinterViewModel.Data;
        }

        /// <summary>
        /// Returns false only when Data is empty; throws NullReferenceException if Initialize has
        /// not run.
        /// </summary>
        public bool HasPrinter()
        {
            if (availablePrinterViewModel.Data.Count == 0)
            {
                return false;
            }
            return true;
        }

        public void AddPrinterDialog()
        {
            // Null goes where the modify and delete commands pass the selected printer, since no
            // printer exists yet.
            IPrinterCommand printerCommand = new AddPrinterCommand("Add new printer","Please enter the name of the new printer here", "Please enter comment for the printer here", null, availablePrinterViewModel.Repository);
            PrinterDialogForm dialog = new PrinterDialogForm(printerCommand);

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                RefreshPrinterListView();
            }
            // The dialog is disposed whether or not the user confirmed; the list is refreshed only
            // on OK.
            dialog.Dispose();
        }

        private void newSimpleButton_Click(object sender, EventArgs e)
        {
            AddPrinterDialog();
        }

        private void modifySimpleButton_Click(object sender, EventArgs e)
        {
            StringBuilder sb = new StringBuilder();
            // This notice appears on every click, before the selection is checked, so it shows
            // even when no printer is selected.
            sb.AppendLine("NOTICE: This printer is shared.");
            sb.AppendLine("All connections to this printer will become invalid.");
            sb.AppendLine("Users need to reconnect the renamed printer.");
            XtraMessageBox.Show(sb.ToString());

            // The cast yields null both when no row is focused and when the focused row is not an
            // IAvailablePrinter.
            IAvailablePrinter printer = printersGridView.GetFocusedRow() as IAvailablePrinter;
            if (printer == null)
            {
                XtraMessageBox.Show("Please select a printer to rename first.");
                return;
            }

            string cap = string.Format("Rename printer {0}", printer.PrinterName);
            string msg = string.Format("Please enter a new name for {0}\n\n",printer.PrinterName);


            IPrinterCommand printerCommand = new ModifyPrinterCommand(cap, msg, "Comment", printer, availablePrinterViewModel.Repository);
            PrinterDialogForm dialog = new PrinterDialogForm(printerCommand);

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                RefreshPrinterListView();
            }
            dialog.Dispose();
             
        }

        private void deleteSimpleButton_Click(object sender, EventArgs e)
        {
            IAvailablePrinter printer = printersGridView.GetFocusedRow() as IAvailablePrinter;
            if (printer == null)
            {
                XtraMessageBox.Show("Please select a printer to delete first.");
                return;
            }
            // Placed after the null check so that the early return cannot leave BeginUpdate
            // without its matching EndUpdate. Grid updates stay suspended while the dialog is open
            // and the list is rebound.
            printersGridControl.BeginUpdate();

            string cap = string.Format("Delete printer {0}", printer.PrinterName);
            string msg = string.Format("Are you sure you want to delete printer '{0}'?", printer.PrinterName);

            // Delete is the only command that also receives the default metadatum repository.
            IPrinterCommand printerCommand = new DeletePrinterCommand(cap, msg, string.Empty, printer, availablePrinterViewModel.Repository, defaultMetadatumViewModel.Repository);
            PrinterDialogForm dialog = new PrinterDialogForm(printerCommand);

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                RefreshPrinterListView();
            }
            dialog.Dispose();

            printersGridControl.EndUpdate();
        }

        private void availablePrinterViewModel_PrintersChanged(object sender, EventArgs args)
        {
            // Refreshes the view model and rebinds, as after a confirmed dialog.
            RefreshPrinterListView();
        }

        
    }
}

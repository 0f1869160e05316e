/*
 * Lets the user maintain an ordered list of fax replacement rules, each with a pattern, a
 * replacement and flags, through a list view with add, edit, delete and reorder buttons. On load
 * it reads the "FaxReplacements" setting through InternalSettingViewModel, parses it into a
 * FaxReplacementCollection, and adds one row per entry, with each row's Tag holding its
 * FaxReplacement. Each confirmed change updates both the collection and the rows, then Store
 * writes the whole collection back as one string. UpdateUI recomputes which buttons are enabled
 * from the current selection and runs after each action.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AlbeBex.Configurator.BLL.ViewModel;
using AlbeBex.Configurator.GUI.UI.UserControls.Dialogs;
using AlbeBex.Runtime.Code.FaxReplacements;
using Zeta.EnterpriseLibrary.Windows.Common;
using Zeta.EnterpriseLibrary.Windows.Controls;
using Zeta.EnterpriseLibrary.Windows.Sorting;
using ListViewItem = System.Windows.Forms.ListViewItem;

namespace AlbeBex.Configurator.GUI.UI.UserControls
{
	public class FaxRegexConfigurationUserControl : DevExpress.XtraEditors.XtraUserControl
	{
		private InternalSettingViewModel internalViewModel;
		/// <summary>
		/// Kept in the same order as the list rows; it is null until Load runs outside design mode,
		/// so the handlers rely on Load having run first.
		/// </summary>
		private FaxReplacementCollection _replacements;
		private IContainer components;
		private ExtendedListViewControl expressionsListView;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ImageList imageList1;
		private DevExpress.XtraEditors.SimpleButton buttonNew;
		private DevExpress.XtraEditors.SimpleButton buttonEdit;
		private DevExpress.XtraEditors.SimpleButton buttonDelete;
		private DevExpress.XtraEditors.SimpleButton buttonMoveUp;
		private DevExpress.XtraEditors.SimpleButton buttonMoveDown;

		public FaxRegexConfigurationUserControl()
		{
			InitializeComponent();
		}

		public void UpdateUI()
		{
			// edit is only when only one item is selected
			buttonEdit.Enabled = expressionsListView.SelectedItems.Count == 1;
			// delete works when something is selected
			buttonDelete.Enabled = expressionsListView.SelectedItems.Count > 0;
			// move actions can only performed with one selected item
			buttonMoveUp.Enabled = expressionsListView.SelectedItems.Count == 1 && expressionsListView.SelectedIndices[0] > 0;
			// The && stops SelectedIndices[0] from being read when nothing is selected. With 3
			// rows and index 2 selected, 2 < 2 is false, so Move down is disabled for the last
			// row.
			buttonMoveDown.Enabled = expressionsListView.SelectedItems.Count == 1 && expressionsListView.SelectedIndices[0] < expressionsListView.Items.Count - 1;
		}

		private ListViewItem addItemToList(FaxReplacement replacement)
		{
			var item = new ListViewItem();
			updateItemInList(replacement, item);
			expressionsListView.Items.Add(item);
			return item;
		}

		/// <summary>
		/// A new ListViewItem starts with one subitem, so the loop pads it to three and indexes 1
		/// and 2 exist before they are written.
		/// </summary>
		private static void updateItemInList(FaxReplacement replacement, ListViewItem item)
		{
			while (item.SubItems.Count < 3) item.SubItems.Add(string.Empty);
			item.SubItems[0].Text = replacement.Pattern;
			item.SubItems[1].Text = replacement.Replacement;
			item.SubItems[2].Text = replacement.Flags;
			item.ImageIndex = 0;
			// Edit, delete and reorder all find a row's FaxReplacement through this Tag, so every
			// row must have one.
			item.Tag = replacement;
		}

		private void Store()
		{
			internalViewModel.StoreFaxReplacements(_replacements.StoreToString());
		}

		/// <summary>
		/// Rebuilds the collection from the current row order so that the saved order matches what
		/// is shown.
		/// </summary>
		private void updateReplacementsOrder()
		{
			_replacements.Clear();
			foreach (ListViewItem listViewItem in expressionsListView.Items)
			{
				_replacements.Add((FaxReplacement)listViewItem.Tag);
			}
		}

		private void FaxRegexConfigurationControl_Load(object sender, System.EventArgs e)
		{
			// In the designer no repository is read and the list stays empty.
			if (!DesignMode)
			{
				internalViewModel = new InternalSettingViewModel();
				_replacements = FaxReplacementCollection.LoadFromString(internalViewModel.Repository["FaxReplacements"].Value);
				expressionsListView.Items.Clear();
				foreach (var item in _replacements)
				{
					addItemToList(item);
				}
				UpdateUI();
			}
		}

		private void expressionsListView_DoubleClick(object sender, System.EventArgs e)
		{
			UpdateUI();
			// UpdateUI runs first so Enabled reflects the selection after the click, and editing
			// only starts when exactly one row is selected.
			if (buttonEdit.Enabled)
			{
				buttonEdit.PerformClick();
			}
		}

		private void expressionsListView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdateUI();
		}

		private void expressionsListView_SizeChanged(object sender, System.EventArgs e)
		{
			FormHelper.ResizeListViewColumns(expressionsListView, new double[] { 0.5, 0.5, 0.0 });
		}

		private void buttonNew_Click(object sender, System.EventArgs e)
		{
			var newItem = _replacements.CreateNewReplacement();
			using (FaxRegexEditForm dlgEdit = new FaxRegexEditForm())
			{
				dlgEdit.ItemToEdit = newItem;
				if (dlgEdit.ShowDialog(this) == DialogResult.OK)
				{
					ListViewItem itemNew = addItemToList(newItem);
					// The new replacement is added to the collection and the list only after OK,
					// so Cancel leaves both unchanged.
					_replacements.Add(newItem);
					Store();
					ExtendedListViewControl.SafeSelectSingleItem(itemNew);
					UpdateUI();
				}
			}
		}

		private void buttonEdit_Click(object sender, System.EventArgs e)
		{
			var item = expressionsListView.SelectedItems[0];
			var oldItem = (FaxReplacement)item.Tag;
			// The dialog edits a clone so Cancel leaves the original unchanged; on OK, CopyFrom
			// writes the values into the original, so the row's Tag still refers to the same
			// object.
			var newItem = (FaxReplacement)oldItem.Clone();
			using (FaxRegexEditForm dlgEdit = new FaxRegexEditForm())
			{
				dlgEdit.ItemToEdit = newItem;
				if (dlgEdit.ShowDialog(this) == DialogResult.OK)
				{
					oldItem.CopyFrom(newItem);
					Store();
					updateItemInList(oldItem, item);
					UpdateUI();
				}
			}
		}

		private void buttonDelete_Click(object sender, System.EventArgs e)
		{
			string msg;
			if (expressionsListView.SelectedItems.Count == 1)
				msg = "Do you really want to delete the selected item?";
			else
				msg = "Do you really want to delete the selected items?";
			if (MessageBox.Show(FindForm(), msg, @"albebex Configurator",
				MessageBoxButtons.YesNo, MessageBoxIcon.Question,
				MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				FaxReplacement item;
				foreach (ListViewItem listViewItem in expressionsListView.SelectedItems)
				{
					item = (FaxReplacement)listViewItem.Tag;
					// Each selected entry leaves both the collection and the list, and Store runs
					// once after the loop rather than per item.
					_replacements.Remove(item);
					listViewItem.Remove();
				}
				Store();
			}
			UpdateUI();
		}

		private void buttonMoveUp_Click(object sender, System.EventArgs e)
		{
			var item = expressionsListView.SelectedItems[0];
			expressionsListView.MoveItemUpByOne(item);
			expressionsListView.EnsureItemsOrderPositionsSet(null, null, AsynchronousMode.Synchronous, null);
			item.EnsureVisible();
			UpdateUI();
			// The rows are moved first; the collection is then rebuilt from them and saved, so
			// both orders agree.
			updateReplacementsOrder();
			Store();
		}

		private void buttonMoveDown_Click(object sender, System.EventArgs e)
		{
			var item = expressionsListView.SelectedItems[0];
			expressionsListView.MoveItemDownByOne(item);
			expressionsListView.EnsureItemsOrderPositionsSet(null, null, AsynchronousMode.Synchronous, null);
			item.EnsureVisible();
			UpdateUI();
			updateReplacementsOrder();
			Store();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// MultiSelect is false here, so at most one row can be selected through the list, though
		/// the delete handler also words the prompt for several.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			var resources = new ComponentResourceManager(typeof(FaxRegexConfigurationUserControl));
			expressionsListView = new ExtendedListViewControl();
			columnHeader1 = new System.Windows.Forms.ColumnHeader();
			columnHeader2 = new System.Windows.Forms.ColumnHeader();
			columnHeader3 = new System.Windows.Forms.ColumnHeader();
			imageList1 = new System.Windows.Forms.ImageList(components);
			buttonNew = new DevExpress.XtraEditors.SimpleButton();
			buttonEdit = new DevExpress.XtraEditors.SimpleButton();
			buttonDelete = new DevExpress.XtraEditors.SimpleButton();
			buttonMoveUp = new DevExpress.XtraEditors.SimpleButton();
			buttonMoveDown = new DevExpress.XtraEditors.SimpleButton();
			SuspendLayout();
			// 
			// expressionsListView
			// 
			expressionsListView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			expressionsListView.AutoCheckSelected = true;
			expressionsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { columnHeader1, columnHeader2, columnHeader3 });
			expressionsListView.FullRowSelect = true;
			expressionsListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			expressionsListView.HideSelection = false;
			expressionsListView.Location = new Point(0, 0);
			expressionsListView.MultiSelect = false;
			expressionsListView.Name = "expressionsListView";
			expressionsListView.Size = new Size(315, 216);
			expressionsListView.SmallImageList = imageList1;
			expressionsListView.TabIndex = 5;
			expressionsListView.UseCompatibleStateImageBehavior = false;
			expressionsListView.UseTriStateCheckBoxes = false;
			expressionsListView.View = View.Details;
			expressionsListView.SelectedIndexChanged += expressionsListView_SelectedIndexChanged;
			expressionsListView.SizeChanged += expressionsListView_SizeChanged;
			expressionsListView.DoubleClick += expressionsListView_DoubleClick;
			// 
			// columnHeader1
			// 
			columnHeader1.Text = "Pattern";
			columnHeader1.Width = 86;
			// 
			// columnHeader2
			// 
			columnHeader2.Text = "Replacement";
			columnHeader2.Width = 127;
			// 
			// columnHeader3
			// 
			columnHeader3.Text = "Flags";
			// 
			// imageList1
			// 
			imageList1.ImageStream = (ImageListStreamer)resources.GetObject("imageList1.ImageStream");
			imageList1.TransparentColor = Color.Transparent;
			imageList1.Images.SetKeyName(0, "element.png");
			// 
			// buttonNew
			// 
			buttonNew.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			buttonNew.Image = (Image)resources.GetObject("buttonNew.Image");
			buttonNew.Location = new Point(327, 0);
			buttonNew.Name = "buttonNew";
			buttonNew.Size = new Size(97, 23);
			buttonNew.TabIndex = 0;
			buttonNew.Text = "&New...";
			buttonNew.Click += buttonNew_Click;
			// 
			// buttonEdit
			// 
			buttonEdit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			buttonEdit.Image = (Image)resources.GetObject("buttonEdit.Image");
			buttonEdit.Location = new Point(327, 29);
			buttonEdit.Name = "buttonEdit";
			buttonEdit.Size = new Size(97, 23);
			buttonEdit.TabIndex = 1;
			buttonEdit.Text = "&Edit...";
			buttonEdit.Click += buttonEdit_Click;
			// 
			// buttonDelete
			// 
			buttonDelete.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			buttonDelete.Image = (Image)resources.GetObject("buttonDelete.Image");
			buttonDelete.Location = new Point(327, 58);
			buttonDelete.Name = "buttonDelete";
			buttonDelete.Size = new Size(97, 23);
			buttonDelete.TabIndex = 2;
			buttonDelete.Text = "&Delete...";
			buttonDelete.Click += buttonDelete_Click;
			// 
			// buttonMoveUp
			// 
			buttonMoveUp.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			buttonMoveUp.Image = (Image)resources.GetObject("buttonMoveUp.Image");
			buttonMoveUp.Location = new Point(327, 164);
			buttonMoveUp.Name = "buttonMoveUp";
			buttonMoveUp.Size = new Size(97, 23);
			buttonMoveUp.TabIndex = 3;
			buttonMoveUp.Text = "Move &up";
			buttonMoveUp.Click += buttonMoveUp_Click;
			// 
			// buttonMoveDown
			// 
			buttonMoveDown.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			buttonMoveDown.Image = (Image)resources.GetObject("buttonMoveDown.Image");
			buttonMoveDown.Location = new Point(327, 193);
			buttonMoveDown.Name = "buttonMoveDown";
			buttonMoveDown.Size = new Size(97, 23);
			buttonMoveDown.TabIndex = 4;
			buttonMoveDown.Text = "Move d&own";
			buttonMoveDown.Click += buttonMoveDown_Click;
			// 
			// FaxRegexConfigurationUserControl
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(buttonMoveDown);
			Controls.Add(buttonMoveUp);
			Controls.Add(buttonDelete);
			Controls.Add(buttonEdit);
			Controls.Add(buttonNew);
			Controls.Add(expressionsListView);
			Name = "FaxRegexConfigurationControlNew";
			Size = new Size(424, 216);
			Load += FaxRegexConfigurationControl_Load;
			ResumeLayout(false);
		}
	}
}

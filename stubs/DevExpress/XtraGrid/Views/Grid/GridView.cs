// Stand-in for DevExpress.XtraGrid.Views.Grid.GridView (DevExpress WinForms, not served): the
// table view of a grid control, shown in the control's DataGridView. The view fills the rows
// itself from the data source (a BindingSource or any list), in SortInfo order, and fills them
// again when the list changes; an edited cell writes its value into the row's object through the
// property of its column. With NewItemRowPosition Bottom the last row ("*") adds a new object to
// the data source (AddNew) as soon as the user starts editing it.
// Raised as DevExpress raises them: ValidatingEditor when a cell value is committed (refused: the
// cell shows the error and the user corrects the value or drops it); ValidateRow when the user
// leaves a changed row (refused: InvalidRowException, and the row stays focused); RowUpdated
// once the row is left; KeyDown for the keys of the grid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>
    /// Unlike DevExpress, which applies such changes at once, some settings are read only once. The
    /// read-only state is taken from OptionsBehavior when the first data source arrives. The shown
    /// columns are made the first time the data source reports its rows' properties. After that,
    /// changes to Editable, ReadOnly, Columns, Visible or VisibleIndex do not show in the grid.
    /// </summary>
    public class GridView : BaseView
    {
        /// <summary>The handle of the new item row (DevExpress's GridControl.NewItemRowHandle).</summary>
        internal const int NewItemRowHandle = int.MinValue + 1;

        private const int InvalidRowHandle = int.MinValue;

        private readonly HashSet<DataGridViewRow> changedRows = new HashSet<DataGridViewRow>();
        private GridDataGridView grid;
        private object dataSource;
        private bool columnsMade;
        private bool loading;
        private bool reloadPending;
        private DataGridViewRow pendingRow;

        /// <summary>The cell the user last moved to; filling the rows again returns there.</summary>
        private System.Drawing.Point focusedCell = new System.Drawing.Point(-1, -1);

        public GridView()
        {
            Columns = new GridColumnCollection();
            SortInfo = new List<GridColumnSortInfo>();
            OptionsBehavior = new GridOptionsBehavior();
            OptionsView = new GridOptionsView();
            OptionsCustomization = new GridOptionsCustomization();
            OptionsSelection = new GridOptionsSelection();
        }

        public event BaseContainerValidateEditorEventHandler ValidatingEditor;

        public event ValidateRowEventHandler ValidateRow;

        public event InvalidRowExceptionEventHandler InvalidRowException;

        public event RowObjectEventHandler RowUpdated;

        public event KeyEventHandler KeyDown;

        public GridColumnCollection Columns { get; private set; }

        public List<GridColumnSortInfo> SortInfo { get; private set; }

        public GridOptionsBehavior OptionsBehavior { get; private set; }

        public GridOptionsView OptionsView { get; private set; }

        public GridOptionsCustomization OptionsCustomization { get; private set; }

        public GridOptionsSelection OptionsSelection { get; private set; }

        /// <summary>
        /// Stored only: nothing in this stub reads ShowButtonMode, whereas DevExpress uses it to
        /// decide when cell editors show their buttons.
        /// </summary>
        public ShowButtonModeEnum ShowButtonMode { get; set; }

        /// <summary>
        /// Stored only: nothing in this stub reads FocusRectStyle, whereas DevExpress uses it to
        /// outline the focused row.
        /// </summary>
        public DrawFocusRectStyle FocusRectStyle { get; set; }

        public override Control ActiveEditor
        {
            get { return grid != null && grid.IsCurrentCellInEditMode ? grid.EditingControl : null; }
        }

        /// <summary>The row handle of the focused row: its index, or NewItemRowHandle on the new item row.</summary>
        public int FocusedRowHandle
        {
            get
            {
                if (grid == null || grid.CurrentCellAddress.Y < 0)
                    return InvalidRowHandle;
                var row = grid.Rows[grid.CurrentCellAddress.Y];
                // A row's handle here is its index in the displayed, sorted order. In DevExpress a
                // data row's handle is its record's index in the data source, so once SortInfo
                // reorders the rows, handles here and there no longer match.
                return row.Tag == null || row == pendingRow ? NewItemRowHandle : row.Index;
            }
        }

        public GridColumn FocusedColumn
        {
            get { return grid == null || grid.CurrentCell == null ? null : grid.CurrentCell.OwningColumn.Tag as GridColumn; }
        }

        public object GetRow(int rowHandle)
        {
            if (rowHandle == NewItemRowHandle)
                return pendingRow == null ? null : pendingRow.Tag;
            return grid != null && rowHandle >= 0 && rowHandle < grid.Rows.Count ? grid.Rows[rowHandle].Tag : null;
        }

        public object GetFocusedRow()
        {
            return GetRow(FocusedRowHandle);
        }

        public bool IsNewItemRow(int rowHandle)
        {
            return rowHandle == NewItemRowHandle;
        }

        /// <summary>Shows the error on the focused row's cell of the column; without a column (or one not shown) on the row.</summary>
        public void SetColumnError(GridColumn column, string errorText)
        {
            if (grid == null || grid.CurrentCellAddress.Y < 0)
                return;
            var row = grid.Rows[grid.CurrentCellAddress.Y];
            var gridColumn = grid.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => column != null && c.Tag == column && !(c is DataGridViewButtonColumn));
            if (gridColumn == null)
                row.ErrorText = errorText;
            else
                row.Cells[gridColumn.Index].ErrorText = errorText;
        }

        internal override void SetDataSource(object value)
        {
            if (grid == null)
                Attach(GridControl.Grid);
            var oldList = dataSource as IBindingList;
            if (oldList != null)
                oldList.ListChanged -= list_ListChanged;
            dataSource = value;
            var list = value as IBindingList;
            if (list != null)
                list.ListChanged += list_ListChanged;
            Reload();
        }

        private void Attach(GridDataGridView dataGridView)
        {
            grid = dataGridView;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.AllowUserToResizeRows = false;
            grid.MultiSelect = false;
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            grid.BackgroundColor = System.Drawing.SystemColors.Window;
            grid.ReadOnly = !OptionsBehavior.Editable || OptionsBehavior.ReadOnly;
            grid.SelectionMode = grid.ReadOnly ? DataGridViewSelectionMode.FullRowSelect : DataGridViewSelectionMode.CellSelect;
            grid.RowLeaving = rowIndex => LeaveRow(rowIndex, true);
            grid.CellBeginEdit += grid_CellBeginEdit;
            grid.CellValidating += grid_CellValidating;
            grid.CellValueChanged += grid_CellValueChanged;
            grid.CurrentCellChanged += grid_CurrentCellChanged;
            grid.CellContentClick += grid_CellContentClick;
            grid.EditingControlShowing += grid_EditingControlShowing;
            grid.KeyDown += (sender, e) => OnKeyDown(e);
            // Focus leaving the grid posts the focused row, as leaving the row does.
            grid.Validating += (sender, e) =>
            {
                if (grid.CurrentCellAddress.Y >= 0 && (!grid.IsCurrentCellInEditMode || grid.EndEdit()))
                    LeaveRow(grid.CurrentCellAddress.Y, false);
            };
        }

        private bool ShowsNewItemRow
        {
            get
            {
                var list = dataSource as IBindingList;
                return OptionsView.NewItemRowPosition == NewItemRowPosition.Bottom && !grid.ReadOnly
                    && OptionsBehavior.AllowAddRows != DefaultBoolean.False && list != null && list.AllowNew;
            }
        }

        #region Columns and rows

        /// <summary>Makes the DataGridView's columns, once the data source tells the rows' properties.</summary>
        private void MakeColumns()
        {
            var properties = columnsMade ? null : ListBindingHelper.GetListItemProperties(dataSource);
            if (properties == null || properties.Count == 0)
                return;
            columnsMade = true;
            if (Columns.Count == 0 && OptionsBehavior.AutoPopulateColumns)
            {
                foreach (PropertyDescriptor property in properties)
                    Columns.Add(new GridColumn { FieldName = property.Name, Visible = true, VisibleIndex = Columns.Count });
            }
            foreach (var column in Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex))
            {
                column.Property = properties.Find(column.FieldName, false);
                var gridColumn = CreateGridColumn(column);
                gridColumn.Tag = column;
                gridColumn.HeaderText = column.HeaderText;
                gridColumn.FillWeight = column.Width > 0 ? column.Width : 75;
                gridColumn.ReadOnly = column.OptionsColumn.ReadOnly || column.Property == null || column.Property.IsReadOnly;
                grid.Columns.Add(gridColumn);
                var buttonEdit = column.ColumnEdit as RepositoryItemButtonEdit;
                if (buttonEdit != null && !(buttonEdit is RepositoryItemGridLookUpEdit) && !(buttonEdit is RepositoryItemComboBox))
                {
                    grid.Columns.Add(new DataGridViewButtonColumn
                    {
                        Tag = column,
                        Text = "...",
                        UseColumnTextForButtonValue = true,
                        AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                        Width = 24,
                        HeaderText = string.Empty
                    });
                }
            }
        }

        private DataGridViewColumn CreateGridColumn(GridColumn column)
        {
            var lookup = column.ColumnEdit as RepositoryItemGridLookUpEdit;
            if (lookup != null)
            {
                var comboBoxColumn = new DataGridViewComboBoxColumn { DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton };
                comboBoxColumn.Items.AddRange(LookupEntries(lookup).Select(entry => (object)entry.Value).Distinct().ToArray());
                lookup.DataSourceChanged += (sender, e) => list_ListChanged(sender, new ListChangedEventArgs(ListChangedType.Reset, -1));
                var lookupList = lookup.DataSource as IBindingList;
                if (lookupList != null)
                {
                    lookupList.ListChanged += (sender, e) =>
                    {
                        comboBoxColumn.Items.Clear();
                        comboBoxColumn.Items.AddRange(LookupEntries(lookup).Select(entry => (object)entry.Value).Distinct().ToArray());
                        list_ListChanged(sender, e);
                    };
                }
                return comboBoxColumn;
            }
            if (column.Property != null && column.Property.PropertyType == typeof(bool))
                return new DataGridViewCheckBoxColumn();
            var textColumn = new DataGridViewTextBoxColumn();
            if (column.DisplayFormat.FormatType != FormatType.None)
                textColumn.DefaultCellStyle.Format = column.DisplayFormat.FormatString;
            return textColumn;
        }

        /// <summary>The value (ValueMember) and text (DisplayMember) of each row of a lookup's data source.</summary>
        private static IEnumerable<KeyValuePair<object, string>> LookupEntries(RepositoryItemGridLookUpEdit lookup)
        {
            var rows = lookup.DataSource as IEnumerable;
            if (rows == null)
                yield break;
            foreach (var row in rows)
            {
                var properties = TypeDescriptor.GetProperties(row);
                var value = properties[lookup.ValueMember] == null ? null : properties[lookup.ValueMember].GetValue(row);
                var text = properties[lookup.DisplayMember] == null ? null : properties[lookup.DisplayMember].GetValue(row);
                if (text != null)
                    yield return new KeyValuePair<object, string>(value, text.ToString());
            }
        }

        /// <summary>
        /// Fills the rows again from the data source; the current cell stays where it was. Rows that
        /// show the same values as before only take the data source's new objects.
        /// </summary>
        private void Reload()
        {
            // A disposed grid's view may still hear of its data source.
            if (grid.IsDisposed)
                return;
            MakeColumns();
            if (!columnsMade)
                return;
            // A lookup's rows may be given after its column was made.
            foreach (var comboBoxColumn in grid.Columns.OfType<DataGridViewComboBoxColumn>().Where(c => c.Items.Count == 0 && c.Tag is GridColumn))
                comboBoxColumn.Items.AddRange(LookupEntries((RepositoryItemGridLookUpEdit)((GridColumn)comboBoxColumn.Tag).ColumnEdit).Select(entry => (object)entry.Value).Distinct().ToArray());
            var items = SortedItems().ToList();
            var valueColumns = grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Tag is GridColumn && !(c is DataGridViewButtonColumn)).ToList();
            var values = items.Select(item => valueColumns.Select(c => CellValue((GridColumn)c.Tag, item)).ToArray()).ToList();
            int rowCount = items.Count + (ShowsNewItemRow ? 1 : 0);
            if (changedRows.Count == 0 && grid.Rows.Count == rowCount && (rowCount == items.Count || grid.Rows[items.Count].Tag == null)
                && Enumerable.Range(0, items.Count).All(i => valueColumns.Select(c => grid.Rows[i].Cells[c.Index].Value).SequenceEqual(values[i])))
            {
                for (int i = 0; i < items.Count; i++)
                    grid.Rows[i].Tag = items[i];
                return;
            }
            loading = true;
            try
            {
                var address = focusedCell;
                if (grid.IsCurrentCellInEditMode)
                    grid.CancelEdit();
                grid.Rows.Clear();
                changedRows.Clear();
                pendingRow = null;
                // Rows are added all at once: Mono adds them one by one in quadratic time.
                var rows = new DataGridViewRow[rowCount];
                for (int i = 0; i < rowCount; i++)
                {
                    rows[i] = new DataGridViewRow { Tag = i < items.Count ? items[i] : null };
                    rows[i].CreateCells(grid);
                    for (int j = 0; i < items.Count && j < valueColumns.Count; j++)
                        rows[i].Cells[valueColumns[j].Index].Value = values[i][j];
                }
                if (rowCount > items.Count)
                    rows[items.Count].HeaderCell.Value = "*";
                grid.Rows.AddRange(rows);
                if (address.Y >= 0 && grid.Rows.Count > 0)
                    grid.CurrentCell = grid.Rows[Math.Min(address.Y, grid.Rows.Count - 1)].Cells[Math.Max(address.X, 0)];
            }
            finally
            {
                loading = false;
            }
        }

        private IEnumerable<object> SortedItems()
        {
            var items = ((dataSource as IEnumerable) ?? new object[0]).Cast<object>();
            IOrderedEnumerable<object> sorted = null;
            // SortInfo is read only while the rows are filled again, so a sort added or changed
            // later shows only after the next list change. DevExpress sorts again as soon as
            // SortInfo changes.
            foreach (var sort in SortInfo.Where(s => s.SortOrder != ColumnSortOrder.None && s.Column.Property != null))
            {
                var property = sort.Column.Property;
                Func<object, object> key = item => property.GetValue(item);
                if (sorted == null)
                    sorted = sort.SortOrder == ColumnSortOrder.Ascending ? items.OrderBy(key, Comparer<object>.Default) : items.OrderByDescending(key, Comparer<object>.Default);
                else
                    sorted = sort.SortOrder == ColumnSortOrder.Ascending ? sorted.ThenBy(key, Comparer<object>.Default) : sorted.ThenByDescending(key, Comparer<object>.Default);
            }
            return sorted ?? items;
        }

        private void ShowValues(DataGridViewRow row)
        {
            foreach (DataGridViewColumn gridColumn in grid.Columns)
            {
                if (gridColumn.Tag is GridColumn && !(gridColumn is DataGridViewButtonColumn))
                    row.Cells[gridColumn.Index].Value = CellValue((GridColumn)gridColumn.Tag, row.Tag);
            }
        }

        /// <summary>What a cell of the column shows for the item: the property's value, or a lookup's text for it.</summary>
        private static object CellValue(GridColumn column, object item)
        {
            if (column.Property == null)
                return null;
            var value = column.Property.GetValue(item);
            var lookup = column.ColumnEdit as RepositoryItemGridLookUpEdit;
            if (lookup != null)
                value = LookupEntries(lookup).Where(entry => Equals(entry.Key, value)).Select(entry => entry.Value).FirstOrDefault();
            return value == DBNull.Value ? null : value;
        }

        /// <summary>The value for the column's property from what the cell shows or the editor holds.</summary>
        private static object ParseValue(GridColumn column, object cellValue)
        {
            var lookup = column.ColumnEdit as RepositoryItemGridLookUpEdit;
            if (lookup != null)
                return LookupEntries(lookup).Where(entry => entry.Value == (cellValue as string)).Select(entry => entry.Key).FirstOrDefault();
            var type = Nullable.GetUnderlyingType(column.Property.PropertyType) ?? column.Property.PropertyType;
            if (cellValue == null || cellValue == DBNull.Value || (type != typeof(string) && cellValue as string == string.Empty))
                return null;
            return type.IsInstanceOfType(cellValue) ? cellValue : Convert.ChangeType(cellValue, type, CultureInfo.CurrentCulture);
        }

        #endregion

        #region Rows: adding, validating, posting

        /// <summary>Adds a new object to the data source for the new item row, which becomes its row.</summary>
        private object AddNewItem(DataGridViewRow row)
        {
            var list = dataSource as IBindingList;
            if (list == null || !list.AllowNew)
                return null;
            list.ListChanged -= list_ListChanged;
            try
            {
                row.Tag = list.AddNew();
            }
            finally
            {
                list.ListChanged += list_ListChanged;
            }
            row.HeaderCell.Value = null;
            pendingRow = row;
            changedRows.Add(row);
            loading = true;
            try
            {
                ShowValues(row);
                grid.Rows[grid.Rows.Add()].HeaderCell.Value = "*";
            }
            finally
            {
                loading = false;
            }
            return row.Tag;
        }

        /// <summary>
        /// Validates the changed row the user leaves (ValidateRow); a valid row is posted and
        /// RowUpdated raised (later, once the grid has moved on, when the move is not over yet).
        /// False keeps the user on the row.
        /// </summary>
        private bool LeaveRow(int rowIndex, bool moving)
        {
            if (loading || rowIndex >= grid.Rows.Count || !changedRows.Contains(grid.Rows[rowIndex]))
                return true;
            var row = grid.Rows[rowIndex];
            row.ErrorText = string.Empty;
            foreach (DataGridViewCell cell in row.Cells)
                cell.ErrorText = string.Empty;
            var validate = new ValidateRowEventArgs(row.Tag);
            var validateRow = ValidateRow;
            if (validateRow != null)
                validateRow(this, validate);
            if (!validate.Valid)
            {
                var invalid = new InvalidRowExceptionEventArgs(validate.ErrorText);
                var invalidRowException = InvalidRowException;
                if (invalidRowException != null)
                    invalidRowException(this, invalid);
                if (invalid.ExceptionMode == ExceptionMode.DisplayError)
                    XtraMessageBox.Show(invalid.ErrorText, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            changedRows.Remove(row);
            if (row == pendingRow)
            {
                pendingRow = null;
                var bindingSource = dataSource as BindingSource;
                if (bindingSource != null)
                    bindingSource.EndEdit();
            }
            var updated = new RowObjectEventArgs();
            if (moving)
                grid.BeginInvoke(new MethodInvoker(() => OnRowUpdated(updated)));
            else
                OnRowUpdated(updated);
            return true;
        }

        private void OnRowUpdated(RowObjectEventArgs e)
        {
            var handler = RowUpdated;
            if (handler != null)
                handler(this, e);
        }

        private void OnKeyDown(KeyEventArgs e)
        {
            var handler = KeyDown;
            if (handler != null)
                handler(this, e);
        }

        #endregion

        #region DataGridView events

        /// <summary>
        /// The rows are filled again once the data source's changes are over (a view model's
        /// refresh detaches and attaches its list), or at once while the grid has no window yet.
        /// </summary>
        private void list_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (loading || reloadPending)
                return;
            if (!grid.IsHandleCreated)
            {
                Reload();
                return;
            }
            reloadPending = true;
            grid.BeginInvoke(new MethodInvoker(() =>
            {
                reloadPending = false;
                Reload();
            }));
        }

        private void grid_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (grid.Rows[e.RowIndex].Tag == null && AddNewItem(grid.Rows[e.RowIndex]) == null)
                e.Cancel = true;
        }

        private void grid_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            var column = grid.Columns[e.ColumnIndex].Tag as GridColumn;
            if (loading || !grid.IsCurrentCellInEditMode || column == null || column.Property == null)
                return;
            var cell = grid.Rows[e.RowIndex].Cells[e.ColumnIndex];
            if (Convert.ToString(e.FormattedValue) == Convert.ToString(cell.FormattedValue))
                return;
            var validate = new BaseContainerValidateEditorEventArgs(null);
            try
            {
                validate = new BaseContainerValidateEditorEventArgs(ParseValue(column, e.FormattedValue));
            }
            catch (Exception ex)
            {
                if (!(ex is FormatException || ex is InvalidCastException || ex is OverflowException))
                    throw;
                validate.Valid = false;
                validate.ErrorText = ex.Message;
            }
            var validatingEditor = ValidatingEditor;
            if (validate.Valid && validatingEditor != null)
                validatingEditor(this, validate);
            cell.ErrorText = validate.Valid ? string.Empty : validate.ErrorText;
            if (validate.Valid)
                return;
            e.Cancel = true;
            // As DevExpress does by default: the user corrects the value, or the change is dropped.
            var answer = XtraMessageBox.Show(validate.ErrorText + Environment.NewLine + "Do you want to correct the value?", "Error", MessageBoxButtons.YesNo, MessageBoxIcon.Error);
            if (answer != DialogResult.Yes)
            {
                grid.BeginInvoke(new MethodInvoker(() =>
                {
                    grid.CancelEdit();
                    grid.EndEdit();
                    cell.ErrorText = string.Empty;
                }));
            }
        }

        private void grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (loading || e.RowIndex < 0)
                return;
            var column = grid.Columns[e.ColumnIndex].Tag as GridColumn;
            var row = grid.Rows[e.RowIndex];
            var item = row.Tag ?? AddNewItem(row);
            var value = row.Cells[e.ColumnIndex].Value;
            if (column == null || column.Property == null || item == null || Convert.ToString(value) == Convert.ToString(CellValue(column, item)))
                return;
            column.Property.SetValue(item, ParseValue(column, value));
            changedRows.Add(row);
        }

        /// <summary>The data source's current item follows the focused row.</summary>
        private void grid_CurrentCellChanged(object sender, EventArgs e)
        {
            if (loading)
                return;
            focusedCell = grid.CurrentCellAddress;
            var bindingSource = dataSource as BindingSource;
            var item = GetFocusedRow();
            int position = bindingSource == null || item == null ? -1 : bindingSource.IndexOf(item);
            if (position >= 0)
                bindingSource.Position = position;
        }

        /// <summary>The button of a button editor column: ButtonClick with an editor holding the cell's value, which goes back into the cell.</summary>
        private void grid_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            var column = grid.Columns[e.ColumnIndex].Tag as GridColumn;
            var buttonEdit = column == null ? null : column.ColumnEdit as RepositoryItemButtonEdit;
            if (e.RowIndex < 0 || buttonEdit == null || !(grid.Columns[e.ColumnIndex] is DataGridViewButtonColumn) || grid.ReadOnly)
                return;
            var row = grid.Rows[e.RowIndex];
            if (row.Tag == null && AddNewItem(row) == null)
                return;
            var cell = row.Cells[e.ColumnIndex - 1];
            using (var editor = new ButtonEdit { EditValue = cell.Value })
            {
                buttonEdit.RaiseButtonClick(editor);
                if (editor.Text != Convert.ToString(cell.Value))
                    cell.Value = editor.EditValue;
            }
        }

        /// <summary>A lookup raises Popup when its list opens; a combo box suggests its items as the user types.</summary>
        private void grid_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            var column = FocusedColumn;
            var comboBox = e.Control as ComboBox;
            if (comboBox != null)
            {
                comboBox.DropDown -= comboBox_DropDown;
                comboBox.DropDown += comboBox_DropDown;
            }
            var textBox = e.Control as TextBox;
            if (textBox != null)
            {
                var items = column == null ? null : column.ColumnEdit as RepositoryItemComboBox;
                textBox.AutoCompleteMode = items == null ? AutoCompleteMode.None : AutoCompleteMode.SuggestAppend;
                if (items != null)
                {
                    var suggestions = new AutoCompleteStringCollection();
                    suggestions.AddRange(items.Items.Select(Convert.ToString).ToArray());
                    textBox.AutoCompleteCustomSource = suggestions;
                    textBox.AutoCompleteSource = AutoCompleteSource.CustomSource;
                }
            }
        }

        private void comboBox_DropDown(object sender, EventArgs e)
        {
            var lookup = FocusedColumn == null ? null : FocusedColumn.ColumnEdit as RepositoryItemGridLookUpEdit;
            if (lookup != null)
                lookup.RaisePopup();
        }

        #endregion
    }
}

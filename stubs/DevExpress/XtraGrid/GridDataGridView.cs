// Part of the stand-in for DevExpress.XtraGrid.GridControl (DevExpress WinForms, not served): the
// DataGridView a grid control shows its view in. Moving the current cell to another row first
// commits the cell being edited and asks the view to leave the row (RowLeaving), so the view can
// validate the row and keep the user on it; keys go to the grid control's ProcessGridKey first.
using System;
using System.Windows.Forms;

namespace DevExpress.XtraGrid
{
    internal class GridDataGridView : DataGridView
    {
        private readonly GridControl owner;
        private bool leavingRow;

        public GridDataGridView(GridControl owner)
        {
            this.owner = owner;
        }

        /// <summary>Called with the index of the row the user is leaving; false keeps the current cell there.</summary>
        public Func<int, bool> RowLeaving { get; set; }

        protected override bool SetCurrentCellAddressCore(int columnIndex, int rowIndex, bool setAnchorCellAddress, bool validateCurrentCell, bool throughMouseClick)
        {
            int current = CurrentCellAddress.Y;
            if (!leavingRow && current >= 0 && rowIndex != current && RowLeaving != null)
            {
                leavingRow = true;
                try
                {
                    if (IsCurrentCellInEditMode && (!EndEdit() || IsCurrentCellInEditMode))
                        return false;
                    if (!RowLeaving(current))
                        return false;
                }
                finally
                {
                    leavingRow = false;
                }
            }
            return base.SetCurrentCellAddressCore(columnIndex, rowIndex, setAnchorCellAddress, validateCurrentCell, throughMouseClick);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            return owner.OnProcessGridKey(keyData) || base.ProcessCmdKey(ref msg, keyData);
        }
    }
}

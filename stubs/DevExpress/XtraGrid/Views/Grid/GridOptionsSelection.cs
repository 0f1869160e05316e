// Stand-in for DevExpress.XtraGrid.Views.Grid.GridOptionsSelection (DevExpress WinForms, not
// served): whether the focused cell is drawn apart from its row.
namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsSelection
    {
        public bool EnableAppearanceFocusedCell { get; set; }
    }
}

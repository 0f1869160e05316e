// Stand-in for DevExpress.XtraGrid.Views.Grid.NewItemRowPosition (DevExpress WinForms, not
// served): where the grid shows the row for adding a new item, if at all.
namespace DevExpress.XtraGrid.Views.Grid
{
    public enum NewItemRowPosition
    {
        None,
        Bottom
    }
}

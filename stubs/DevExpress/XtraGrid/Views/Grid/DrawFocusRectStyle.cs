// Stand-in for DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle (DevExpress WinForms, not
// served): how the focused row is outlined.
namespace DevExpress.XtraGrid.Views.Grid
{
    public enum DrawFocusRectStyle
    {
        RowFocus
    }
}

// Stand-in for DevExpress.XtraGrid.Views.Grid.GridOptionsView (DevExpress WinForms, not served):
// where the new item row is shown, and whether the group panel is (the stand-in has none).
namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsView
    {
        public NewItemRowPosition NewItemRowPosition { get; set; }

        public bool ShowGroupPanel { get; set; }
    }
}

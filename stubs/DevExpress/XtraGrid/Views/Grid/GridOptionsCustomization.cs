// Stand-in for DevExpress.XtraGrid.Views.Grid.GridOptionsCustomization (DevExpress WinForms, not
// served): whether the user may group rows; the stand-in's grid does not group.
namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsCustomization
    {
        public bool AllowGroup { get; set; }
    }
}

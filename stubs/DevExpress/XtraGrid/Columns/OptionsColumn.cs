// Stand-in for DevExpress.XtraGrid.Columns.OptionsColumn (DevExpress WinForms, not served):
// whether a column's cells can be edited.
namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn
    {
        public bool ReadOnly { get; set; }
    }
}

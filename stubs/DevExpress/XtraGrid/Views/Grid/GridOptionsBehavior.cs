// Stand-in for DevExpress.XtraGrid.Views.Grid.GridOptionsBehavior (DevExpress WinForms, not
// served): whether the grid's cells can be edited and rows added, and whether a view without
// columns gets one per field of its data (AutoPopulateColumns).
using DevExpress.Utils;

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsBehavior
    {
        public GridOptionsBehavior()
        {
            AutoPopulateColumns = true;
            Editable = true;
        }

        public DefaultBoolean AllowAddRows { get; set; }

        public DefaultBoolean AllowDeleteRows { get; set; }

        public bool AutoPopulateColumns { get; set; }

        public bool AutoExpandAllGroups { get; set; }

        public bool Editable { get; set; }

        public bool ReadOnly { get; set; }
    }
}

// Stand-in for DevExpress.XtraGrid.Columns.GridColumnCollection (DevExpress WinForms, not served):
// the columns of a view; the string indexer finds a column by its FieldName (null if none).
using System.Collections.ObjectModel;
using System.Linq;

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumnCollection : Collection<GridColumn>
    {
        public GridColumn this[string fieldName]
        {
            get { return this.FirstOrDefault(column => column.FieldName == fieldName); }
        }

        public void AddRange(GridColumn[] columns)
        {
            foreach (var column in columns)
                Add(column);
        }
    }
}

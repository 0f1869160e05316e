// Stand-in for DevExpress.XtraGrid.Columns.GridColumn (DevExpress WinForms, not served): a column
// of a grid view showing the field FieldName of each row; ColumnEdit is the editor its cells use.
// The grid stand-in makes one DataGridView column of each visible column, in VisibleIndex order.
using System.ComponentModel;
using System.Text.RegularExpressions;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumn : Component
    {
        public GridColumn()
        {
            OptionsColumn = new OptionsColumn();
            DisplayFormat = new FormatInfo();
        }

        public string Caption { get; set; }

        public string FieldName { get; set; }

        public string Name { get; set; }

        public bool Visible { get; set; }

        public int VisibleIndex { get; set; }

        public int Width { get; set; }

        public RepositoryItem ColumnEdit { get; set; }

        public OptionsColumn OptionsColumn { get; private set; }

        public FormatInfo DisplayFormat { get; private set; }

        /// <summary>The property of the rows this column shows, once the view has data.</summary>
        internal PropertyDescriptor Property { get; set; }

        /// <summary>The header: Caption, or else the field name split into words ("PrinterName" gives "Printer Name").</summary>
        internal string HeaderText
        {
            get { return Caption ?? Regex.Replace(FieldName ?? string.Empty, "(?<=[a-z])(?=[A-Z])", " "); }
        }
    }
}

// Stand-in for DevExpress.XtraGrid.Views.Base.BaseView (DevExpress WinForms, not served): a view
// of a grid control's data; GridView shows it in the grid control's DataGridView.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract class BaseView : Component, ISupportInitialize
    {
        public GridControl GridControl { get; set; }

        public string Name { get; set; }

        /// <summary>The editor of the cell being edited (the DataGridView's editing control), or null.</summary>
        public virtual Control ActiveEditor
        {
            get { return null; }
        }

        /// <summary>Shows the rows of the grid control's new data source.</summary>
        internal abstract void SetDataSource(object dataSource);

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}

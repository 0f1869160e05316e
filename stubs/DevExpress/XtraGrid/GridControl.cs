// Stand-in for DevExpress.XtraGrid.GridControl (DevExpress WinForms, not served): the grid, on a
// WinForms DataGridView filling the control. Its MainView (a GridView) decides the columns and
// fills the rows from DataSource; ProcessGridKey is raised for each key the grid gets, before the
// grid handles it.
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid
{
    public class GridControl : Control, ISupportInitialize
    {
        private BaseView mainView;
        private object dataSource;

        public GridControl()
        {
            // A binding context of its own: Mono's DataGridView drops its current cell whenever its
            // binding context changes, which happens when a parent creates one on first use.
            Grid = new GridDataGridView(this) { Dock = DockStyle.Fill, BindingContext = new BindingContext() };
            Controls.Add(Grid);
            ViewCollection = new List<BaseView>();
            RepositoryItems = new List<RepositoryItem>();
        }

        public event KeyEventHandler ProcessGridKey;

        public BaseView MainView
        {
            get { return mainView; }
            set
            {
                mainView = value;
                mainView.GridControl = this;
            }
        }

        /// <summary>The view that has the focus: the main view, the only one the stand-in shows.</summary>
        public BaseView FocusedView
        {
            get { return mainView; }
        }

        public List<BaseView> ViewCollection { get; private set; }

        public List<RepositoryItem> RepositoryItems { get; private set; }

        public object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                if (mainView != null)
                    mainView.SetDataSource(value);
            }
        }

        /// <summary>The DataGridView showing the main view.</summary>
        internal GridDataGridView Grid { get; private set; }

        public void BeginUpdate()
        {
            Grid.SuspendLayout();
        }

        public void EndUpdate()
        {
            Grid.ResumeLayout();
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>Raises ProcessGridKey; true when a handler handled the key.</summary>
        internal bool OnProcessGridKey(Keys keyData)
        {
            var handler = ProcessGridKey;
            if (handler == null)
                return false;
            var e = new KeyEventArgs(keyData);
            handler(this, e);
            return e.Handled;
        }
    }
}

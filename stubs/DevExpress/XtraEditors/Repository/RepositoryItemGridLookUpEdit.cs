// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit (DevExpress
// WinForms, not served): the settings of a lookup editor choosing a value (ValueMember) from the
// rows of DataSource, showing DisplayMember. In a grid column the stand-in shows it as a
// combo-box column listing the DisplayMember values; opening the list raises Popup.
using System;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemGridLookUpEdit : RepositoryItemButtonEdit
    {
        private GridLookUpEdit editor;

        public event EventHandler Popup;

        private object dataSource;

        /// <summary>Raised when DataSource is set, so a grid column showing the lookup fills again.</summary>
        internal event EventHandler DataSourceChanged;

        public object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                var handler = DataSourceChanged;
                if (handler != null)
                    handler(this, EventArgs.Empty);
            }
        }

        public string DisplayMember { get; set; }

        public string ValueMember { get; set; }

        public bool ImmediatePopup { get; set; }

        /// <summary>The grid view of the drop-down list.</summary>
        public GridView View { get; set; }

        internal void RaisePopup()
        {
            var handler = Popup;
            if (handler != null)
                handler(editor ?? (editor = new GridLookUpEdit(this)), EventArgs.Empty);
        }
    }
}

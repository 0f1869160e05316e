// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItem (DevExpress WinForms, not served):
// the settings of an editor, kept apart from it so that a grid column can use them for its cells
// (ColumnEdit).
using System.ComponentModel;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : Component, ISupportInitialize
    {
        public string Name { get; set; }

        public bool AutoHeight { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}

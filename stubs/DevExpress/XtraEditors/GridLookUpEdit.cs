// Stand-in for DevExpress.XtraEditors.GridLookUpEdit (DevExpress WinForms, not served): the editor
// of a grid lookup; the grid stand-in hands one to the handlers of its repository item's Popup as
// the sender, as DevExpress hands the active editor.
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class GridLookUpEdit : ButtonEdit
    {
        public GridLookUpEdit(RepositoryItemGridLookUpEdit properties)
        {
            Properties = properties;
        }

        public new RepositoryItemGridLookUpEdit Properties { get; private set; }
    }
}

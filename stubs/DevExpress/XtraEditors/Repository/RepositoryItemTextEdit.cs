// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemTextEdit (DevExpress WinForms, not
// served): the settings of a text editor.
namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemTextEdit : RepositoryItem
    {
    }
}

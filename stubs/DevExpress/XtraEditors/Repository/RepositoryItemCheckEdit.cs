// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit (DevExpress WinForms, not
// served): the settings of a check editor; Caption is the text of its WinForms CheckBox.
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemCheckEdit : RepositoryItem
    {
        private readonly CheckBox checkBox;

        internal RepositoryItemCheckEdit(CheckBox checkBox)
        {
            this.checkBox = checkBox;
        }

        public string Caption
        {
            get { return checkBox.Text; }
            set { checkBox.Text = value; }
        }
    }
}

// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemComboBox (DevExpress WinForms, not
// served): the settings of a combo box whose text may also be typed freely. In a grid column the
// stand-in shows a text cell whose editor suggests the Items as the user types (a WinForms TextBox
// with AutoComplete).
using System.Collections.Generic;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        public RepositoryItemComboBox()
        {
            Items = new List<object>();
        }

        public List<object> Items { get; private set; }
    }
}

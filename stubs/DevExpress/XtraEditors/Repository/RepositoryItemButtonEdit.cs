// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit (DevExpress WinForms,
// not served): the settings of a text editor with buttons. In a grid column the stand-in shows
// the button in a button column beside the text; clicking it raises ButtonClick with a ButtonEdit
// holding the cell's value, and the ButtonEdit's value goes back into the cell.
using System.Collections.Generic;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        public RepositoryItemButtonEdit()
        {
            Buttons = new List<EditorButton>();
        }

        public event ButtonPressedEventHandler ButtonClick;

        public List<EditorButton> Buttons { get; private set; }

        public TextEditStyles TextEditStyle { get; set; }

        /// <summary>Raises ButtonClick for the first button, with the editor as the sender.</summary>
        internal void RaiseButtonClick(ButtonEdit editor)
        {
            var handler = ButtonClick;
            if (handler != null)
                handler(editor, new ButtonPressedEventArgs());
        }
    }
}

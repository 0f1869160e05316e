// Stand-in for DevExpress.XtraEditors.Controls.EditorButton (DevExpress WinForms, not served): a
// button of a button editor.
namespace DevExpress.XtraEditors.Controls
{
    public class EditorButton
    {
        public EditorButton()
        {
        }

        public EditorButton(ButtonPredefines kind)
        {
        }
    }
}

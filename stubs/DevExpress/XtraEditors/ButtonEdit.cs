// Stand-in for DevExpress.XtraEditors.ButtonEdit (DevExpress WinForms, not served): a text editor
// with a button at its right end, on a WinForms TextBox and Button.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class ButtonEdit : TextEdit
    {
        public ButtonEdit()
        {
            EditorButton = new Button { Text = "...", Dock = DockStyle.Right, Width = 24 };
            Controls.Add(EditorButton);
        }

        /// <summary>The button beside the text.</summary>
        protected Button EditorButton { get; private set; }
    }
}

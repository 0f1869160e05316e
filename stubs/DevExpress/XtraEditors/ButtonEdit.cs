// Stand-in for DevExpress.XtraEditors.ButtonEdit (DevExpress WinForms, not served): a text editor
// with a button at its right end, on a WinForms TextBox and Button; clicking the button raises
// Properties.ButtonClick.
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class ButtonEdit : TextEdit
    {
        private readonly RepositoryItemButtonEdit properties = new RepositoryItemButtonEdit();

        public ButtonEdit()
        {
            EditorButton = new Button { Text = "...", Dock = DockStyle.Right, Width = 24 };
            EditorButton.Click += (sender, e) => properties.RaiseButtonClick(this);
            Controls.Add(EditorButton);
        }

        /// <summary>The button beside the text.</summary>
        protected Button EditorButton { get; private set; }

        /// <summary>The editor's settings: its buttons and ButtonClick.</summary>
        public new RepositoryItemButtonEdit Properties
        {
            get { return properties; }
        }
    }
}

// Stand-in for DevExpress.XtraEditors.BaseEdit (DevExpress WinForms, not served): the base of the
// editors. A Control that hosts the WinForms control the editor stands on, filling it; the focus
// goes to the hosted control, and leaving it leaves the editor (Leave).
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public abstract class BaseEdit : Control
    {
        protected BaseEdit(Control editor)
        {
            Editor = editor;
            editor.Dock = DockStyle.Fill;
            Controls.Add(editor);
            // The focus goes to the hosted control, as DevExpress gives it to its editor: typing
            // right after a dialog opens fills its first field.
            SetStyle(ControlStyles.Selectable, false);
        }

        /// <summary>The WinForms control this editor stands on.</summary>
        protected Control Editor { get; private set; }

        /// <summary>The edited value: the text of a text editor, the check state of a check editor.</summary>
        public abstract object EditValue { get; set; }

        protected override Size DefaultSize
        {
            get { return new Size(100, 20); }
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // Mono keeps a docked multi-line TextBox at one line's height until it is laid out
            // again once created.
            PerformLayout();
        }
    }
}

// Stand-in for DevExpress.XtraEditors.MemoEdit (DevExpress WinForms, not served): a text editor
// for several lines, on a multi-line WinForms TextBox.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class MemoEdit : TextEdit
    {
        public MemoEdit()
            : base(new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, AcceptsReturn = true })
        {
        }

        protected override Size DefaultSize
        {
            get { return new Size(100, 96); }
        }
    }
}

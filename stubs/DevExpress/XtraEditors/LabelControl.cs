// Stand-in for DevExpress.XtraEditors.LabelControl (DevExpress WinForms, not served): a label
// that sizes itself to its text, on a WinForms Label.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class LabelControl : Label
    {
        public LabelControl()
        {
            AutoSize = true;
        }
    }
}

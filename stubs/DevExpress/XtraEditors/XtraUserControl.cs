// Stand-in for DevExpress.XtraEditors.XtraUserControl (DevExpress WinForms, not served): a skinned
// user control, on a WinForms UserControl; Appearance sets its back colour.
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    public class XtraUserControl : UserControl
    {
        public XtraUserControl()
        {
            Appearance = new AppearanceObject(this);
        }

        public AppearanceObject Appearance { get; private set; }
    }
}

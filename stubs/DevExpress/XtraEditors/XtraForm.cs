// Stand-in for DevExpress.XtraEditors.XtraForm (DevExpress WinForms, not served): a skinned form,
// on a WinForms Form.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form
    {
    }
}

// Stand-in for DevExpress.XtraEditors.Controls.TextEditStyles (DevExpress WinForms, not served):
// whether the text of an editor can be typed.
namespace DevExpress.XtraEditors.Controls
{
    public enum TextEditStyles
    {
        Standard
    }
}

// Stand-in for DevExpress.XtraEditors.Controls.ButtonPredefines (DevExpress WinForms, not served):
// the kind of an editor button (a drop-down arrow).
namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines
    {
        Combo
    }
}

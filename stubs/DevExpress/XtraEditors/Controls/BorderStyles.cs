// Stand-in for DevExpress.XtraEditors.Controls.BorderStyles (DevExpress WinForms, not served): the
// border an editor or panel draws.
namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles
    {
        Default,
        NoBorder
    }
}

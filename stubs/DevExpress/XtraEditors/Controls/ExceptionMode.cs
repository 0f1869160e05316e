// Stand-in for DevExpress.XtraEditors.Controls.ExceptionMode (DevExpress WinForms, not served):
// what a grid does about an invalid row: show the error in a message box, or nothing more.
namespace DevExpress.XtraEditors.Controls
{
    public enum ExceptionMode
    {
        DisplayError,
        NoAction
    }
}

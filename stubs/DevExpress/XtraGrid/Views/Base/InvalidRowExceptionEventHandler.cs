// Stand-in for DevExpress.XtraGrid.Views.Base.InvalidRowExceptionEventHandler (DevExpress
// WinForms, not served).
namespace DevExpress.XtraGrid.Views.Base
{
    public delegate void InvalidRowExceptionEventHandler(object sender, InvalidRowExceptionEventArgs e);
}

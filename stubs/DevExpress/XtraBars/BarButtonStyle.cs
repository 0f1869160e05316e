// Stand-in for DevExpress.XtraBars.BarButtonStyle (DevExpress WinForms, not served): Check makes a
// button stay pressed until it is clicked again.
namespace DevExpress.XtraBars
{
    public enum BarButtonStyle
    {
        Default,
        Check
    }
}

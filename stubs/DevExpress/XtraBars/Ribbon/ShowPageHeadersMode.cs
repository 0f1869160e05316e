// Stand-in for DevExpress.XtraBars.Ribbon.ShowPageHeadersMode (DevExpress WinForms, not served):
// whether the ribbon shows its page tabs; the stand-in's ribbon shows its one page's buttons.
namespace DevExpress.XtraBars.Ribbon
{
    public enum ShowPageHeadersMode
    {
        Show
    }
}

// Stand-in for DevExpress.XtraBars.Ribbon.RibbonItemStyles (DevExpress WinForms, not served): the
// size of a ribbon button; the stand-in's ribbon buttons are large (image above caption).
namespace DevExpress.XtraBars.Ribbon
{
    public enum RibbonItemStyles
    {
        Large
    }
}

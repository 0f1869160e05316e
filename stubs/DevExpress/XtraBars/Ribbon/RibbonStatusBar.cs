// Stand-in for DevExpress.XtraBars.Ribbon.RibbonStatusBar (DevExpress WinForms, not served): the
// status bar at the bottom of a ribbon form, on a WinForms StatusStrip.
using System.Windows.Forms;

namespace DevExpress.XtraBars.Ribbon
{
    public class RibbonStatusBar : StatusStrip
    {
        public RibbonStatusBar()
        {
            Dock = DockStyle.Bottom;
        }

        public RibbonControl Ribbon { get; set; }
    }
}

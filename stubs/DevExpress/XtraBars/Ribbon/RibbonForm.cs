// Stand-in for DevExpress.XtraBars.Ribbon.RibbonForm (DevExpress WinForms, not served): a form with
// a ribbon and a status bar, on a WinForms Form; the ribbon and status bar dock themselves.
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace DevExpress.XtraBars.Ribbon
{
    public class RibbonForm : XtraForm
    {
        /// <summary>Whether the form draws glass behind the ribbon; WinForms forms have none.</summary>
        public DefaultBoolean AllowFormGlass { get; set; }

        public RibbonControl Ribbon { get; set; }

        public RibbonStatusBar StatusBar { get; set; }
    }
}

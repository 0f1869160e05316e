// Stand-in for DevExpress.XtraBars.Ribbon.RibbonPageGroup (DevExpress WinForms, not served): a
// group of ribbon buttons; the stand-in's ribbon separates groups with a ToolStripSeparator.
using System.Collections.Generic;
using System.ComponentModel;

namespace DevExpress.XtraBars.Ribbon
{
    public class RibbonPageGroup : Component
    {
        public RibbonPageGroup()
        {
            ItemLinks = new List<BarItem>();
        }

        public List<BarItem> ItemLinks { get; private set; }

        public string Name { get; set; }

        public string Text { get; set; }
    }
}

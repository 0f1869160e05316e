// Stand-in for DevExpress.XtraBars.Ribbon.RibbonPage (DevExpress WinForms, not served): a page of
// the ribbon, holding groups of buttons.
using System.Collections.Generic;
using System.ComponentModel;

namespace DevExpress.XtraBars.Ribbon
{
    public class RibbonPage : Component
    {
        public RibbonPage()
        {
            Groups = new List<RibbonPageGroup>();
        }

        public List<RibbonPageGroup> Groups { get; private set; }

        public string Name { get; set; }

        public string Text { get; set; }
    }
}

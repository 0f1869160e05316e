// Stand-in for DevExpress.XtraBars.Ribbon.ApplicationMenu (DevExpress WinForms, not served): the
// menu of the ribbon's application button; the ribbon shows its items in a drop-down.
using System.Collections.Generic;
using System.ComponentModel;

namespace DevExpress.XtraBars.Ribbon
{
    public class ApplicationMenu : Component, ISupportInitialize
    {
        public ApplicationMenu(IContainer container)
        {
            container.Add(this);
            ItemLinks = new List<BarItem>();
        }

        public List<BarItem> ItemLinks { get; private set; }

        public string Name { get; set; }

        public RibbonControl Ribbon { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}

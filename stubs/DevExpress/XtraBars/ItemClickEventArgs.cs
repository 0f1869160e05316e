// Stand-in for DevExpress.XtraBars.ItemClickEventArgs (DevExpress WinForms, not served): the item
// that was clicked.
using System;

namespace DevExpress.XtraBars
{
    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item)
        {
            Item = item;
        }

        public BarItem Item { get; private set; }
    }
}

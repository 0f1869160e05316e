// Stand-in for DevExpress.XtraBars.ItemClickEventArgs (DevExpress WinForms, not served): an item
// was clicked.
using System;

namespace DevExpress.XtraBars
{
    public class ItemClickEventArgs : EventArgs
    {
    }
}

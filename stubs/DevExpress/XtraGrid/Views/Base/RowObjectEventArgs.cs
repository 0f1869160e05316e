// Stand-in for DevExpress.XtraGrid.Views.Base.RowObjectEventArgs (DevExpress WinForms, not
// served): a row was updated.
using System;

namespace DevExpress.XtraGrid.Views.Base
{
    public class RowObjectEventArgs : EventArgs
    {
    }
}

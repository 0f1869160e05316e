// Stand-in for DevExpress.XtraEditors.Controls.ButtonPressedEventArgs (DevExpress WinForms, not
// served): an editor button was clicked.
using System;

namespace DevExpress.XtraEditors.Controls
{
    public class ButtonPressedEventArgs : EventArgs
    {
    }
}

// Stand-in for DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs (DevExpress
// WinForms, not served): the value a cell editor is about to commit; a handler refuses it with
// Valid = false and an ErrorText.
using System;

namespace DevExpress.XtraEditors.Controls
{
    public class BaseContainerValidateEditorEventArgs : EventArgs
    {
        public BaseContainerValidateEditorEventArgs(object value)
        {
            Value = value;
            Valid = true;
        }

        public object Value { get; private set; }

        public bool Valid { get; set; }

        public string ErrorText { get; set; }
    }
}

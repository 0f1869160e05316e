// Stand-in for DevExpress.XtraGrid.Views.Base.ValidateRowEventArgs (DevExpress WinForms, not
// served): the changed row the user is leaving; a handler refuses it with Valid = false.
using System;

namespace DevExpress.XtraGrid.Views.Base
{
    public class ValidateRowEventArgs : EventArgs
    {
        public ValidateRowEventArgs(object row)
        {
            Row = row;
            Valid = true;
            ErrorText = "The row has invalid values.";
        }

        public object Row { get; private set; }

        public bool Valid { get; set; }

        public string ErrorText { get; set; }
    }
}

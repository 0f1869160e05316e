// Stand-in for DevExpress.XtraGrid.Views.Base.InvalidRowExceptionEventArgs (DevExpress WinForms,
// not served): a row that failed validation; ExceptionMode says whether the grid shows ErrorText
// in a message box (DisplayError) or does nothing more (NoAction). The row stays focused either
// way.
using System;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraGrid.Views.Base
{
    public class InvalidRowExceptionEventArgs : EventArgs
    {
        public InvalidRowExceptionEventArgs(string errorText)
        {
            ErrorText = errorText;
            ExceptionMode = ExceptionMode.DisplayError;
        }

        public string ErrorText { get; set; }

        public ExceptionMode ExceptionMode { get; set; }
    }
}

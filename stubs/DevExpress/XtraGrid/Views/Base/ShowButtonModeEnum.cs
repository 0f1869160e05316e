// Stand-in for DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum (DevExpress WinForms, not
// served): when cell editors show their buttons; the stand-in's button columns always do.
namespace DevExpress.XtraGrid.Views.Base
{
    public enum ShowButtonModeEnum
    {
        ShowAlways
    }
}

// Stand-in for DevExpress.Utils.DefaultBoolean (DevExpress WinForms, not served): a three-state
// option; Default leaves the choice to the control.
namespace DevExpress.Utils
{
    public enum DefaultBoolean
    {
        Default,
        True,
        False
    }
}

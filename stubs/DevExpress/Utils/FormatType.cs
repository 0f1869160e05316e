// Stand-in for DevExpress.Utils.FormatType (DevExpress WinForms, not served): how a grid column
// formats its values.
namespace DevExpress.Utils
{
    public enum FormatType
    {
        None,
        DateTime
    }
}

// Stand-in for DevExpress.Utils.FormatInfo (DevExpress WinForms, not served): a column's display
// format; the grid stand-in hands FormatString to the WinForms column's cell style.
namespace DevExpress.Utils
{
    public class FormatInfo
    {
        public string FormatString { get; set; }

        public FormatType FormatType { get; set; }
    }
}

// Stand-in for DevExpress.XtraBars.BarItemPaintStyle (DevExpress WinForms, not served): whether an
// item shows its caption, its image or both; the stand-in's ribbon buttons show both.
namespace DevExpress.XtraBars
{
    public enum BarItemPaintStyle
    {
        CaptionGlyph
    }
}

// Stand-in for DevExpress.XtraEditors.SimpleButton (DevExpress WinForms, not served): a push
// button, on a WinForms Button with its image left of the text.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class SimpleButton : Button
    {
        public SimpleButton()
        {
            ImageAlign = ContentAlignment.MiddleLeft;
            TextImageRelation = TextImageRelation.ImageBeforeText;
        }
    }
}

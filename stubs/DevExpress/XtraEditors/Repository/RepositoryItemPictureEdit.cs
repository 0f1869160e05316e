// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit (DevExpress WinForms,
// not served): the settings of an image editor; BorderStyle is its WinForms PictureBox's border.
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemPictureEdit : RepositoryItem
    {
        private readonly PictureBox pictureBox;

        internal RepositoryItemPictureEdit(PictureBox pictureBox)
        {
            this.pictureBox = pictureBox;
        }

        public BorderStyles BorderStyle
        {
            get { return pictureBox.BorderStyle == System.Windows.Forms.BorderStyle.None ? BorderStyles.NoBorder : BorderStyles.Default; }
            set { pictureBox.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
        }
    }
}

// Stand-in for DevExpress.XtraEditors.PictureEdit (DevExpress WinForms, not served): an image
// editor on a WinForms PictureBox; EditValue is the image.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class PictureEdit : BaseEdit
    {
        private readonly PictureBox pictureBox;

        public PictureEdit()
            : base(new PictureBox { SizeMode = PictureBoxSizeMode.Zoom })
        {
            pictureBox = (PictureBox)Editor;
            Properties = new RepositoryItemPictureEdit(pictureBox);
        }

        public RepositoryItemPictureEdit Properties { get; private set; }

        public override object EditValue
        {
            get { return pictureBox.Image; }
            set { pictureBox.Image = (Image)value; }
        }
    }
}

// Stand-in for DevExpress.Utils.AppearanceObject (DevExpress WinForms, not served): the
// appearance of a control; the back colour is the control's BackColor while Options.UseBackColor
// is set.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public class AppearanceObject
    {
        private readonly Control owner;
        private Color backColor;

        public AppearanceObject(Control owner)
        {
            this.owner = owner;
            Options = new AppearanceOptions(this);
        }

        public AppearanceOptions Options { get; private set; }

        public Color BackColor
        {
            get { return backColor; }
            set
            {
                backColor = value;
                Apply();
            }
        }

        internal void Apply()
        {
            if (Options.UseBackColor)
                owner.BackColor = backColor;
        }
    }
}

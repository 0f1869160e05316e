// Stand-in for DevExpress.XtraBars.BarButtonItem (DevExpress WinForms, not served): a button of
// the ribbon. With ButtonStyle Check its ToolStripButton stays pressed when clicked (CheckOnClick),
// and Down is its Checked state.
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public class BarButtonItem : BarItem
    {
        private bool down;

        public BarButtonStyle ButtonStyle { get; set; }

        public bool Down
        {
            get { return down; }
            set
            {
                down = value;
                foreach (var button in Links.OfType<ToolStripButton>())
                    button.Checked = value;
            }
        }

        internal override ToolStripItem CreateLink(bool inMenu)
        {
            var link = base.CreateLink(inMenu);
            var button = link as ToolStripButton;
            if (button != null && ButtonStyle == BarButtonStyle.Check)
            {
                button.CheckOnClick = true;
                button.Checked = down;
                button.CheckedChanged += (sender, e) => down = button.Checked;
            }
            return link;
        }
    }
}

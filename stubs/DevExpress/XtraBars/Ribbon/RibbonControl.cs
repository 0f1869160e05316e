// Stand-in for DevExpress.XtraBars.Ribbon.RibbonControl (DevExpress WinForms, not served): the
// ribbon, on a WinForms ToolStrip at the top of the form. EndInit lays it out: the application button
// (a drop-down with the application menu's items), then the buttons of each page group, groups
// separated by a ToolStripSeparator.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Ribbon
{
    public class RibbonControl : Control, ISupportInitialize
    {
        private readonly ToolStrip strip = new ToolStrip
        {
            Dock = DockStyle.Top,
            GripStyle = ToolStripGripStyle.Hidden
        };

        public RibbonControl()
        {
            Dock = DockStyle.Top;
            Controls.Add(strip);
            strip.SizeChanged += (sender, e) => Height = strip.Height;
            ExpandCollapseItem = new BarButtonItem();
            Items = new List<BarItem>();
            Pages = new List<RibbonPage>();
        }

        public ApplicationMenu ApplicationButtonDropDownControl { get; set; }

        public Image ApplicationIcon { get; set; }

        /// <summary>The button that folds the ribbon in; the stand-in's ribbon does not fold.</summary>
        public BarItem ExpandCollapseItem { get; private set; }

        public List<BarItem> Items { get; private set; }

        public int MaxItemId { get; set; }

        public List<RibbonPage> Pages { get; private set; }

        public ShowPageHeadersMode ShowPageHeadersMode { get; set; }

        public RibbonStatusBar StatusBar { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            strip.Items.Clear();
            if (ApplicationButtonDropDownControl != null)
            {
                var applicationButton = new ToolStripDropDownButton(ApplicationIcon);
                foreach (var item in ApplicationButtonDropDownControl.ItemLinks)
                    applicationButton.DropDownItems.Add(item.CreateLink(true));
                strip.Items.Add(applicationButton);
            }
            foreach (var page in Pages)
            {
                foreach (var group in page.Groups)
                {
                    strip.Items.Add(new ToolStripSeparator());
                    foreach (var item in group.ItemLinks)
                        strip.Items.Add(item.CreateLink(false));
                }
            }
        }
    }
}

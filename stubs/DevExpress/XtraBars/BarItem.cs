// Stand-in for DevExpress.XtraBars.BarItem (DevExpress WinForms, not served): a command of the
// ribbon or a menu. Each place it is linked to shows it as a WinForms tool strip item (a
// ToolStripButton on the ribbon, a ToolStripMenuItem in a menu); clicking one raises ItemClick.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars.Ribbon;

namespace DevExpress.XtraBars
{
    public class BarItem : Component
    {
        private readonly List<ToolStripItem> links = new List<ToolStripItem>();
        private string caption;
        private Image largeGlyph;

        public event ItemClickEventHandler ItemClick;

        public string Caption
        {
            get { return caption; }
            set
            {
                caption = value;
                links.ForEach(link => link.Text = value);
            }
        }

        public Image LargeGlyph
        {
            get { return largeGlyph; }
            set
            {
                largeGlyph = value;
                links.ForEach(link => link.Image = value);
            }
        }

        public int Id { get; set; }

        public string Name { get; set; }

        public Guid CategoryGuid { get; set; }

        public BarItemPaintStyle PaintStyle { get; set; }

        public RibbonItemStyles RibbonStyle { get; set; }

        /// <summary>The tool strip items that show this item.</summary>
        internal IEnumerable<ToolStripItem> Links
        {
            get { return links; }
        }

        /// <summary>A new tool strip item showing this item: a menu entry, or a large button of the ribbon.</summary>
        internal virtual ToolStripItem CreateLink(bool inMenu)
        {
            ToolStripItem link;
            if (inMenu)
            {
                link = new ToolStripMenuItem(caption, largeGlyph);
            }
            else
            {
                link = new ToolStripButton(caption, largeGlyph);
            }
            link.Click += (sender, e) => OnItemClick();
            links.Add(link);
            return link;
        }

        protected virtual void OnItemClick()
        {
            var handler = ItemClick;
            if (handler != null)
                handler(this, new ItemClickEventArgs());
        }
    }
}

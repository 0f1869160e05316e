// Stand-in for Zeta.EnterpriseLibrary (not served by NuGet): a list view whose items can be moved
// up and down, keeping the order position of the objects their Tags hold (IOrderPosition).
using System.Windows.Forms;
using Zeta.EnterpriseLibrary.Windows.Sorting;

namespace Zeta.EnterpriseLibrary.Windows.Controls
{
    public class ExtendedListViewControl : ListView
    {
        /// <summary>With check boxes, checking follows the selection (the product's lists show none).</summary>
        public bool AutoCheckSelected { get; set; }

        /// <summary>With check boxes, a third state (the product's lists show none).</summary>
        public bool UseTriStateCheckBoxes { get; set; }

        public void MoveItemUpByOne(ListViewItem item)
        {
            moveItem(item, item.Index - 1);
        }

        public void MoveItemDownByOne(ListViewItem item)
        {
            moveItem(item, item.Index + 1);
        }

        /// <summary>
        /// Numbers the objects of the items' Tags 1, 2, ... in the list's order and stores the
        /// position of each one that changed.
        /// </summary>
        public void EnsureItemsOrderPositionsSet(object threadPoolManager, object postExecuteCallback, AsynchronousMode asynchronousMode, object userValue)
        {
            foreach (ListViewItem item in Items)
            {
                var orderPosition = item.Tag as IOrderPosition;
                if (orderPosition != null && orderPosition.OrderPosition != item.Index + 1)
                {
                    orderPosition.OrderPosition = item.Index + 1;
                    orderPosition.StoreOrderPosition(threadPoolManager, postExecuteCallback, asynchronousMode, userValue);
                }
            }
        }

        /// <summary>Selects and focuses the item alone and scrolls it into view; null does nothing.</summary>
        public static void SafeSelectSingleItem(ListViewItem item)
        {
            if (item == null || item.ListView == null)
                return;
            item.ListView.SelectedItems.Clear();
            item.Selected = true;
            item.Focused = true;
            item.EnsureVisible();
        }

        private void moveItem(ListViewItem item, int newIndex)
        {
            if (newIndex < 0 || newIndex >= Items.Count)
                return;
            var selected = item.Selected;
            BeginUpdate();
            Items.Remove(item);
            Items.Insert(newIndex, item);
            item.Selected = selected;
            EndUpdate();
        }
    }
}

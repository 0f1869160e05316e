// Stand-in for Zeta.EnterpriseLibrary (not served by NuGet): layout helpers for forms.
using System;
using System.Linq;
using System.Windows.Forms;

namespace Zeta.EnterpriseLibrary.Windows.Common
{
    public static class FormHelper
    {
        /// <summary>
        /// Shares the list view's client width among its columns by the given shares; a column
        /// with a share of 0 keeps its width, and the others share what it leaves.
        /// </summary>
        public static void ResizeListViewColumns(ListView listView, double[] shares)
        {
            var count = Math.Min(shares.Length, listView.Columns.Count);
            var total = shares.Take(count).Sum();
            if (total <= 0)
                return;
            var width = listView.ClientSize.Width;
            for (var i = 0; i < count; i++)
            {
                if (shares[i] <= 0)
                    width -= listView.Columns[i].Width;
            }
            for (var i = 0; i < count; i++)
            {
                if (shares[i] > 0)
                    listView.Columns[i].Width = Math.Max(0, (int)(width * shares[i] / total));
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace DartFormulaAI
{
    /// <summary>
    /// Provides extension methods for System.Windows.Forms.ListView
    /// to add common functionality like selecting items by text.
    /// </summary>
    public static class ListViewExtensions
    {
        /// <summary>
        /// Finds the first item in the ListView whose Text property matches the specified text.
        /// </summary>
        /// <param name="listView">The ListView to search within.</param>
        /// <param name="text">The text to match.</param>
        /// <param name="ignoreCase">True to perform a case-insensitive comparison; otherwise, false.</param>
        /// <returns>True if an item was found and selected; otherwise, false.</returns>
        public static bool SelectItemByText(this ListView listView, string text, bool ignoreCase = true)
        {
            if (listView == null)
                throw new ArgumentNullException(nameof(listView));
            if (text == null)
                throw new ArgumentNullException(nameof(text));

            var comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;

            // Only the first match is used, compared by ordinal, which does not depend on culture.
            var item = listView.Items
                .Cast<ListViewItem>()
                .FirstOrDefault(i => i.Text.Equals(text, comparison));

            if (item != null)
            {
                // Other selections are cleared first, so only the found item stays selected, even
                // in a multi-select list.
                listView.SelectedItems.Clear();
                item.Selected = true;
                item.Focused = true;
                // Scrolls the list so the selected item is in view.
                listView.EnsureVisible(item.Index);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Finds the first ListViewItem that has any of its subitems' text matching the specified text.
        /// </summary>
        /// <param name="listView">The ListView to search within.</param>
        /// <param name="text">The text to match in the subitems.</param>
        /// <param name="ignoreCase">True to perform a case-insensitive comparison; otherwise, false.</param>
        /// <returns>The first matching ListViewItem, or null if not found.</returns>
        public static ListViewItem FindBySubItemText(this ListView listView, string text, bool ignoreCase = true)
        {
            if (listView == null)
                throw new ArgumentNullException(nameof(listView));
            if (text == null)
                throw new ArgumentNullException(nameof(text));

            var comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;

            // The first subitem holds the item's own Text, so a match on the main column also
            // counts.
            return listView.Items
                .Cast<ListViewItem>()
                .FirstOrDefault(item => item.SubItems
                    .Cast<ListViewItem.ListViewSubItem>()
                    .Any(sub => sub.Text.Equals(text, comparison)));
        }

        /// <summary>
        /// Selects all items in the ListView whose Text property matches the specified text.
        /// </summary>
        /// <param name="listView">The ListView to search within.</param>
        /// <param name="text">The text to match.</param>
        /// <param name="ignoreCase">True to perform a case-insensitive comparison; otherwise, false.</param>
        /// <returns>The number of items selected.</returns>
        public static int SelectAllByText(this ListView listView, string text, bool ignoreCase = true)
        {
            if (listView == null)
                throw new ArgumentNullException(nameof(listView));
            if (text == null)
                throw new ArgumentNullException(nameof(text));

            var comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            int selectedCount = 0;

            // Cleared before matching, so if nothing matches the list ends with no selection and 0
            // is returned.
            listView.SelectedItems.Clear();

            foreach (var item in listView.Items.Cast<ListViewItem>()
                .Where(i => i.Text.Equals(text, comparison)))
            {
                item.Selected = true;
                selectedCount++;
            }

            return selectedCount;
        }

        /// <summary>
        /// A helper method to get the text of all selected items as a list of strings.
        /// </summary>
        /// <param name="listView">The ListView to get texts from.</param>
        /// <returns>A list of strings, where each string is the text of a selected item's primary column.</returns>
        public static List<string> GetSelectedTexts(this ListView listView)
        {
            if (listView == null)
                throw new ArgumentNullException(nameof(listView));

            // Items are returned in SelectedItems order, which is the list order.
            return listView.SelectedItems.Cast<ListViewItem>().Select(i => i.Text).ToList();
        }
    }
}

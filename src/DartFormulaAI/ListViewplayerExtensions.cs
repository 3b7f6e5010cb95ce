namespace DartFormulaAI
{
    public static class ListViewplayerExtensions
    {
        /// <summary>
        /// Finds the item whose text matches pl.Name or adds a new item.
        /// Then:
        ///  • Selects the item, brings it into view and waits 300ms.
        ///  • Updates the score in subitem[1].
        ///  • Adds the player's last throw to the throws in subitem[2].
        ///  • Computes the total via CalcDartThrows and updates subitem[3].
        ///  • Calls calculateCheckout(pl.Score) (passing false) to update subitem[4].
        /// Finally, resorts the list and selects the player's row again.
        /// </summary>
        public static async Task<bool> UpdateOrAddPlayerRowAsync(this ListView listView, dynamic pl, Func<int, bool, string> calculateCheckout)
        {
            if (listView == null)
                throw new ArgumentNullException(nameof(listView));
            if (pl == null)
                throw new ArgumentNullException(nameof(pl));
            if (calculateCheckout == null)
                throw new ArgumentNullException(nameof(calculateCheckout));

            // Matching ignores case, so a player whose name differs only in case reuses the
            // existing row.
            ListViewItem? foundItem = listView.Items
                .Cast<ListViewItem>()
                .FirstOrDefault(it => it.Text.Equals((string)pl.Name, StringComparison.OrdinalIgnoreCase));

            // A new row gets five cells in a fixed order (name, score, throws, total, checkout).
            // Later code writes SubItems[1] to [4] by index, so this order must be kept.
            if (foundItem == null)
            {
                foundItem = new ListViewItem((string)pl.Name);
                foundItem.SubItems.Add(pl.Score.ToString());
                foundItem.SubItems.Add(""); // Empty throws list
                foundItem.SubItems.Add("");                 // Total column (to be computed)
                foundItem.SubItems.Add("");                 // Checkout column (to be computed)
                listView.Items.Add(foundItem);
            }

            // Clear every other selection first so that only this player's row ends up selected.
            foreach (ListViewItem it in listView.Items)
            {
                it.Selected = false;
            }

            foundItem.Selected = true;
            foundItem.Focused = true;
            listView.EnsureVisible(foundItem.Index);

            // The pause leaves the selected row on screen briefly before its cells change.
            await Task.Delay(300);

            foundItem.SubItems[1].Text = pl.Score.ToString();

            // Update the throws in row:
       

            // Compute total score from throws (subitem[3])
            string throws = foundItem.SubItems[2].Text;
            // The comma count tells which dart of the visit this is. "T20, " has one comma and
            // "T20, S5, " has two.
            int countComasInDataTagText = StringExtensions.CountCommas(throws);
            bool endsWith = throws.EndsWith(", ");
            string pass = pl.LastThrow();


            // A row with no separator yet, or one whose text does not end in ", ", is treated as a
            // finished visit. Its text is replaced so a new visit starts with this dart.
            if(countComasInDataTagText == 0 || !endsWith)
            {
                foundItem.SubItems[2].Text =  pass + ", ";
            }


            else if (countComasInDataTagText ==1)
            {
                foundItem.SubItems[2].Text += pass + ", ";
            }
            else if(countComasInDataTagText==2)
            {
                // The third dart is added without a trailing separator. On the next call that text
                // fails the EndsWith check, so the visit starts over. For example, "T20, S5, "
                // becomes "T20, S5, D1".
                foundItem.SubItems[2].Text +=pass;

            }



            foundItem.SubItems[3].Text = CalcDartThrows(foundItem.SubItems[2].Text).ToString();

            // Update the checkout suggestion
            foundItem.SubItems[4].Text = calculateCheckout(pl.Score, false);
            
            // Resort the ListView
            await Task.Delay(100);
            // Sorting can move the row, so it is found again by name afterwards.
            listView.Sort();

            // Re-select the found item
            listView.SelectItemByText(((Player)pl).Name, true);

            return true;
        }

        /// <summary>
        /// Sums one visit. SB counts 25, DB counts 50, and S, D and T multiply by 1, 2 and 3. An
        /// unknown letter counts as a single. A part whose number does not parse adds nothing. For
        /// example, "T20, S5, D1" gives 60 + 5 + 2 = 67.
        /// </summary>
        private static int CalcDartThrows(string throws)
        {
            int total = 0;
            // Split the throws string, ignoring empty entries
            var parts = throws.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Trim());
            foreach (var part in parts)
            {
                if (string.IsNullOrWhiteSpace(part))
                    continue;
                if (part == "0")
                    continue;
                if (part == "SB")
                {
                    total += 25;
                    continue;
                }
                if (part == "DB")
                {
                    total += 50;
                    continue;
                }
                // Expecting pattern like "S20", "D5", "T8"
                char typeChar = char.ToUpper(part[0]);
                string numberPart = part.Substring(1);
                if (int.TryParse(numberPart, out int number))
                {
                    switch (typeChar)
                    {
                        case 'S':
                            total += number;
                            break;
                        case 'D':
                            total += number * 2;
                            break;
                        case 'T':
                            total += number * 3;
                            break;
                        default:
                            total += number;
                            break;
                    }
                }
            }
            return total;
        }
    }
}

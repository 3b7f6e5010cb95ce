using System.Collections;
namespace DartFormulaAI
{
    public class MyListViewComparer : IComparer
    {
        private int col;
        private SortOrder _sortOrder;
        public MyListViewComparer(int c, SortOrder so)
        {
            col = c;
            _sortOrder = so;
        }
        public int Compare(object? x, object? y)
        {
            int returnVal = 0;
            string textX = "";
            string textY = "";

            if (x is ListViewItem itemX && y is ListViewItem itemY)
            {
                // Compare the specified column's sub-item texts.
                textX = itemX.SubItems[col].Text.Trim();
                textY = itemY.SubItems[col].Text.Trim();
            }
            // Any column not listed, such as the checkout column, compares as equal, so those rows
            // keep no defined order.
            switch (col)
            {
                // Scores and totals compare as integers, so 60 sorts before 100. Plain text order would put
                // "100" first.
                case 1:
                case 3: // Total
                    // For columns 1 and 3, try numeric comparison if both values are numbers.
                    if (int.TryParse(textX, out int numX) && int.TryParse(textY, out int numY))
                    {
                        returnVal = numX.CompareTo(numY);
                    }
                    else
                    {
                        returnVal = String.Compare(textX, textY, StringComparison.CurrentCultureIgnoreCase);
                    }
                    break;
                case 0: // Player Name
                case 2: // Throws
                    returnVal = String.Compare(textX, textY, StringComparison.CurrentCultureIgnoreCase);
                    break;
            }
            // Negating the result reverses every column for descending order.
            return _sortOrder == SortOrder.Descending ? -returnVal : returnVal;
        }

        public int CompareTo(MyListViewComparer? other)
        {
           return other is null ? 1 : col.CompareTo(other.col);
        }
    }
}

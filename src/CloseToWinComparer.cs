/*
 * Orders strings by the integer before their first '|', so "3|Ann" comes before "12|Bob". Strings
 * without a parsable prefix count as int.MaxValue and sort after numbered ones. Equal numbers fall
 * back to case-insensitive ordinal text order.
 */
using System;
using System.Collections.Generic;

public class CloseToWinComparer : IComparer<string>
{
    public int Compare(string x, string y)
    {
        if (ReferenceEquals(x, y))
            return 0;

        // A null sorts before any non-null string; two nulls already returned 0 above.
        if (x == null)
            return -1;
        if (y == null)
            return 1;

        // Extract number before '|'
        if (!TryGetNumberBeforePipe(x, out int numX))
            numX = int.MaxValue;

        if (!TryGetNumberBeforePipe(y, out int numY))
            numY = int.MaxValue;

        int result = numX.CompareTo(numY);

        return (result == 0)
            ? string.Compare(x, y, StringComparison.OrdinalIgnoreCase)
            : result;
    }

    private static bool TryGetNumberBeforePipe(string input, out int number)
    {
        number = 0;
        if (string.IsNullOrEmpty(input))
            return false;

        int pipeIndex = input.IndexOf('|');
        // Index 0 ("|x") means an empty prefix and -1 means there is no pipe; both report failure.
        if (pipeIndex <= 0)
            return false;

        return int.TryParse(input.Substring(0, pipeIndex), out number);
    }
}

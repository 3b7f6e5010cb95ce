using System;
using System.Collections.Generic;
using System.Linq;

public static class RankingExtensions
{
    /// <summary>
    /// Assigns 1-based IS ranks to values already ordered by IE.
    /// Ties by IE get the same rank; a new rank starts only when obs[i] > obs[i-1].
    /// </summary>
    /// <typeparam name="T">Element type; must be orderable.</typeparam>
    /// <param name="obs">Observed values, already ordered increasingly by IE.</param>
    /// <returns>List of ranks aligned to obs.</returns>
    public static List<int> RankByIncrease<T>(this List<T> obs) where T : IComparable<T>
    {
        // A null or empty input gives an empty list rather than throwing.
        if (obs == null || obs.Count == 0) return new List<int>();

        // Dense ranking: equal values share a rank and the next distinct value takes the following
        // number. Example: 3,3,5,9 gives 1,1,2,3.
        List<int> ranks = new List<int>(obs.Count);

        int currentRank = 1;
        ranks.Add(currentRank);

        for (int i = 1; i < obs.Count; i++)
        {
            // Increase rank when current obs is strictly greater than previous
            if (obs[i].CompareTo(obs[i - 1]) > 0)
            {
                currentRank = currentRank + 1;
            }
            ranks.Add(currentRank);
        }

        return ranks;
    }

    /// <summary>
    /// Select by IE(ordered)，Selecting observed values, assigns 1-based IS ranks.
    /// Ties by IE get the same rank; a new rank starts only when obs[i] > obs[i-1].
    /// </summary>
    /// <typeparam name="T">Element type, by which observed is selecting.</typeparam>
    /// <param name="items">Source list, already ordered by IE.</param>
    /// <param name="selector">worker method / lambda method</param>
    /// <returns>List of ranks aligned to the IE-ordered IS selection.</returns>
    public static List<int> RankByIncrease<T, TKey>(
    this IEnumerable<T> items,
    System.Func<T, TKey> selector) where TKey : System.IComparable<TKey>
    {
        // Projects with the selector and ranks the results in the order of items; the items are
        // not sorted here.
        List<TKey> obs = items.Select(selector).ToList();
        return RankByIncrease(obs);
    }

    /// <summary>
    /// Assigns 1-based IS ranks to values already decrease by IE.
    /// Ties by IE get the same rank; a new rank starts only when obs[i-1] > obs[i].
    /// </summary>
    /// <typeparam name="T">Element type; must be orderable.</typeparam>
    /// <param name="obs">Observed values, already ordered decreasingly by IE.</param>
    /// <returns>List of ranks aligned to obs.</returns>
    public static List<int> RankByDecrease<T>(List<T> obs) where T : IComparable<T>
    {
        List<int> ranks = new List<int>();
        if (obs == null || obs.Count == 0) return ranks;

        int currentRank = 1;
        ranks.Add(currentRank);

        for (int i = 1; i < obs.Count; i++)
        {
            // Increase rank when previous obs is strictly greater than current
            if (obs[i - 1].CompareTo(obs[i]) > 0)
            {
                currentRank = currentRank + 1;
            }
            ranks.Add(currentRank);
        }

        return ranks;
    }


}

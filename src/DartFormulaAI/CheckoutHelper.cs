using System;
using System.Collections.Generic;
using System.Linq;

namespace DartFormulaAI
{
    /// <summary>
    /// Works out darts finishes: the fewest darts that end exactly on a double, or the highest
    /// total of three darts that stays within the score.
    /// </summary>
    internal class CheckoutHelper
    {
        /// <summary>
        /// IsDouble marks the segments a finish may end on; only D1..D20 and DB have it set.
        /// </summary>
        record Segment(string Name, int Value, bool IsDouble);

        private static readonly List<Segment> Segments;


        static CheckoutHelper()
        {
            // 63 segments in the order S, D, T for each number 1..20, then SB, DB and 0. The loops
            // below visit them in this order, so ties are won by the earlier entry.
            Segments = new List<Segment>();
            // Add S1...S20
            for (int n = 1; n <= 20; n++)
            {
                Segments.Add(new Segment($"S{n}", n, false));
                Segments.Add(new Segment($"D{n}", 2 * n, true));
                Segments.Add(new Segment($"T{n}", 3 * n, false));
            }
            Segments.Add(new Segment("SB", 25, false));  // Single Bull
            Segments.Add(new Segment("DB", 50, true));   // Double Bull
            // The zero entry stands for a missed dart. It lets a best throw use fewer than three
            // scoring darts.
            Segments.Add(new Segment("0", 0, false));    // Zero
        }

        /// <summary>
        /// Returns null when no finish of at most three darts exists, for example for any score
        /// above 170 (T20, T20, DB) with double-out. Without double-out any last dart may finish.
        /// </summary>
        public static List<string> FindCheckout(int score, bool doubleOut = true)
        {
            // Try 1..3 darts to finish exactly, last one is double when doubleOut is set
            for (int num_darts = 1; num_darts <= 3; num_darts++)
            {
                // We'll store a variable-length "segments" array, plus the integer values
                // for sorting. For 1,2,3-dart finishes, we'll store 1..3 items in `values`.
                List<(List<Segment> segments, int[] values)> candidateFinishes = new();

                // Fewer darts are always tried first, so a one-dart finish is returned even when a
                // two-dart finish exists.
                if (num_darts == 1)
                {
                    // 1 dart: must be a Double == score
                    foreach (var seg in Segments)
                    {
                        if (seg.Value == score && (seg.IsDouble || !doubleOut))
                        {
                            candidateFinishes.Add((new List<Segment> { seg }, new[] { seg.Value }));
                        }
                    }
                }
                else if (num_darts == 2)
                {
                    // 2 darts: first anything, second must be a Double
                    foreach (var seg1 in Segments)
                    {
                        foreach (var seg2 in Segments)
                        {
                            if (seg1.Value + seg2.Value == score && (seg2.IsDouble || !doubleOut))
                            {
                                candidateFinishes.Add((new List<Segment> { seg1, seg2 }, new[] { seg1.Value, seg2.Value }));
                            }
                        }
                    }
                }
                else
                {
                    // 3 darts: first two anything, third must be a Double
                    foreach (var seg1 in Segments)
                    {
                        foreach (var seg2 in Segments)
                        {
                            // Goes through 63^3 = 250,047 combinations when no one- or two-dart
                            // finish is found.
                            foreach (var seg3 in Segments)
                            {
                                if (seg1.Value + seg2.Value + seg3.Value == score && (seg3.IsDouble || !doubleOut))
                                {
                                    candidateFinishes.Add((new List<Segment> { seg1, seg2, seg3 },
                                                           new[] { seg1.Value, seg2.Value, seg3.Value }));
                                }
                            }
                        }
                    }
                }

                // If we found at least one valid finish at this # of darts, sort them and return best.
                if (candidateFinishes.Count > 0)
                {
                    // Sort values in descending order, comparing as lists
                    var best = candidateFinishes
                      .OrderByDescending(m => m.values, new IntArrayLexicographicComparer())
                      .First();

                    // Return the segment names from best
                    return best.segments.Select(s => s.Name).ToList();
                }
            }

            // If all fails (score is unfinishable)
            return null;
        }


        // Best three throws whose total does not exceed the score
        public static List<string> BestThreeThrows(int score)
        {
            // Any score below zero leaves this list empty.
            var candidateThrows = new List<(
                List<Segment> segments,
                int[] values,
                int totalScore
            )>();

            // Generate all triple throw combos
            foreach (var seg1 in Segments)
            {
                foreach (var seg2 in Segments)
                {
                    foreach (var seg3 in Segments)
                    {
                        var segs = new List<Segment> { seg1, seg2, seg3 };
                        int total = seg1.Value + seg2.Value + seg3.Value;
                        // A score of zero still accepts 0+0+0.
                        if (total <= score)
                        {
                            candidateThrows.Add((segs,
                                                 new[] { seg1.Value, seg2.Value, seg3.Value },
                                                 total));
                        }
                    }
                }
            }

            // Find max by totalScore then by [v1, v2, v3]
            var best = candidateThrows
                .OrderByDescending(c => c.totalScore)
                .ThenByDescending(c => c.values, new IntArrayLexicographicComparer())
                .FirstOrDefault();

            // If there are no combos, we get the default tuple => .segments == null
            if (best.segments == null)
            {
                // Reached only when no combination fits, which happens for negative scores.
                return new List<string> { "0", "0", "0" };
            }

            // Descending order prefers the larger first dart. For 25 the best total is SB, 0, 0,
            // which is trimmed below to just SB.
            var result = best.segments.Select(s => s.Name).ToList();

            // Trim trailing zeros
            while (result.Count > 0 && result.Last() == "0")
            {
                result.RemoveAt(result.Count - 1);
            }

            // If everything is zero, return a single zero
            if (result.Count == 0)
            {
                // Only a score of zero gets here, because the best throw is then 0, 0, 0.
                return new List<string> { "0" };
            }

            return result;
        }

        // A custom comparer for arrays of ints, to mimic Python list comparisons
        private class IntArrayLexicographicComparer : IComparer<int[]>
        {
            /// <summary>
            /// Compares the arrays element by element, and the first difference decides. A shorter
            /// array counts as padded with zeros. All arrays compared here have the same length.
            /// </summary>
            public int Compare(int[] x, int[] y)
            {
                // Null checks for couple degrees of safety
                if (x == null || y == null)
                {
                    return 0;
                }

                int maxLen = Math.Max(x.Length, y.Length);
                for (int i = 0; i < maxLen; i++)
                {
                    int valX = (i < x.Length) ? x[i] : 0;
                    int valY = (i < y.Length) ? y[i] : 0;

                    int cmp = valX.CompareTo(valY);
                    if (cmp != 0)
                        return cmp;
                }
                return 0;
            }
        }
    }
}

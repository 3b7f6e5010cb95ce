namespace DartFormulaAI
{
    public static class StringExtensions
    {
        /// <summary>
        /// The finish for a remaining score as comma-joined segments, e.g. "T20,T20,D20"; with
        /// doubleOut the last dart is a double. Without a finish the text starts with "No", unless
        /// bestThrowsIfNone asks for the best three throws toward the score instead.
        /// </summary>
        public static string CalculateCheckout(int score, bool bestThrowsIfNone, bool doubleOut)
        {
            var finish = CheckoutHelper.FindCheckout(score, doubleOut);
            if (finish != null)
                return string.Join(",", finish);
            return bestThrowsIfNone ? string.Join(",", CheckoutHelper.BestThreeThrows(score)) : "No checkout";
        }

        public static int CountCommas(string text)
        {
            return text.Count(c => c == ',');
        }

        /// <summary>
        /// For 1 to 3 darts and the kind of the last dart (1 single, 2 double, 3 treble; SB counts
        /// as single and DB as double), every total those darts can make and how many ordered
        /// sequences of board segments make it.
        /// </summary>
        public static List<(int darts, int artNum, int score, int fillCount)> CalcABC()
        {
            var segments = new List<(int artNum, int value)>();
            for (int n = 1; n <= 20; n++)
            {
                segments.Add((1, n));
                segments.Add((2, 2 * n));
                segments.Add((3, 3 * n));
            }
            segments.Add((1, 25));
            segments.Add((2, 50));

            var results = new List<(int darts, int artNum, int score, int fillCount)>();
            // Number of ordered sequences of the darts before the last one, by their total.
            var before = new Dictionary<int, int> { [0] = 1 };
            for (int darts = 1; darts <= 3; darts++)
            {
                for (int artNum = 1; artNum <= 3; artNum++)
                {
                    var counts = new SortedDictionary<int, int>();
                    foreach (var last in segments.Where(s => s.artNum == artNum))
                        foreach (var b in before)
                            counts[b.Key + last.value] = counts.TryGetValue(b.Key + last.value, out int c) ? c + b.Value : b.Value;
                    results.AddRange(counts.Select(c => (darts, artNum, c.Key, c.Value)));
                }

                var next = new Dictionary<int, int>();
                foreach (var b in before)
                    foreach (var s in segments)
                        next[b.Key + s.value] = next.TryGetValue(b.Key + s.value, out int c) ? c + b.Value : b.Value;
                before = next;
            }
            return results;
        }
    }
}

using System.Collections.Generic;

using System.Linq;



namespace DartFormulaAI
{
    public static class CommentaryMaker
    {
        /// <summary>
        /// Generates a single commentary string for the latest throw scenario.
        /// </summary>
        /// <param name="currentPlayer">Name of the player for whom the commentary is produced.</param>
        /// <param name="throws">List of throw descriptions (e.g. "T20", "D16"). Expected at least 3 items when the turn completes.</param>
        /// <param name="scores">Dictionary mapping player names to current scores (after applying the throws).</param>
        /// <returns>N|result of the throws and current leader message</returns>
        public static string GenerateThrowCommentary(string currentPlayer, List<string> throws, Dictionary<string, int> scores
            )
        {
            // A null player, throw list or score table yields a message instead of an exception.
            if (string.IsNullOrWhiteSpace(currentPlayer) || throws == null || scores == null)
                return "Invalid game state.";

            // This check also means the table is non-empty, so First() below cannot throw.
            if (!scores.ContainsKey(currentPlayer))
                return currentPlayer + " is not in the game.";

            int currentScore = scores[currentPlayer];

           
            // Ties are ordered by name, so the order is the same on every call for the same scores.
            var ordered = scores.OrderByDescending(kvp => kvp.Value).ThenBy(kvp => kvp.Key).ToList();

            int topScore = ordered.First().Value;
            // The rank is the place of the first player on the same score, so tied players share it.
            int rank = ordered.FindIndex(kvp => kvp.Value == currentScore) + 1; // 1-based rank

            // These are all players whose score equals the current player's, including the current
            // player.
            var leaders = ordered
                .Where(kvp => kvp.Value == currentScore)
                .Select(kvp => kvp.Key)
                .ToList();

            // The list needs at least three items; with fewer, the index-from-end access throws.
            string scoreText = string.Join(", ", new[] {
                throws[^3],
                throws[^2],
                throws[^1]
            });
            var FirstPlayers = leaders
                    .Where(p => p != currentPlayer)
                    .ToList();



            string leaderList = FormatPlayerList(FirstPlayers);

            string output = $"Switching to {currentPlayer}... throws: {scoreText} and got {currentScore}";

            // Rank 1 with no one else on the same score means a sole lead.
            if (rank == 1 && FirstPlayers.Count == 0)
            {
                output += " and is in first place.";
            }
            else if (rank == 1 && FirstPlayers.Count > 0)
            {
                output += $" and is tied for first place with {leaderList} at {topScore} points.";
            }
            else
            {
                output += " and is in " + Ordinal(rank) + " place.";
            }

            // The "N|" prefix is part of the returned text and sits in front of the whole line.
            return "N|" + output;
        }

        private static string FormatPlayerList(List<string> players)
        {
            if (players == null || players.Count == 0) return "";
            if (players.Count == 1) return players[0];
            // "A, B and C"
            return string.Join(", ", players.Take(players.Count - 1)) + " and " + players.Last();
        }

        private static string Ordinal(int number)
        {
            // Zero and negative numbers are returned without a suffix.
            if (number <= 0) return number.ToString();

            // The last two digits are checked first so that 111 gives "111th", not "111st".
            int lastTwo = number % 100;

            // 11th, 12th, 13th use "th"
            if (lastTwo >= 11 && lastTwo <= 13) return number + "th";

            // For example, 22 gives "22nd" and 103 gives "103rd".
            switch (number % 10)
            {
                case 1: return number + "st";
                case 2: return number + "nd";
                case 3: return number + "rd";
                default: return number + "th";
            }
        }
    }
}

/*
 * Reads per-player counts of score types from the Scores table in the local SQLite file into
 * nested dictionaries that map player name to score type to count. GetInterestingScores limits the
 * query to the given names, while GetHighScores reads every row. Each call opens its own
 * connection.
 */
using System.Data.SQLite;

namespace DartFormulaAI
{
    public class ScoreFetcher
    {
        // The database file, relative to the working directory
        const string DbFile = "MyDart.db";

        /// <summary>
        /// Returns a dictionary of PlayerName→(score_type, score_count) for the given set of player names.
        /// </summary>
        public Dictionary<string, Dictionary<int, int>> GetInterestingScores(IEnumerable<string> playerNames)
        {
            if (playerNames == null) throw new ArgumentNullException(nameof(playerNames));

            // Keys ignore case, so rows for "ABC" and "abc" share one inner dictionary, and a
            // later row replaces the count for an equal score type.
            var result = new Dictionary<string, Dictionary<int, int>>(StringComparer.OrdinalIgnoreCase);

            using var conn = new SQLiteConnection($"Data Source={DbFile};Version=3;");
            conn.Open();

            // One numbered placeholder per name; for example, three names give
            // "@name0,@name1,@name2" inside the IN list.
            var paramNames = new List<string>();
            int idx = 0;
            foreach (var n in playerNames)
            {
                var p = $"@name{idx++}";
                paramNames.Add(p);
            }
            var inClause = string.Join(",", paramNames);

            string sql = @"
            SELECT PlayerName, score_type, score_count
            FROM Scores
            WHERE PlayerName IN (" + inClause + @")
            ORDER BY PlayerName, score_type;";

            using var cmd = new SQLiteCommand(sql, conn);

            // bind each name
            idx = 0;
            // playerNames is enumerated a second time with a reset counter, so values match their
            // placeholders only if the sequence yields the same names in the same order both
            // times.
            foreach (var n in playerNames)
            {
                cmd.Parameters.AddWithValue($"@name{idx++}", n);
            }

            using var rdr = cmd.ExecuteReader();
            while (rdr.Read())
            {
                var name = rdr.GetString(0);
                var type = rdr.GetInt32(1);
                var count = rdr.GetInt32(2);

                // The inner dictionary is created on the first row seen for a name.
                if (!result.ContainsKey(name))
                    result[name] = new Dictionary<int, int>();
                result[name][type] = count;
            }
            return result;
        }

        public Dictionary<string, Dictionary<int, int>> GetHighScores()
        {
            var result = new Dictionary<string, Dictionary<int, int>>(StringComparer.OrdinalIgnoreCase);

            using var conn = new SQLiteConnection($"Data Source={DbFile};Version=3;");
            conn.Open();

            const string sql = "SELECT PlayerName, score_type, score_count FROM Scores ORDER BY PlayerName, score_type;";

            using var cmd = new SQLiteCommand(sql, conn);
            using var rdr = cmd.ExecuteReader();
            while (rdr.Read())
            {
                var name = rdr.GetString(0);
                var type = rdr.GetInt32(1);
                var count = rdr.GetInt32(2);

                if (!result.ContainsKey(name))
                    result[name] = new Dictionary<int, int>();

                result[name][type] = count;
            }
            return result;
        }
    }
}

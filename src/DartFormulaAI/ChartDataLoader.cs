/*
 * Reads per-game won-leg counts from the SQLite file MyDart.db and turns them into cumulative
 * chart data, one entry per game, and also supplies the chart types offered for display.
 * LoadGameRange first resolves an inclusive game ID range, either from a series row through GetIDs
 * or from two explicit IDs. It then queries player rows joined with their game dates and walks the
 * games in ID order, appending each player's won legs to a running list. After each game it stores
 * a copy of those lists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;
using static DartFormulaAI.frmScottPlot;

namespace DartFormulaAI
{
    public static class ChartDataLoader
    {
        public static List<(int, Dictionary<string, List<int>>, int, int, string)> gameCharts;

        /// <summary>
        /// Reads the start and end game IDs of one series through the caller's already open
        /// connection. If no row exists, it shows a message box and returns null.
        /// </summary>
        private static (int StartGameID, int EndGameID)? GetIDs(System.Data.SQLite.SQLiteConnection conn, int idx)
        {
            (int StartGameID, int EndGameID) res = default;
            using (var cmd = new System.Data.SQLite.SQLiteCommand(
                "SELECT StartGameID, EndGameID FROM GameSeries WHERE SeriesID = @id", conn))
            {
                cmd.Parameters.AddWithValue("@id", idx);
                using (var reader = cmd.ExecuteReader())
                {
                    // Only the first matching row is read, so duplicate SeriesID rows beyond it
                    // are ignored.
                    if (reader.Read())
                    {
                        res.StartGameID = reader.GetInt32(0);
                        res.EndGameID = reader.GetInt32(1);
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("Series not found in database.");
                        return null;
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// With only idx, it is a SeriesID looked up in GameSeries. With idx2 as well, idx and idx2
        /// are inclusive GameID bounds. The result holds one GameChartData per game that has at
        /// least one player row, in ascending GameID order.
        /// </summary>
        public static List<GameChartData> LoadGameRange(int idx, int? idx2 = null)
        {
            var rows = new List<(int GameID, string PlayerName, int WonLegs, DateTime DatePlayedUTC)>();

            // The relative file name is resolved against the process's current directory.
            using (var conn = new System.Data.SQLite.SQLiteConnection("Data Source=MyDart.db;Version=3;"))
            {
                conn.Open();

                string query = @"
                    SELECT gp.GameID, gp.PlayerName, gp.WonLegs, g.DatePlayedUTC
                    FROM GamePlayers gp
                    INNER JOIN Games g ON gp.GameID = g.GameID
                    WHERE gp.GameID >= @id1 AND gp.GameID <= @id2
                    ORDER BY gp.GameID, gp.PlayerName;";

                // If the series lookup fails, both bounds stay 0, so the query matches only GameID
                // 0.
                int id1 = 0; int id2 = 0;

                if (!idx2.HasValue)
                {
                    (int StartGameID, int EndGameID)? ids = GetIDs(conn, idx);
                    if (ids != null)
                    {
                        id1 = ids.Value.StartGameID;
                        id2 = ids.Value.EndGameID;
                    }
                }
                else
                {
                    // The bounds are used as given; idx greater than idx2 matches no rows and
                    // yields an empty list.
                    id1 = idx; id2 = idx2.Value;
                }

                using (var cmd = new System.Data.SQLite.SQLiteCommand(query, conn))
                {
                    // Use single parameters for gameId1 and gameId2
                    cmd.Parameters.AddWithValue("@id1", id1);
                    cmd.Parameters.AddWithValue("@id2", id2);

                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // WonLegs is read by column name through Convert.ToInt32, so any
                            // numeric storage type in the column becomes an int.
                            rows.Add((
                                reader.GetInt32(0),
                                reader.GetString(1),
                                Convert.ToInt32(reader["WonLegs"]),
                                reader.GetUtcDateTime(3)
                            ));
                        }

                        // Game order matters here, because each game's snapshot includes every
                        // earlier game in the range.
                        var grouped = rows.GroupBy(r => r.GameID).OrderBy(g => g.Key);

                        // This accumulator lives across all games. Players missing from a game
                        // keep their earlier list unchanged. Example: Ann wins 2 legs in game 5
                        // and 3 in game 6, and Bob plays only game 6 with 1. Game 5 then gets
                        // {Ann:[2]}, and game 6 gets {Ann:[2,3], Bob:[1]}.
                        var accumulatedWonLegsByPlayer = new Dictionary<string, List<int>>();
                        var resultCharts = new List<GameChartData>();

                        foreach (var gameGroup in grouped)
                        {
                            // Accumulate list of wonlegs for each player across their appearances
                            foreach (var playerGroup in gameGroup.GroupBy(r => r.PlayerName))
                            {
                                // A player's list is created on their first appearance in the
                                // range.
                                if (!accumulatedWonLegsByPlayer.ContainsKey(playerGroup.Key))
                                {
                                    accumulatedWonLegsByPlayer[playerGroup.Key] = new List<int>();
                                }
                                // If a player has several rows in one game, all of their values
                                // are appended in row order.
                                accumulatedWonLegsByPlayer[playerGroup.Key].AddRange(playerGroup.Select(r => r.WonLegs));
                            }

                            // Copy accumulated data to new Dictionary (to preserve data at this snapshot)
                            Dictionary<string, List<int>> snapshot = accumulatedWonLegsByPlayer.ToDictionary(
                                kvp => kvp.Key, kvp => new List<int>(kvp.Value));

                            // Each snapshot list is a fresh copy, so appending for later games
                            // cannot change data already handed to earlier entries. The game date
                            // comes from the group's first row.
                            resultCharts.Add(new GameChartData(
                                gameGroup.Key,
                                snapshot,
                                gameGroup.First().DatePlayedUTC)
                            );
                        }

                        // Returning here disposes the reader, the command and the connection in
                        // turn.
                        return resultCharts;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a new list on each call with 20 pairs of display name and SeriesChartType, in the
        /// order shown, so callers may modify it freely.
        /// </summary>
        public static List<ChartTypeItem> AllowedChartTypes()
        {
            return new List<ChartTypeItem>
            {
                new ChartTypeItem { DisplayName = "Line Chart", Value = SeriesChartType.Line },
                new ChartTypeItem { DisplayName = "Bar Chart", Value = SeriesChartType.Bar },
                new ChartTypeItem { DisplayName = "Pie Chart", Value = SeriesChartType.Pie },
                new ChartTypeItem { DisplayName = "Bubble Chart", Value = SeriesChartType.Bubble },
                new ChartTypeItem { DisplayName = "Candle Stick Chart", Value = SeriesChartType.Candlestick },
                new ChartTypeItem { DisplayName = "Column Chart", Value = SeriesChartType.Column },
                new ChartTypeItem { DisplayName = "Doughnut Chart", Value = SeriesChartType.Doughnut },
                new ChartTypeItem { DisplayName = "ErrorBar Chart", Value = SeriesChartType.ErrorBar },
                new ChartTypeItem { DisplayName = "FastLine Chart", Value = SeriesChartType.FastLine },
                new ChartTypeItem { DisplayName = "StepLine Chart", Value = SeriesChartType.StepLine },
                new ChartTypeItem { DisplayName = "FastPoint Chart", Value = SeriesChartType.FastPoint },
                new ChartTypeItem { DisplayName = "Funnel Chart", Value = SeriesChartType.Funnel },
                new ChartTypeItem { DisplayName = "Polar Chart", Value = SeriesChartType.Polar },
                new ChartTypeItem { DisplayName = "Pyramid Chart", Value = SeriesChartType.Pyramid },
                new ChartTypeItem { DisplayName = "Radar Chart", Value = SeriesChartType.Radar },
                new ChartTypeItem { DisplayName = "Range Chart", Value = SeriesChartType.Range },
                new ChartTypeItem { DisplayName = "RangeBar Chart", Value = SeriesChartType.RangeBar },
                new ChartTypeItem { DisplayName = "RangeColumn Chart", Value = SeriesChartType.RangeColumn },
                new ChartTypeItem { DisplayName = "Spline Chart", Value = SeriesChartType.Spline },
                new ChartTypeItem { DisplayName = "StackedArea Chart", Value = SeriesChartType.StackedArea }
            };
        }

    }
}

/*
 * Loads one player's recorded visits of a game from the local SQLite file and keeps a cursor over
 * them for stepping back and forth. LoadGame fills gameVisits in VisitIndex order and puts the
 * cursor on the last visit. The two click handlers move the cursor by one and pass the new index
 * to ShowVisit, which ignores any index outside the list.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Windows.Forms;

namespace DartFormulaAI
{
    public class ReplayTab : UserControl
    {
        public class VisitData
        {
            public int VisitIndex { get; set; }
            public List<int> Throws { get; set; }
            public int StartScore { get; set; }
            public int EndScore { get; set; }
        }

        /// <summary>
        /// Position in gameVisits, not a VisitIndex value from the table; it becomes -1 after
        /// loading a game with no rows.
        /// </summary>
        private int currentVisitIndex = 0;
        private List<VisitData> gameVisits = new List<VisitData>();

        public ReplayTab()
        {
        }

        public void LoadGame(int gameId, string playerName)
        {
            // Clearing first makes a reload replace the previous game's visits instead of
            // appending to them.
            gameVisits.Clear();

            using (var conn = new SQLiteConnection("Data Source=MyDart.db;Version=3;"))
            {
                conn.Open();

                string sql = @"
                SELECT VisitIndex, Throws, StartScore, EndScore
                FROM GamePlayThrows
                WHERE GameID = @gameId AND Name = @playerName
                ORDER BY VisitIndex ASC;";

                using (var cmd = new SQLiteCommand(sql, conn))
                {
                    cmd.Parameters.AddWithValue("@gameId", gameId);
                    cmd.Parameters.AddWithValue("@playerName", playerName);

                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Throws is stored as a JSON text array of integers; for example,
                            // "[20,20,60]" becomes a list of three values.
                            var visit = new VisitData
                            {
                                VisitIndex = Convert.ToInt32(reader["VisitIndex"]),
                                Throws = JsonConvert.DeserializeObject<List<int>>((string)reader["Throws"]),
                                StartScore = Convert.ToInt32(reader["StartScore"]),
                                EndScore = Convert.ToInt32(reader["EndScore"])
                            };

                            gameVisits.Add(visit);
                        }
                    }
                }
            }

            // Show last visit
            currentVisitIndex = gameVisits.Count - 1;
            ShowVisit(currentVisitIndex);
        }

        private void ShowVisit(int index)
        {
            // Catches the -1 cursor left by an empty load as well as any index past the end.
            if (index < 0 || index >= gameVisits.Count) return;

            var visit = gameVisits[index];
        }

        private void btnStepBack_Click(object sender, EventArgs e)
        {
            if (currentVisitIndex > 0)
            {
                currentVisitIndex--;
                ShowVisit(currentVisitIndex);
            }
        }

        private void btnStepForward_Click(object sender, EventArgs e)
        {
            // Stops at the last loaded visit; with an empty list, Count - 1 is -1, so the cursor
            // never moves.
            if (currentVisitIndex < gameVisits.Count - 1)
            {
                currentVisitIndex++;
                ShowVisit(currentVisitIndex);
            }
        }
    }
}

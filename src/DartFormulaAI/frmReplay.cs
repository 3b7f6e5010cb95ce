/*
 * Replays a stored darts game one visit at a time in a grid, and moves to the neighbouring game
 * when stepping past its first or last visit. The constructor loads the player history into
 * _Replayman; the Load handler styles the grid and calls StartReplay, which flattens every visit
 * into _replay through BuildReplay, sets the visit bounds, fills the header label and calls
 * ShowCurrentVisit. The Prev and Next buttons move _currentVisit, or at either edge call
 * SetPrevGame or SetNextGame. Those fetch the game with the adjacent ID, rotate its player list,
 * reset _Replayman and restart the replay. _Replayman must be set before StartReplay runs, because
 * BuildReplay reads from it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DartFormulaAI
{
    public partial class frmReplay : Form
    {
        /// <summary>
        /// Source of the per-visit player data; SetReplay must be called before BuildReplay reads
        /// MaxVisits and GetVisits.
        /// </summary>
        private RePlayMan _Replayman = new RePlayMan();
        /// <summary>
        /// Holds one step per player per visit for the whole game, and is rebuilt by StartReplay
        /// for each game.
        /// </summary>
        private List<ReplayStep> _replay;
        /// <summary>
        /// The 1-based visit being shown; the button checks and the skip bounds keep it between 1
        /// and _maxVisit.
        /// </summary>
        private int _currentVisit = 1;
        private int _maxVisit = 1;

        private int _replayIndex;
        List<PlayerBInfo> histPlayersB;
        GameRepository.GameInfo gameInfo;
        /// <summary>
        /// Used with _currentGameN, which runs from 1 to this count and limits how far the
        /// game-to-game steps can go.
        /// </summary>
        private int _NumberOfGames;
        private int _currentGameN;
        /// <summary>
        /// Set in BuildReplay and compared in gridReplay_CellFormatting to pick the row to
        /// highlight.
        /// </summary>
        string _winnerName = string.Empty;

        public frmReplay(List<PlayerBInfo> histPlayerB, GameRepository.GameInfo info, int numberOfGames)
        {
            InitializeComponent();
            // The replay data is set before the form loads, because frmReplay_Load calls
            // StartReplay, which reads it.
            _Replayman.SetReplay(histPlayerB, info, true, false);
            this.gameInfo = info;
            histPlayersB = histPlayerB;

            _NumberOfGames = numberOfGames;
            _currentGameN = 1;
        }

        private List<ReplayStep> BuildReplay()
        {
            var result = new List<ReplayStep>();
            // SetVisit chooses which visit GetVisits returns, so the two calls must stay in this
            // order inside the loop.
            for (int i = 1; i <= _Replayman.MaxVisits; i++)
            {
                _Replayman.SetVisit(i);
                foreach (PlayerBInfo hist in _Replayman.GetVisits())
                {
                    result.Add(new ReplayStep
                    {
                        VisitNumber = i,
                        PlayerName = hist.Name,
                        Throws = hist.LastVisitThrows,
                        VisitScore = hist.Score,
                        Total = hist.Total,
                        RemainingScore = hist.Leg,
                        Checkout = hist.CheckOut,
                        Avg = hist.Avg,
                        Leg = hist.Leg,
                    });
                }
            }

            // Holds the players of the game being replayed. The winner is the player with the most
            // legs, and ties go to the lower remaining score. First is safe because the form opens
            // only for a game with players and both loaders check Count > 0.
            if (histPlayersB != null)
            {
                // Example: A with Leg 1 and Score 0 and B with Leg 1 and Score 32 tie on legs, so
                // A is chosen.
                _winnerName = histPlayersB
                    .OrderByDescending(p => p.Leg)
                    .ThenBy(p => p.Score)
                    .First().Name;
            }

            return result;
        }
        private void StartReplay(bool firstindex)
        {
            _replay = BuildReplay();
            _maxVisit = _replay.Max(r => r.VisitNumber);

            // Going forward, the replay starts at visit 1. Coming back from a later game, it
            // starts at the last visit, so Prev continues backwards without a jump.
            if (firstindex)
            { _currentVisit = 1; }
            else
            { _currentVisit = _maxVisit; }

            lblinfo.Text =
                $"Game ID: {gameInfo.ID}\n" +
                $"Date: {gameInfo.DT:yyyy-MM-dd HH:mm}\n" +
                $"Type: {gameInfo.Description} - Number of games: {_NumberOfGames} - Current Game no: {_currentGameN}\n" +
                $"{gameInfo.Notes}";

            ShowCurrentVisit();
        }
        /// <summary>
        /// Callers set _currentVisit before calling; this method only renders it. The step of +1 or
        /// -1 gives only the direction for skipping visits.
        /// </summary>
        private void ShowCurrentVisit(int step = 1)
        {
            if (_replay == null || _replay.Count == 0) return;

            // Alle Schritte dieses Visits holen
            var currentVisitSteps = _replay
                .Where(r => r.VisitNumber == _currentVisit)
                .OrderBy(r => r.Total)      // nach Total sortieren
                .ToList();

            // Spielerprüfung: alle "Game over!" hintereinander
            bool allGameOver = currentVisitSteps.All(p => p.Throws == "Game over!");
            // Visits where every player shows "Game over!" are skipped in the direction of the step,
            // forward unless stepping back. The bounds stop at the first and last visit, so those
            // are always shown. A visit with no steps also counts as all game over, because All is
            // true on an empty list.
            if (allGameOver && _currentVisit + step >= 1 && _currentVisit + step <= _maxVisit)
            {
                // Example with 7 visits, stepping forward from visit 5: if visit 5 is all game
                // over, visit 6 is shown. If 6 is too, visit 7 is shown, and visit 7 is shown
                // whatever it holds, because 7 + 1 passes the bound.
                _currentVisit += step;
                ShowCurrentVisit(step); // direkt nächste Visit zeigen
                return;
            }

            // Ranking berechnen
            var rankings = currentVisitSteps.RankByIncrease(p => p.Total);

            // Grid leeren
            gridReplay.Rows.Clear();
            // Rows are added in the same Total order that ranked the list, so rankings[i] lines up
            // with each row.
            string p_Name = "";
            int i = 0;
            foreach (ReplayStep r in currentVisitSteps)
            {
                p_Name = r.PlayerName;
                // A Total of 0 marks a player who has finished, and gridReplay_CellFormatting also
                // matches this suffix.
                if (r.Total == 0) p_Name += " ***";

                 gridReplay.Rows.Add(
                 rankings[i++],
                 p_Name,
                 r.Throws,
                 r.VisitScore,
                 r.Total,
                 r.Checkout,
                 r.Avg,
                 r.Leg );

            }

            // The count shown is read from _Replayman rather than from _maxVisit.
            labelReplay.Text = $@"Visit {_currentVisit} of {_Replayman.MaxVisits}";
        }
        private void SetNextGame()
        {
            if (_currentGameN < _NumberOfGames)
            {
                (histPlayersB, gameInfo) = GameRepository.GetPlayersB(gameInfo.ID + 1);

                if (histPlayersB != null && histPlayersB.Count > 0)
                {
                    _currentGameN++;

                    // Moves the last player to the front, so [A, B, C] becomes [C, A, B].
                    // SetPrevGame rotates the other way, giving [B, C, A].
                    var last = histPlayersB.Last();
                    histPlayersB.RemoveAt(histPlayersB.Count - 1);
                    histPlayersB.Insert(0, last);

                    // The last flag is false here, as in the constructor, while SetPrevGame passes
                    // true.
                    _Replayman.SetReplay(histPlayersB, gameInfo, true, false);
                    StartReplay(true);
                }
            }
        }
        private void SetPrevGame()
        {
            if (_currentGameN > 1)
            {
                (histPlayersB, gameInfo) = GameRepository.GetPlayersB(gameInfo.ID - 1);

                if (histPlayersB != null && histPlayersB.Count > 0)
                {
                    _currentGameN--;

                    var first = histPlayersB[0];
                    histPlayersB.RemoveAt(0);
                    histPlayersB.Add(first);

                    _Replayman.SetReplay(histPlayersB, gameInfo, true, true);
                    // Starts at the last visit of the earlier game, so pressing Prev again keeps
                    // walking backwards.
                    StartReplay(false);
                }
            }
        }
        private void btnNextStep_Click(object sender, EventArgs e)
        {
            // At the last visit, Next moves on to the next game instead of going past the end.
            if (_currentVisit < _maxVisit)
            {
                _currentVisit++;
                // The default step of +1 makes any skipping of all-game-over visits run forward.
                ShowCurrentVisit();
            }
            else
            {
                SetNextGame();
            }
        }

        private void btnPrevStep_Click(object sender, EventArgs e)
        {
            if (_currentVisit > 1)
            {
                _currentVisit--;
                // The step of -1 makes all-game-over visits be skipped backwards, towards visit 1.
                ShowCurrentVisit(-1);
            }
            else
            {
                SetPrevGame();
            }
        }
        /// <summary>
        /// The styles set here override the designer values, such as the fonts of lblinfo and the
        /// grid. StartReplay runs last, so the first rows are drawn with these styles.
        /// </summary>
        private void frmReplay_Load(object sender, EventArgs e)
        {
            lblinfo.Font = new Font("Segoe UI", 12, FontStyle.Regular);
            lblinfo.ForeColor = Color.FromArgb(70, 70, 70);
            lblinfo.BackColor = Color.Transparent;

            // Header
            gridReplay.EnableHeadersVisualStyles = false;
            gridReplay.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(235, 235, 235);
            gridReplay.ColumnHeadersDefaultCellStyle.ForeColor = Color.Black;
            gridReplay.ColumnHeadersDefaultCellStyle.Font = new Font("Segoe UI", 14, FontStyle.Bold);
            gridReplay.ColumnHeadersHeight = 42;

            // Zellen
            gridReplay.DefaultCellStyle.Font = new Font("Segoe UI", 14, FontStyle.Regular);
            gridReplay.DefaultCellStyle.BackColor = Color.White;
            gridReplay.DefaultCellStyle.ForeColor = Color.Black;
            gridReplay.DefaultCellStyle.SelectionBackColor = Color.FromArgb(220, 235, 255);
            gridReplay.DefaultCellStyle.SelectionForeColor = Color.Black;

            // Striping
            gridReplay.AlternatingRowsDefaultCellStyle.BackColor = Color.FromArgb(248, 248, 248);

            // Zeilenhöhe
            gridReplay.RowTemplate.Height = 42;

            // Gitter
            gridReplay.GridColor = Color.LightGray;
            gridReplay.BorderStyle = BorderStyle.None;
            gridReplay.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;

            gridReplay.RowHeadersVisible = false;

            StartReplay(true);
        }

        private void gridReplay_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Only a boxed double is reformatted, so 45.5 is shown as "45.50"; other values keep
            // the default formatting.
            if (gridReplay.Columns[e.ColumnIndex].Name == "AVG")
            {
                if (e.Value is double d)
                {
                    e.Value = d.ToString("0.00"); // immer 2 Nachkommastellen
                    e.FormattingApplied = true;
                }
            }

            // Rows are added by hand, so the player is read from the name cell, which marks a
            // finished player with " ***".
            var replayItem = gridReplay.Rows[e.RowIndex].Cells["PlayerName"].Value as string;
            // Names are compared by string, so every row whose player name matches the winner is
            // highlighted, in every visit.
            if (replayItem != null && (replayItem == _winnerName || replayItem == _winnerName + " ***"))
            {
                gridReplay.Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.LightGoldenrodYellow;
                gridReplay.Rows[e.RowIndex].DefaultCellStyle.Font = new Font("Segoe UI", 14, FontStyle.Bold);
            }
        }
        private void gridReplay_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex == 8)
            {
                var row = gridReplay.Rows[e.RowIndex];
            }
        }
    }
}

using DartFormulaAI.Properties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using static DartFormulaAI.DartGameDisplay;
namespace DartFormulaAI
{
    /// <summary>
    /// Provides methods and events for managing and displaying dart game scoreboards in a WinForms application.
    /// </summary>
    public static class DartGameDisplay
    {
        /// <summary>
        /// Represents a single player's display data for the scoreboard.
        /// </summary>
        public class DisplayFields
        {
            public string Name = string.Empty;
            public int Score;
            public string Throws = string.Empty;
            public int VisitSum;
            public string Checkout = string.Empty;
            public int Leg;
            public DisplayFields() { }
            public DisplayFields(string nam, int sc, string th, int vi, string ckout, int leg = 0)
            {
                Name = nam;
                Score = sc;
                Throws = th;
                VisitSum = vi;
                Checkout = ckout;
                Leg = leg;
            }
        }

        // Event & private backing fields
        public delegate void LongestNameChangedHandler(string newLongestName);
        public static event LongestNameChangedHandler LongestNameChanged;


        private static System.Windows.Forms.Form _mainForm;
        private static int _namelength = 0;
        private const int _pageSize = 8;
        private static string WinName = string.Empty;
        private static int _startIndex = 0;
        private static int _scrollIndex = 0;
        private const int _visibleCount = 8;
        private static Label[] _scoreboardLabels;
        private static VScrollBar _vScrollBar;
        private static System.Windows.Forms.Timer _scrollTimer = new System.Windows.Forms.Timer();
        private static int _currentPlayerIndex = -1;
        private static bool _isPaused = false;
        private static System.Windows.Forms.Timer _autoScrollTimer = new System.Windows.Forms.Timer();
        private static int _idleCounter = 0;
        private static string _currentPlayerName;
        private static List<int> _ranks;

        /// <summary>
        /// Number of seconds before we resume auto-scroll after pause.
        /// </summary>
        private const int _idleThreshold = 5;

        public static bool Finished { get; set; } = false;

        private static CancellationTokenSource _scoreboardCts;
        /// <summary>
        /// Gets or sets the game type (the starting total of a leg).
        /// </summary>
        public static int GameType { get; set; } = Worker.StartTotal;

        private static int _fadestep = 5;

        private static volatile Color[] _Colors;
        private static readonly List<DisplayFields> Coll = new List<DisplayFields>();
        static DartGameDisplay()
        {
            LoadColorsFromSettings();
            Settings.Default.PropertyChanged += Default_PropertyChanged;

            LongestNameChanged += DartGameDisplay_LongestNameChanged;
        }
        private static void DartGameDisplay_LongestNameChanged(string newLongestName)
        {
        }

        /// <summary>
        /// Builds dense ranks from a list assumed sorted ascending: equal neighbours share a rank
        /// and the next higher value takes the next number. For example, [0, 40, 40, 101] gives [1,
        /// 2, 2, 3]. A null or empty list gives an empty list.
        /// </summary>
        private static List<int> DenseRanks<T>(List<T> obs) where T : IComparable<T>
        {
            List<int> res = new List<int>();
            if (obs == null || obs.Count == 0)
                return res;
            int current = 1;
            res.Add(current);
            for (int i = 1; i < obs.Count; i++)
            {
                // Only a strictly greater value raises the rank, so ties never leave a gap in the
                // numbering.
                if (obs[i].CompareTo(obs[i - 1]) > 0)
                {
                    current++;
                }
                res.Add(current);
            }
            return res;
        }
        private static async Task TriggerScoreboardUpdateAsync(CancellationToken token)
        {
            try
            {
                await Task.Delay(10);  // non-blocking, non-flashy visual pause

                 // Sorts ascending by remaining score, so the player closest to zero comes first.
                 // This must run before the ranks are rebuilt, because `_ranks` is indexed by
                 // position in `Coll`. List.Sort is not stable, so players with equal scores may
                 // change order between updates.
                 Coll.Sort(delegate (DisplayFields b1, DisplayFields b2) { return Comparer.Default.Compare(b1.Score, b2.Score); });
                 // `_ranks[i]` belongs to `Coll[i]`, so this list has to be rebuilt whenever
                 // `Coll` is reordered or refilled.
                 _ranks = Coll.Select(c => c.Score).ToList().RankByIncrease();

                // After sorting, the current player is found by name because their position may
                // have changed.
                DisplayFields cu = Coll.Find(t => t.Name == _currentPlayerName);
                if(cu != null)
                {
                    ShowScoreboardFromIndex(Coll.IndexOf(cu), true);
                    await Task.Delay(10);
                }
            }
            catch (TaskCanceledException)
            {
                // The task was canceled
            }
        }


        private static void Default_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the six scoreboard colour keys trigger a reload, so other setting changes leave
            // the colours alone.
            if (new[] { "SB_BACK", "SB_FORE", "SB_SEL_BACK", "SB_SEL_FORE", "SB_WIN_BACK", "SB_WIN_FORE" }.Contains(e.PropertyName))
            {
                LoadColorsFromSettings();
            }
        }
        /// <summary>
        /// These are indexes into `_Colors` and must keep the order used in LoadColorsFromSettings.
        /// </summary>
        static int SB_BACK = 0;
        static int SB_FORE = 1;
        static int SB_SEL_BACK = 2;
        static int SB_SEL_FORE = 3;
        static int SB_WIN_BACK = 4;
        static int SB_WIN_FORE = 5;

        /// <summary>
        /// Gets a copy of the current scoreboard colors array.
        /// </summary>
        /// <returns>The array of board colors.</returns>
        public static Color[] GetColors()
        {
            // A copy is returned so callers cannot change the shared array. The array itself is
            // only ever replaced as a whole when the settings reload.
            return (Color[])_Colors.Clone();
        }
        public static System.Windows.Forms.Form MainForm
        {
            get { return _mainForm; }
            set { _mainForm = value; }
        }

        /// <summary>
        /// Loads the list of colors from settings provide the form control colors used by the app.
        /// </summary>
        private static void LoadColorsFromSettings()
        {
            // A new array is built and assigned in one step, so readers see either the old set of
            // colours or the new one, never a mix.
            _Colors = new[]
            {
                ThemeSettings.Get("SB_BACK"),
                ThemeSettings.Get("SB_FORE"),
                ThemeSettings.Get("SB_SEL_BACK"),
                ThemeSettings.Get("SB_SEL_FORE"),
                ThemeSettings.Get("SB_WIN_BACK"),
                ThemeSettings.Get("SB_WIN_FORE")
            };
        }


        public static Label[] ScoreBoardLabels
        {
            get { return _scoreboardLabels; }
            set { _scoreboardLabels = value; }
        }
        public static int FindIndexNextPlayer(Player p)
        {
            return Coll.FindIndex(f => f.Name == p.Name);
        }
        /// <summary>
        /// Clears the visit sum and throws for the specified player, and triggers a fade effect on their label.
        /// </summary>
        /// <param name="p">The player to clear.</param>
        public static void ClearNextPlayer(Player p)
        {
            DisplayFields df = Coll.Find(f => f.Name == p.Name);
            if (df != null)
            {
                int df_index;
                // When every player fits on the board, label positions equal collection positions.
                if (Coll.Count <= _scoreboardLabels.Length)
                {
                    df_index = Coll.FindIndex(pl => pl.Name == p.Name);
                    if (df_index < 0) df_index = 0;
                }
                else
                {
                    // With more players than labels the board is centred on the current player, so
                    // that player's label is the middle one, matching ShowScoreboardCentered.
                    df_index = _scoreboardLabels.Length / 2;
                }

                ((Form1)_mainForm).SetFadeTimer(_scoreboardLabels[df_index], _fadestep);
                df.VisitSum = 0;
                df.Throws = "";
            }
        }
        /// <summary>
        /// Pauses the auto-scroll functionality and resets the idle counter.
        /// </summary>
        public static void PauseAutoScroll()
        {
            _isPaused = true;
            _idleCounter = 0;
        }
        /// <summary>
        /// Resumes auto-scroll and scrolls to the player after the given one.
        /// </summary>
        /// <param name="currentPlayerName"></param>
        public static void ResumeAutoScroll(string currentPlayerName)
        {
            _isPaused = false;
            _idleCounter = 0;

            if (Coll == null || Coll.Count == 0)
                return;

            // Find current player in the scoreboard collection
            int currentIndex = Coll.FindIndex(f => f.Name.Equals(currentPlayerName, StringComparison.OrdinalIgnoreCase));
            if (currentIndex == -1)
                return;

            // Set to the next player
            _currentPlayerIndex = (currentIndex + 1) % Coll.Count;

            // Scroll to that player
            ScrollToPlayer(_currentPlayerIndex);
        }
        /// <summary>
        /// Configures the scrollbar range and behavior based on the player collection.
        /// </summary>
        public static void SetupScrollbar(VScrollBar vb)
        {
            vb.Minimum = 0;
            // Maximum is the last start index that still fills a whole page, so with 11 players
            // and a page of 8 it is 3. With LargeChange at 1, that value is reachable by dragging
            // the scrollbar.
            vb.Maximum = Math.Max(0, Coll.Count - _pageSize);
            vb.LargeChange = 1;
            vb.SmallChange = 1;
        }

        /// <summary>
        /// Sets the maximum name length used in formatting scoreboard output.
        /// </summary>
        public static void SetMaxNameLength(int maxNameLength)
        {
            _namelength = maxNameLength;
        }

        /// <summary>
        /// Resets the display collection with a new set of player names.
        /// </summary>
        public static void NewGameDisplay(List<string> names)
        {
            Coll.Clear();
            foreach (string playerName in names)
            {
                // Every player starts a game at GameType with no throws and no legs won.
                Coll.Add(new DisplayFields(playerName, GameType, "", 0, "", 0));
            }
            _ranks = Coll.Select(c => c.Score).ToList().RankByIncrease();
        }
        /// <summary>
        /// Displays a visual effect to highlight the winning player (blinking colors on their label).
        /// </summary>
        public static async Task WinDisplay(Player p)
        {
            // 4 is the middle label of the 8-row board, where the current player is centred when
            // the players do not all fit. Otherwise the winner is expected at the top, because the
            // lowest score sorts first.
            int labelIndex = Coll.Count <= _scoreboardLabels.Length ? 0 : 4;
            for (int i = 0; i < 3; i++)
            {
                _scoreboardLabels[labelIndex].BackColor = _Colors[SB_WIN_BACK];
                _scoreboardLabels[labelIndex].ForeColor = _Colors[SB_WIN_FORE];
                // Yielding and then delaying lets the UI repaint between colour changes. Three
                // on/off cycles of 500 ms each take about 3 seconds.
                await Task.Yield();
                await Task.Delay(500);
                _scoreboardLabels[labelIndex].BackColor = _Colors[SB_BACK];
                _scoreboardLabels[labelIndex].ForeColor = _Colors[SB_FORE];
                await Task.Yield();
                await Task.Delay(500);
            }
        }
        private static int GetLabelIndexForPlayer(Player p)
        {
            if (p == null || Coll == null || _scoreboardLabels == null)
                return -1;

            int playerIndex = Coll.FindIndex(f => f.Name == p.Name);
            if (playerIndex < 0)
                return -1;

            if (_scoreboardLabels.Count() > 0)
                return playerIndex % _scoreboardLabels.Count();

            return -1;
        }

        /// <summary>
        /// Prepares the scoreboard for a new leg by resetting score and throws for all players.
        /// </summary>
        public static void PrepareNewLeg()
        {
            // Leg counts are kept across legs. Only the per-leg fields are reset.
            foreach (DisplayFields df in Coll)
            {
                df.Score = GameType;
                df.Throws = "";
                df.VisitSum = 0;
                df.Checkout = "";
            }
        }
        /// <summary>
        /// Triggers when three darts are thrown, cancelling prior updates and launching a new update.
        /// </summary>
        private static async Task OnThreeDartsThrown()
        {
            // Cancel previous update if it hasn't completed
            _scoreboardCts?.Cancel();
            _scoreboardCts = new CancellationTokenSource();
            await TriggerScoreboardUpdateAsync(_scoreboardCts.Token);
        }
        /// <summary>
        /// Returns the index of a player in the scoreboard collection by name.
        /// </summary>
        public static int GetIndexByName(string name)
        {
            return Coll.FindIndex(f => f.Name == name);
        }

        /// <summary>
        /// Adds or updates a player's score, throws, visit sum, and checkout information.
        /// </summary>
        public static async Task AddUpdate(string name, int score, string throws, int vis, string ckout, int leg)
        {
            DisplayFields df = Coll.Find(t => t.Name == name);
            if (df != null)
            {
                df.Score = score;
                // Throws builds up over a visit as "  a,   b,   c". Each dart is padded to width 3
                // and followed by ", " except the third. The comma count tells how many darts of
                // the current visit are already recorded.
                var commaCount = df.Throws.Count(ch => ",".Contains(ch));
                var endsWithCommaSpace = df.Throws.EndsWith(", ");
                throws = throws.PadLeft(3);
                // A string with no commas, or one not ending in ", ", means a finished visit or a
                // fresh one, so this dart starts a new visit.
                if (commaCount == 0 || !endsWithCommaSpace)
                {
                    df.Throws = throws + ", ";
                }
                else if (commaCount == 1)
                {
                    df.Throws = df.Throws + throws + ", ";
                }
                else if (commaCount == 2)
                {
                    // The third dart gets no trailing separator, which marks the visit as complete
                    // for the check below and for the next call.
                    df.Throws = df.Throws + throws;
                }
                df.VisitSum = vis;
                df.Checkout = ckout;
                df.Leg = leg;

                // Re-sorts and redraws only after a complete visit or a checkout, not after every
                // dart.
                if (!df.Throws.EndsWith(", ") || df.Score == 0)
                {
                    await OnThreeDartsThrown();
                }
            }
            else
            {
                // A player who is not yet on the board is added with a Leg of 0, and the ranks are
                // rebuilt so `_ranks` keeps one entry per row.
                Coll.Add(new DisplayFields { Name = name, Score = score, Throws = throws, VisitSum = vis, Checkout = ckout });
                _ranks = Coll.Select(c => c.Score).ToList().RankByIncrease();
            }
            // The name column only ever widens, so the row layout stays aligned once a long name
            // has been seen.
            if (name.Length > _namelength)
                _namelength = name.Length;
        }

        /// <summary>
        /// Returns a formatted scoreboard string for a given player.
        /// </summary>
        private static string Show(string name)
        {
            string result = "";
            DisplayFields df = Coll.Find(t => t.Name == name);
            if (df != null)
                result = $"{df.Name.PadRight(_namelength + 1)} - {df.Score.ToString().PadLeft(4)} - {df.Throws.PadLeft(10)} - {df.VisitSum.ToString().PadLeft(4)}";
            return result;
        }

        /// <summary>
        /// Displays the scoreboard with smooth scrolling highlighted. Used with the scrollbar.
        /// </summary>
        private static void ShowScrollingScoreboard()
        {
            if (Coll == null || _scoreboardLabels == null || _scoreboardLabels.Length < _visibleCount)
                return;

            int maxScore = Coll.Max(f => f != null ? f.Score : 0);

            for (int i = 0; i < _visibleCount; i++)
            {
                // The modulo wraps to the top of the list, so with fewer than 8 players some rows
                // repeat.
                int playerIndex = (_scrollIndex + i) % Coll.Count;
                var fields = Coll[playerIndex];

                if (fields != null)
                {
                    string name = fields.Name ?? "";
                    string score = fields.Score.ToString();
                    string visitSum = fields.VisitSum.ToString().PadLeft(4);
                    string throws = (fields.Throws ?? "").PadRight(20);
                    string checkout = fields.Checkout ?? "";

                    _scoreboardLabels[i].Text = $"{name} | {visitSum} | {throws} | {score} | {checkout}";

                    // Colours are relative to the highest remaining score. With a maximum of 501,
                    // scores of at least 375.75 are light green, scores of at most 200.4 are red,
                    // and the rest are white.
                    if (fields.Score == maxScore)
                        _scoreboardLabels[i].ForeColor = Color.LimeGreen;
                    else if (fields.Score >= maxScore * 0.75)
                        _scoreboardLabels[i].ForeColor = Color.LightGreen;
                    else if (fields.Score <= maxScore * 0.4)
                        _scoreboardLabels[i].ForeColor = Color.Red;
                    else
                        _scoreboardLabels[i].ForeColor = Color.White;
                }
                else
                {
                    _scoreboardLabels[i].Text = "";
                    _scoreboardLabels[i].ForeColor = Color.White;
                }
            }
        }

        /// <summary>
        /// Renders a static page of 8 players from the scoreboard.
        /// </summary>
        private static void ShowScoreboardPage()
        {
            if (Coll == null || _scoreboardLabels == null || _scoreboardLabels.Length < _visibleCount)
                return;

            int maxScore = Coll.Max(f => f != null ? f.Score : 0);
            var visiblePlayers = Coll.Skip(_startIndex).Take(_visibleCount).ToList();

            for (int i = 0; i < _visibleCount; i++)
            {
                if (i < visiblePlayers.Count)
                {
                    int nameWidth = _namelength + 1;
                    string name = visiblePlayers[i]?.Name.PadRight(nameWidth) ?? "";
                    string score = visiblePlayers[i]?.Score.ToString().PadLeft(4) ?? "0";
                    string visitSum = visiblePlayers[i]?.VisitSum.ToString().PadLeft(4) ?? "";
                    string throws = visiblePlayers[i]?.Throws.PadRight(20) ?? "";
                    string checkout = visiblePlayers[i]?.Checkout.PadRight(16) ?? "";

                    _scoreboardLabels[i].Text = $"{name} | {visitSum} | {throws} | {score} | {checkout}";
                }
                else
                {
                    _scoreboardLabels[i].Text = "";
                    _scoreboardLabels[i].ForeColor = Color.White;
                }
            }
        }

        /// <summary>
        /// Advances to the next page of players (8 at a time).
        /// </summary>
        public static void NextPage()
        {
            if (Coll == null)
                return;

            _startIndex += _visibleCount;
            // Going past the last page returns to the first page.
            if (_startIndex >= Coll.Count)
                _startIndex = 0;

            ShowScoreboardPage();
        }
        /// <summary>
        /// Goes back to the previous page of players (8 at a time).
        /// </summary>
        public static void PrevPage()
        {
            if (Coll == null)
                return;

            _startIndex -= _visibleCount;
            if (_startIndex < 0)
                _startIndex = Math.Max(0, Coll.Count - _visibleCount);

            ShowScoreboardPage();
        }

        /// <summary>
        /// Shows the scoreboard centered on the specified player.
        /// </summary>
        public static void ShowScoreboardFromPlayer(Player player)
        {
            if (player == null)
                throw new ArgumentNullException(nameof(player), "Player cannot be null.");
            // A missing board is treated as a caller error rather than as a blank render.
            if (_scoreboardLabels == null || _scoreboardLabels.Length == 0)
                throw new ArgumentException("Labels array cannot be null or empty.", nameof(_scoreboardLabels));
            if (Coll == null || Coll.Count == 0)
                throw new InvalidOperationException("Scoreboard collection is empty.");

            DisplayFields ss = Coll.Find(fld => fld.Name == player.Name);
            if (ss != null)
            {
                int index = Coll.IndexOf(ss);
                if (index >= 0)
                {
                    ShowScoreboardCentered(index, player.Name);
                }
            }
            else
            {
                // If the player is not on the board, all rows are cleared rather than leaving an
                // old highlight on screen.
                foreach (Label lab in _scoreboardLabels)
                {
                    lab.Text = string.Empty;
                    lab.BackColor = Color.Transparent;
                }
            }
        }

        /// <summary>
        /// Renders the scoreboard centered on a specified player and highlights them.
        /// </summary>
        private static void ShowScoreboardCentered(int playerIndex, string selectedName)
        {
            int totalPlayers = Coll.Count;
            int halfway = _scoreboardLabels.Length / 2;
            if (Coll.Count <= _scoreboardLabels.Length)
            {
                for (int i = 0; i < Coll.Count; i++)
                {
                    DisplayFields df = Coll[i];
                    _scoreboardLabels[i].Text = MakeDisplayRow(df, i);

                    if (df.Name == selectedName)
                    {
                        // A score of 0 means this player checked out. The win colours, the sound
                        // and `Finished` are applied on every redraw while the selected player
                        // stays at 0.
                        if (df.Score == 0)
                        {
                            _scoreboardLabels[i].BackColor = _Colors[SB_WIN_BACK];
                            _scoreboardLabels[i].ForeColor = _Colors[SB_WIN_FORE];
                            PlayScoreSound();
                            Finished = true;
                        }
                        else
                        {
                            _scoreboardLabels[i].ForeColor = _Colors[SB_SEL_FORE];
                            _scoreboardLabels[i].BackColor = _Colors[SB_SEL_BACK];
                        }
                        // Remembers who is selected so the re-sort after a visit can centre on the
                        // same player again.
                        _currentPlayerName = df.Name;
                    }
                    else
                    {
                        _scoreboardLabels[i].ForeColor = _Colors[SB_FORE];
                        _scoreboardLabels[i].BackColor = _Colors[SB_BACK];
                    }
                }
                return;
            }
            for (int i = 0; i < _scoreboardLabels.Length; i++)
            {
                // Wraps around the collection so the selected player sits at label `halfway` with
                // neighbours on both sides. With 10 players, 8 labels, halfway 4 and playerIndex
                // 1, label 0 shows player (1-4+0+10)%10 = 7. Adding totalPlayers keeps the operand
                // non-negative, because this branch only runs when totalPlayers is larger than the
                // label count.
                int col_index = (playerIndex - halfway + i + totalPlayers) % totalPlayers;
                DisplayFields df = Coll[col_index];
                _scoreboardLabels[i].Text = MakeDisplayRow(df, col_index);

                if (df.Name == selectedName)
                {
                    if (df.Score == 0)
                    {
                        _scoreboardLabels[i].ForeColor = _Colors[SB_WIN_FORE];
                        _scoreboardLabels[i].BackColor = _Colors[SB_WIN_BACK];
                        PlayScoreSound();
                        Finished = true;
                    }
                    else
                    {
                        _scoreboardLabels[i].ForeColor = _Colors[SB_SEL_FORE];
                        _scoreboardLabels[i].BackColor = _Colors[SB_SEL_BACK];
                    }
                    _currentPlayerName = df.Name;
                }
                else
                {
                    _scoreboardLabels[i].ForeColor = _Colors[SB_FORE];
                    _scoreboardLabels[i].BackColor = _Colors[SB_BACK];
                }
            }
        }

        /// <summary>
        /// Formats a single player's row for the scoreboard display.
        /// </summary>
        private static string MakeDisplayRow(DisplayFields df, int idx)
        {
            // `idx` must be the player's position in `Coll`, not the label slot, so that the rank
            // matches the row.
            string position = _ranks[idx].ToString().PadLeft(3);
            string name = (df.Name ?? "").PadRight(_namelength + 1);
            string visit = df.VisitSum.ToString().PadLeft(4);
            string throws = (df.Throws ?? "").PadRight(20);
            string score = df.Score.ToString().PadLeft(5);
            string checkout = (df.Checkout ?? "").PadRight(16);
            string leg = df.Leg.ToString().PadLeft(3);
            return $"[{position}] {name} | {visit} | {throws} | {score} | {checkout} | {leg} |";
        }

        /// <summary>
        /// Plays a sound when a player reaches zero.
        /// </summary>
        private static void PlayScoreSound()
        {
            // Any failure to play the sound is ignored so the redraw still completes.
            try { System.Media.SystemSounds.Asterisk.Play(); } catch { }
        }

        /// <summary>
        /// Displays the scoreboard starting at a specific index; unused rows are cleared.
        /// </summary>
        public static void ShowScoreboardFromIndex(int startIndex, bool Select = false)
        {
            // Expects at least 8 labels. With fewer, nothing is drawn.
            if (Coll == null || _scoreboardLabels == null || _scoreboardLabels.Length < _visibleCount)
                return;

            int maxScore = Coll.Max(f => f != null ? f.Score : 0);

            int correction = 0;
            // When all players fit, the correction makes the rows start from index 0, so the whole
            // field is shown in rank order whatever start index is passed.
            if (Coll.Count <= _visibleCount)
            {
                correction = -startIndex;
            }
            for (int i = 0; i < _visibleCount; i++)
            {
                int index = (startIndex + i) + correction;
                // Rows past the end of the collection are blanked and reset to the normal colours
                // so no stale text remains.
                if (index >= Coll.Count)
                {
                    _scoreboardLabels[i].Text = "";
                    _scoreboardLabels[i].ForeColor = _Colors[SB_FORE];
                    _scoreboardLabels[i].BackColor = _Colors[SB_BACK];
                    continue;
                }

                DisplayFields df = Coll[index];
                _scoreboardLabels[i].Text = MakeDisplayRow(df, index);
                // The highlight still follows the requested player, because `index` is compared
                // with the uncorrected `startIndex`.
                if (Select && index == startIndex)
                {
                    _scoreboardLabels[i].BackColor = _Colors[SB_SEL_BACK];
                    _scoreboardLabels[i].ForeColor = _Colors[SB_SEL_FORE];
                }
                else
                {
                    _scoreboardLabels[i].BackColor = _Colors[SB_BACK];
                    _scoreboardLabels[i].ForeColor = _Colors[SB_FORE];
                }
            }
        }
        /// <summary>
        /// Starts an automatic pagination scroll timer with specified interval (ms).
        /// </summary>
        public static void StartAutoScroll(int intervalMs = 3000)
        {
            // Both scroll modes share one timer, so a running one is stopped before it is replaced.
            _scrollTimer?.Stop();
            _scrollTimer = new System.Windows.Forms.Timer();
            _scrollTimer.Interval = intervalMs;
            _scrollTimer.Tick += (s, e) => NextPage();
            _scrollTimer.Start();
        }

        /// <summary>
        /// Stops auto-pagination scroll if running.
        /// </summary>
        public static void StopAutoScroll()
        {
            _scrollTimer?.Stop();
        }
        /// <summary>
        /// Starts a smooth, continuous scrolling mode for the scoreboard.
        /// </summary>
        /// <param name="intervalMs">The time in milliseconds between each scroll step.</param>
        public static void StartSmoothScroll(int intervalMs = 1000)
        {
            if (Coll == null || Coll.Count == 0)
                return;

            _scrollTimer?.Stop();
            _scrollTimer = new System.Windows.Forms.Timer();
            _scrollTimer.Interval = intervalMs;
            _scrollTimer.Tick += (s, e) =>
            {
                _scrollIndex = (_scrollIndex + 1) % Coll.Count;
                ShowScrollingScoreboard();
            };
            _scrollTimer.Start();
        }
        /// <summary>
        /// Stops smooth scroll mode if active.
        /// </summary>
        public static void StopSmoothScroll()
        {
            _scrollTimer?.Stop();
        }
        /// <summary>
        /// Initializes a vertical scrollbar for navigating the scoreboard manually.
        /// </summary>
        public static void SetupHybridScoreboard(VScrollBar vScrollBar)
        {
            _vScrollBar = vScrollBar;
            if (Coll == null)
                return;

            vScrollBar.Minimum = 0;
            vScrollBar.Maximum = Math.Max(0, Coll.Count - _visibleCount);
            vScrollBar.LargeChange = 1;
            vScrollBar.SmallChange = 1;
            ShowScoreboardFromIndex(0, false); // Initial view

            _autoScrollTimer = new System.Windows.Forms.Timer();
            _autoScrollTimer.Interval = 1000; // 1 second
        }

        /// <summary>
        /// Scrolls the scoreboard to show a given player.
        /// </summary>
        private static void ScrollToPlayer(int playerIndex)
        {
            _scrollIndex = playerIndex;
            // Clamps so the view never starts so late that rows are left empty, and keeps the
            // value within the scrollbar's Maximum set in SetupHybridScoreboard.
            if (_scrollIndex > Coll.Count - _visibleCount)
                _scrollIndex = Math.Max(0, Coll.Count - _visibleCount);
            _vScrollBar.Value = _scrollIndex;
            ShowScoreboardFromIndex(_scrollIndex, false);
        }
    }
}

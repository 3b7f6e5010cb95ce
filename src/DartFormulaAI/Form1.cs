/*
 * Runs the main window. It builds the scoreboard labels and starts the background Worker that
 * fills _finishTable. It loads the history and starts a match from the start-up arguments or from
 * later launches. StartMatch creates the DartGame, which is given the form, and its Players, and
 * sets the static DartGameDisplay state. Darts then arrive from the Enter key or the simulator
 * timer, and both go through ThrowDart to _game.RecordThrow. The public DisplayNewScore, GameOver,
 * StartPlayerChanged, SetFadeTimer and SaveChart methods update the form while a game runs. _busy
 * keeps darts from overlapping. GameOver counts legs in _legNumber and stores the id of the last
 * saved leg in _lastGameId, which SaveChart uses.
 */
using System.Data.SQLite;

namespace DartFormulaAI
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Assigned in the constructor, so it refers to the most recently created form.
        /// </summary>
        public static Form1 Instance { get; private set; }

        private readonly string[] _startArgs;
        private DartGame _game;
        private Label[] _scoreLabels;
        private readonly Dictionary<Label, HybridFadeHelper> _fades = new Dictionary<Label, HybridFadeHelper>();
        /// <summary>
        /// A simulated dart is attempted at most every 700 ms.
        /// </summary>
        private readonly System.Windows.Forms.Timer _simTimer = new System.Windows.Forms.Timer { Interval = 700 };
        /// <summary>
        /// Set while a dart is being recorded, so a second dart from the timer or the keyboard is
        /// ignored until the first finishes.
        /// </summary>
        private bool _busy;
        /// <summary>
        /// Counts legs finished in the current match; StartMatch resets it to 0. A value of 1
        /// inside GameOver means the first leg.
        /// </summary>
        private int _legNumber;
        /// <summary>
        /// Stays -1 until the first leg of the match is saved. SaveChart maps a gameId of -1 to
        /// this value.
        /// </summary>
        private int _lastGameId = -1;
        private string _gameTypeText = string.Empty;
        private SortOrder _playerSortOrder = SortOrder.Ascending;
        /// <summary>
        /// Empty until Worker.WorkCompleted replaces it.
        /// </summary>
        private List<(int darts, int artNum, int score, int fillCount)> _finishTable = new List<(int darts, int artNum, int score, int fillCount)>();

        public Form1(string[] args)
        {
            InitializeComponent();
            Instance = this;
            // Null arguments are treated as no arguments.
            _startArgs = args ?? new string[0];

            string font = MonospaceFontHelper.GetBestMonospaceFont();
            // Creates eight fixed labels, 34 px high and placed 36 px apart, leaving a 2 px gap.
            // Label i sits at y = 4 + 36·i, so label 7 is at y = 256.
            _scoreLabels = new Label[8];
            for (int i = 0; i < _scoreLabels.Length; i++)
            {
                _scoreLabels[i] = new Label
                {
                    AutoSize = false,
                    Font = new Font(font, 12F),
                    Location = new Point(4, 4 + i * 36),
                    Size = new Size(pnlScoreboard.Width - 8, 34),
                    TextAlign = ContentAlignment.MiddleLeft,
                    BackColor = ThemeSettings.Get("SB_BACK"),
                    ForeColor = ThemeSettings.Get("SB_FORE")
                };
                pnlScoreboard.Controls.Add(_scoreLabels[i]);
            }
            // The player list starts sorted by column 1, ascending.
            lvPlayers.ListViewItemSorter = new MyListViewComparer(1, _playerSortOrder);
            // StartMatch parses the selected text with int.Parse, so every entry must be a whole
            // number.
            cmbGameType.SelectedIndex = 1;
            _simTimer.Tick += SimTimer_Tick;
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            DatabaseSchema.EnsureCreated();
            LoadChartColors();
            // The handler is attached before StartWork, so the completed results can always reach
            // _finishTable.
            Worker.WorkCompleted += (s, results) => _finishTable = results;
            Worker.StartWork(this);
            LoadGamesList(null, null);
            GameRepository.LoadSeriesIntoComboBox(cmbSeries);
            // Start-up arguments are taken as player names, each human (false) with accuracy 7.
            if (_startArgs.Length > 0)
                StartMatch(_startArgs.Select(n => (n, false, 7)).ToList());
        }

        /// <summary>
        /// Called on the pipe server's thread with the arguments of a later launch: player names
        /// for a new match with the current settings.
        /// </summary>
        public void HandleExternalArgs(string[] args)
        {
            // Blank arguments are dropped.
            var names = args.Where(a => !string.IsNullOrWhiteSpace(a)).ToList();
            // BeginInvoke needs a window handle, so arguments arriving before the form has one are
            // ignored.
            if (names.Count == 0 || !IsHandleCreated) return;
            // Marshals the match start onto the UI thread, since the controls are touched there.
            BeginInvoke(new Action(() =>
            {
                StartMatch(names.Select(n => (n, false, 7)).ToList());
                Activate();
            }));
        }

        #region Match

        private void btnAddPlayer_Click(object sender, EventArgs e)
        {
            string name = txtPlayerName.Text.Trim();
            // Empty names and names already listed (compared case-sensitively) are ignored.
            if (name.Length == 0 || lvSetupPlayers.Items.Cast<ListViewItem>().Any(i => i.Text == name)) return;
            // The Tag stores (simulated, accuracy), which btnStart_Click unboxes as (bool, int).
            // Any other Tag type would throw there.
            var item = new ListViewItem(name) { Tag = (chkSimulated.Checked, (int)numAccuracy.Value) };
            item.SubItems.Add(chkSimulated.Checked ? "Yes" : "No");
            item.SubItems.Add(chkSimulated.Checked ? numAccuracy.Value.ToString() : "");
            lvSetupPlayers.Items.Add(item);
            txtPlayerName.Clear();
            txtPlayerName.Focus();
        }

        private void btnRemovePlayer_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in lvSetupPlayers.SelectedItems)
                lvSetupPlayers.Items.Remove(item);
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            var entries = lvSetupPlayers.Items.Cast<ListViewItem>()
                .Select(i => (i.Text, (((bool, int))i.Tag).Item1, (((bool, int))i.Tag).Item2)).ToList();
            if (entries.Count == 0)
            {
                MessageBox.Show("Add at least one player.", "Dart 2026", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            StartMatch(entries);
        }

        /// <summary>
        /// Starts a match with the form's game type, first-to and double-out settings.
        /// </summary>
        internal DartGame StartMatch(List<(string name, bool useSim, int accuracy)> entries)
        {
            // Stopping the timer first keeps a simulated dart from landing while the game is being
            // replaced.
            _simTimer.Stop();
            int gameType = int.Parse(cmbGameType.Text);
            var names = entries.Select(p => p.name).ToList();

            _game = new DartGame(this, gameType, names, null)
            {
                FirstToN = (int)numFirstTo.Value,
                CheckoutWithDouble = chkDoubleOut.Checked
            };
            // The chart menu switches are reapplied because _game was just replaced.
            ApplyChartSwitches();
            for (int i = 0; i < entries.Count; i++)
            {
                // i is the seat order of the player in the setup list.
                var player = new Player(entries[i].name, entries[i].useSim, entries[i].accuracy, i);
                player.AssignDartGame(_game);
                _game.ResetScores(player);
                _game.Players.Add(player);
            }
            Worker.StartTotal = gameType;
            DartGameDisplay.GameType = gameType;
            _gameTypeText = $"{gameType} First to {_game.FirstToN}{(_game.CheckoutWithDouble ? " Double out" : "")}";

            DartGameDisplay.MainForm = this;
            DartGameDisplay.ScoreBoardLabels = _scoreLabels;
            // Max throws on an empty list. Every caller passes at least one name.
            DartGameDisplay.SetMaxNameLength(names.Max(n => n.Length));
            DartGameDisplay.NewGameDisplay(names);
            DartGameDisplay.SetupHybridScoreboard(vScrollBoard);

            // Leg statistics are initialized before NewGame starts the first leg.
            _game.InitLegStat();
            _game.NewGame();

            // Names not yet in the Players table are registered. Then every player of the match is
            // saved or updated.
            var registered = RegisteredPlayerNames();
            foreach (var player in _game.Players.Where(p => !registered.Contains(p.Name)))
                GameRepository.AddRegisteredPlayer(player);
            GameRepository.SaveUpdateMyPlayers(_game.Players);

            _legNumber = 0;
            _lastGameId = -1;
            btnPause.Text = "Pause";
            ResetPlayerRows();
            DartGameDisplay.ShowScoreboardFromPlayer(_game.CurrentPlayer);
            lblCheckout.Text = "Checkout:";
            lblCommentary.Text = $"{_game.CurrentPlayer.Name} to throw first.";
            tabMain.SelectedTab = tabGame;
            txtThrow.Focus();
            // The timer restarts only after the game and display are fully set up.
            _simTimer.Start();
            return _game;
        }

        private static HashSet<string> RegisteredPlayerNames()
        {
            var names = new HashSet<string>();
            // The relative database path is resolved against the current working directory.
            using (var conn = new SQLiteConnection("Data Source=MyDart.db;Version=3;"))
            {
                conn.Open();
                using (var cmd = new SQLiteCommand("SELECT Name FROM Players", conn))
                using (var reader = cmd.ExecuteReader())
                    while (reader.Read())
                        names.Add(reader.GetString(0));
            }
            return names;
        }

        private async void txtThrow_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter) return;
            // Suppressing the key press keeps Enter from reaching the text box. The box is cleared
            // before the await so the next dart can be typed.
            e.SuppressKeyPress = true;
            string text = txtThrow.Text;
            txtThrow.Clear();
            await ThrowDart(text, false);
        }

        /// <summary>
        /// A simulated player aims at the first dart of its checkout, else at the best scoring dart.
        /// </summary>
        private async void SimTimer_Tick(object sender, EventArgs e)
        {
            // The timer keeps ticking but does nothing without a running, unpaused game whose
            // current player is simulated.
            if (_game == null || _game.IsGameOver || _game.IsPaused || !_game.CurrentPlayer.Sim.UseSimulator) return;
            // An empty string means there is no checkout, so the first dart of BestThreeThrows for
            // the remaining score is used instead.
            string aim = _game.CurrentPlayer.GetFirstOfCheckOut();
            if (aim.Length == 0)
                aim = CheckoutHelper.BestThreeThrows(_game.CurrentPlayer.Score)[0];
            await ThrowDart(aim, true);
        }

        /// <summary>
        /// Records one dart; when the visit is over (three darts or a bust) the turn passes on.
        /// </summary>
        internal async Task ThrowDart(string text, bool simulateAim)
        {
            // The _busy check rejects a dart while an earlier one is still awaited, for example a
            // timer tick during keyboard entry.
            if (_game == null || _game.IsGameOver || _busy || _game.CurrentPlayer.HasFinished) return;
            _busy = true;
            try
            {
                // The thrower is captured before recording, because the current player changes
                // once the turn passes.
                var thrower = _game.CurrentPlayer;
                // The turn passes only when RecordThrow returns true, the leg is not over, and the
                // thrower has no darts left.
                if (await _game.RecordThrow(text, simulateAim) && !_game.IsGameOver && thrower.ArrowCount == 0)
                {
                    await _game.SetNextPlayer();
                    // The incoming player's visit score starts at 0.
                    _game.CurrentPlayer.CurrentVisitScore = 0;
                    DartGameDisplay.ClearNextPlayer(_game.CurrentPlayer);
                    DartGameDisplay.ShowScoreboardFromPlayer(_game.CurrentPlayer);
                    lblCheckout.Text = "Checkout: " + _game.CurrentPlayer.Checkout;
                    lblCommentary.Text = Commentary(thrower);
                }
            }
            finally
            {
                // Clearing the flag in finally keeps one failed dart from blocking all later
                // throws.
                _busy = false;
            }
        }

        private string Commentary(Player thrower)
        {
            var throws = thrower.GetLastVisitThrows().Select(t => t.DisplayTh).ToList();
            // Each player's name is mapped to GameType minus Score.
            var scores = _game.Players.ToDictionary(p => p.Name, p => _game.GameType - p.Score);
            string line = CommentaryMaker.GenerateThrowCommentary(thrower.Name, throws, scores);
            // Keeps the text after the first '|' and drops "Switching to ". With no '|', IndexOf
            // gives -1 and the whole line is kept.
            line = line.Substring(line.IndexOf('|') + 1).Replace("Switching to ", "");
            return $"{line}  Next: {_game.CurrentPlayer.Name}{_game.AnnounceRank()}";
        }

        /// <summary>
        /// Shows the player list row, the scoreboard and the checkout hint after each dart.
        /// </summary>
        public void DisplayNewScore(Player player)
        {
            // The list row is updated without awaiting. Its checkout hint follows the match's
            // double-out setting.
            DartGame.FireAndForget(lvPlayers.UpdateOrAddPlayerRowAsync(player,
                (score, bestThrowsIfNone) => StringExtensions.CalculateCheckout(score, bestThrowsIfNone, _game.CheckoutWithDouble)));
            DartGameDisplay.ShowScoreboardFromPlayer(player);
            lblCheckout.Text = "Checkout: " + player.Checkout;
        }

        /// <summary>
        /// Saves the finished leg; the match goes on with the next leg until a player reaches
        /// first-to-N.
        /// </summary>
        public async Task GameOver(Dictionary<string, Dictionary<int, int>> scores)
        {
            var winner = _game.GetPlayer(_game.WinnerName);
            // Now counts the leg just finished; leg 1 is the match's first.
            _legNumber++;
            bool matchWon = winner.WonLegs >= _game.FirstToN;
            // With first-to 3, for example, leg 1 is "WIN First", later legs are "WIN after", and
            // the leg giving the winner 3 is "WIN Final". When the first leg also wins the match,
            // both markers are written. LoadMatches lists matches from a "WIN First" leg through a
            // "WIN Final" leg.
            string notes = matchWon ? (_legNumber == 1 ? "WIN First WIN Final" : "WIN Final") : (_legNumber == 1 ? "WIN First" : "WIN after");

            // The returned id is kept so SaveChart can attach a chart to this leg.
            _lastGameId = GameRepository.InsertGame(_gameTypeText, winner.Name, winner.GetStringLastVisitThrows(),
                winner.ValidThrowsCount(), notes, _legNumber, _game.Players);
            GameRepository.SavePlayerStats(_game.Players, scores);
            LoadGamesList(null, null);

            if (!matchWon)
            {
                // Clearing IsGameOver and resetting the scores lets the same match continue with
                // the next leg.
                _game.IsGameOver = false;
                foreach (var player in _game.Players)
                    _game.ResetScores(player);
                DartGameDisplay.PrepareNewLeg();
                lblCommentary.Text = $"{winner.Name} wins leg {_legNumber} ({winner.WonLegs} of {_game.FirstToN}).";
            }
            else
            {
                _simTimer.Stop();
                // The runner-up total is the highest WonLegs among the other players, or 0 when
                // there is only one player.
                lblCommentary.Text = $"{winner.Name} wins the match {winner.WonLegs} legs to {_game.Players.Where(p => p != winner).Select(p => p.WonLegs).DefaultIfEmpty(0).Max()}!";
                await DartGameDisplay.WinDisplay(winner);
            }
        }

        /// <summary>
        /// A new leg begins with this player.
        /// </summary>
        public void StartPlayerChanged(Player player)
        {
            ResetPlayerRows();
            DartGameDisplay.ShowScoreboardFromPlayer(player);
            lblCheckout.Text = "Checkout:";
        }

        public void SetFadeTimer(Label label, int steps)
        {
            // One fade helper is created per label and reused on later calls.
            if (!_fades.TryGetValue(label, out var fade))
                _fades[label] = fade = new HybridFadeHelper(new[] { label });
            fade.FadeBrightness(label.BackColor, ThemeSettings.Get("SB_SEL_FORE"), steps);
        }

        /// <summary>
        /// Each row holds the name, the score and three empty cells for later updates.
        /// </summary>
        private void ResetPlayerRows()
        {
            lvPlayers.Items.Clear();
            foreach (var player in _game.Players)
            {
                var item = new ListViewItem(player.Name);
                item.SubItems.Add(player.Score.ToString());
                item.SubItems.Add("");
                item.SubItems.Add("");
                item.SubItems.Add("");
                lvPlayers.Items.Add(item);
            }
        }

        private void lvPlayers_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Toggles on every click, as in the games list.
            _playerSortOrder = _playerSortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
            lvPlayers.ListViewItemSorter = new MyListViewComparer(e.Column, _playerSortOrder);
            lvPlayers.Sort();
        }

        private void btnPause_Click(object sender, EventArgs e)
        {
            if (_game == null) return;
            _game.IsPaused = !_game.IsPaused;
            btnPause.Text = _game.IsPaused ? "Resume" : "Pause";
        }

        private void vScrollBoard_Scroll(object sender, ScrollEventArgs e)
        {
            DartGameDisplay.ShowScoreboardFromIndex(e.NewValue, false);
        }

        #endregion

        #region Charts

        private void ApplyChartSwitches()
        {
            if (_game == null) return;
            _game.ChartVisitRoundsEnabled = mnuChartVisitRounds.Checked;
            _game.ChartVisitThrowsEnabled = mnuChartVisitThrows.Checked;
            _game._chartPEnabled = mnuChartRemaining.Checked;
            _game._chartfrmEnabled = mnuChartHighVisits.Checked;
            _game._scottplotEnabled = mnuChartLegProgress.Checked;
        }

        private void ChartSwitch_CheckedChanged(object sender, EventArgs e)
        {
            ApplyChartSwitches();
        }

        /// <summary>
        /// Stores a leg-progress chart; gameId -1 means the last leg saved in this match.
        /// </summary>
        public void SaveChart(Dictionary<string, List<int>> data, int target, int gameId)
        {
            // -1 stands for the last leg saved in this match. Nothing is stored before the first
            // leg is saved or when there is no data.
            int id = gameId == -1 ? _lastGameId : gameId;
            if (id < 0 || data == null) return;
            string name = GameRepository.InsertChartData(id, target, data);
            lblStatus.Text = $"Chart '{name}' saved for game {id}.";
        }

        #endregion
    }
}

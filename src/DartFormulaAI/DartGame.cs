/*
 * Runs an x01 darts match: it holds the player list, turn order, per-leg and whole-match counts of
 * high visits, and the chart windows that show them. A throw enters through RecordThrow, which can
 * first turn an aimed target into a simulated landing. ProcessLandedThrow then turns the notation
 * into points, and AddScore applies the win, bust or normal rule and refreshes the display and
 * charts. SetNextPlayer files the outgoing visit under a height bucket and rotates the turn. A
 * checkout calls PrepareNextLeg, which hands a copy of the leg's counts to the owner form and sets
 * up the next leg only if IsGameOver has been cleared meanwhile. NewGame must run after Players is
 * filled, and InitLegStat must run before a leg ends while the leg plot is enabled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DartFormulaAI
{
    public class DartGame
    {
        private static readonly Random s_rng = new Random();
        /// <summary>
        /// Turn order is the order of this list; every index into it is taken modulo Players.Count.
        /// </summary>
        public List<Player> Players = new List<Player>();
        /// <summary>
        /// The leg-history plot is only drawn when this is greater than SmallestFirstToN.
        /// </summary>
        public int FirstToN { get; set; }
        public int SmallestFirstToN { get; set; } = 1;

        /// <summary>
        /// Chart windows are created on first use and set back to null by their own FormClosed
        /// handlers, so the next call builds a fresh window.
        /// </summary>
        private frmChartVisitHights? _chartfrm = null;
        private frmScottPlot? _scottplot = null;
        private frmPSChart? _pschart = null;
        private ChartPS2? _chartps2 = null;
        private frmColChartP? _chartP = null;
        private Point? _chartPLoc;
        private Size? _chartPSize;

        /// <summary>
        /// Window bounds are loaded from application settings in the constructor and written back
        /// when the matching window closes: Ch1 is the leg plot and Ch2 is the visit-height chart.
        /// </summary>
        private Point? _scottLastLoc = null;
        private Point? _chartLastLoc = null;
        private Size? _scottLastSize = null;
        private Size? _chartLastSize = null;

        private Form _Owner;
        /// <summary>
        /// These are static, so every DartGame instance shares them, and each constructor replaces
        /// them. gameScores counts each player's high visits per height bucket for the current leg
        /// only and is cleared when a new leg starts.
        /// </summary>
        private static Dictionary<string, Dictionary<int, int>> gameScores;
        /// <summary>
        /// Same buckets as gameScores, but counted across the whole match; only NewGame clears it.
        /// </summary>
        private static Dictionary<string, Dictionary<int, int>> gameAccuScores;
        /// <summary>
        /// Per player name, the player's won-leg total is appended once per finished leg; it exists
        /// only after InitLegStat has run.
        /// </summary>
        private static Dictionary<string, List<int>> LegScores;

        private int _GameType = 501;
        public string WinnerName { get; set; } = string.Empty;
        /// <summary>
        /// Scratch player handed to the per-dart chart; it carries the current player's name and a
        /// copy of their throws for the visit being drawn.
        /// </summary>
        internal Player player_data = new Player("data", 0);
        private Dictionary<string, List<int>> _psChartData;

        /// <summary>
        /// Keeps the owning form for the display callbacks and casts it to Form1 later, so the
        /// owner must be a Form1. _CurrentPlayer is assigned directly, which skips the setter's
        /// name sync.
        /// </summary>
        public DartGame(Form owner, int GameVar, List<string> playNames, Player currPlayer)
        {
            _Owner = owner;
            GameType = GameVar;
            _CurrentPlayer = currPlayer;

            if (player_data == null && currPlayer != null)
            {
                player_data = new Player(currPlayer.Name, 0);
            }
            else if (player_data != null)
            {
                player_data.Name = "data";
            }
            else
            {
                player_data = new Player("data", 0);
            }

            // Restores the last window bounds of the three persisted charts (Ch1 leg plot, Ch2
            // heights chart, Ch3 column chart).
            _scottLastLoc = DartFormulaAI.Properties.Settings.Default.frmCh1Pos;
            _scottLastSize = DartFormulaAI.Properties.Settings.Default.frmCh1Size;
            _chartLastLoc = DartFormulaAI.Properties.Settings.Default.frmCh2Pos;
            _chartLastSize = DartFormulaAI.Properties.Settings.Default.frmCh2Size;
            _chartPLoc = DartFormulaAI.Properties.Settings.Default.frmCh3Pos;
            _chartPSize = DartFormulaAI.Properties.Settings.Default.frmCh3Size;

            // Replacing the static dictionaries drops any counts held for an earlier game
            // instance.
            gameScores = new Dictionary<string, Dictionary<int, int>>();
            gameAccuScores = new Dictionary<string, Dictionary<int, int>>();
        }

        public int GameType
        {
            get { return _GameType; }
            set { _GameType = value; }
        }

        #region Game Initialization

        /// <summary>
        /// Starts true, and NewGame clears it. PrepareNextLeg sets it true again, and the next leg
        /// is only prepared if something clears it while the owner's GameOver is awaited.
        /// </summary>
        public bool IsGameOver
        {
            get { return _IsGameOver; }
            set
            {
                _IsGameOver = value;
            }
        }

        private bool _IsGameOver = true;
        /// <summary>
        /// Counts turns taken since the leg's start player; the next player is (_startPlayerIndex +
        /// _playerIndex) % Players.Count.
        /// </summary>
        private int _playerIndex = 1;
        /// <summary>
        /// Leg number within the match, passed to the heights chart as its Leg; it grows by one
        /// each time a new leg is set up.
        /// </summary>
        private int GameN = 1;

        public string StartPlayerName { get; set; } = string.Empty;

        public bool CheckoutWithDouble { get; set; }

        internal bool ChartVisitRoundsEnabled { get; set; }
        internal bool ChartVisitThrowsEnabled { get; set; }
        internal bool _chartPEnabled { get; set; } = false;
        internal bool _chartfrmEnabled { get; set; } = false;
        internal bool _scottplotEnabled { get; set; } = false;

        public int Legs { get; set; } = 1;

        /// <summary>
        /// Round counter: it rises when play returns to the leg's start player and is reset to 1 at
        /// the end of a leg.
        /// </summary>
        private int _Visit = 0;

        public int Visit
        {
            get { return _Visit; }
            set { _Visit = value; }
        }

        private Player _CurrentPlayer;
        public bool IsPaused { get; set; }

        /// <summary>
        /// Setting the current player also renames player_data, so the per-dart chart labels its
        /// data with the right name.
        /// </summary>
        public Player CurrentPlayer
        {
            get { return _CurrentPlayer; }
            set
            {
                _CurrentPlayer = value;
                if (player_data != null && _CurrentPlayer != null)
                {
                    player_data.Name = _CurrentPlayer.Name;
                }
            }
        }
        private int _startPlayerIndex = 0;

        /// <summary>
        /// Players[0] throws when the list is empty. Neither LegScores nor player scores are reset
        /// here: ResetScores and InitLegStat cover those.
        /// </summary>
        public void NewGame()
        {
            GameN = 1;
            gameScores.Clear();
            gameAccuScores.Clear();
            Visit = 1;
            _psChartData = null;

            if (player_data != null)
            {
                player_data.CurrentVisitScore = 0;
            }

            _startPlayerIndex = 0;
            _playerIndex = 0;
            CurrentPlayer = Players[0];
            StartPlayerName = CurrentPlayer.Name;
            // Moving the index to 1 makes the first SetNextPlayer pick the player after the start
            // player.
            _playerIndex += 1;
            IsGameOver = false;
        }

        /// <summary>
        /// Returns the first player whose name matches exactly, or null when none does.
        /// </summary>
        public Player GetPlayer(string name)
        {
            return Players.Find(p => p.Name == name);
        }

        /// <summary>
        /// Uses Dictionary.Add, so two players with the same name throw ArgumentException. Each
        /// player gets an empty list that PrepareNextLeg appends to.
        /// </summary>
        public void InitLegStat()
        {
            LegScores = new Dictionary<string, List<int>>();
            foreach (var player in Players)
            {
                LegScores.Add(player.Name, new List<int>());
                LegScores[player.Name].Clear();
            }
        }

        /// <summary>
        /// Returns the live per-leg dictionary rather than a copy, so the caller sees later updates
        /// and clears.
        /// </summary>
        public Dictionary<string, Dictionary<int, int>> GetChart
        {
            get { return gameScores; }
        }

        #endregion Game Initialization

        #region Game Play

        private Task TestFireAndForget()
        {
            int x = 0;
            for (int i = 0; i < 10000; i++)
            {
                x++;
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Order matters: the outgoing player's visit is filed under a height bucket before
        /// CurrentPlayer changes. Example with 3 players, start index 1 and _playerIndex 2:
        /// newIndex = (1+2)%3 = 0, and the index becomes 3.
        /// </summary>
        public async Task SetNextPlayer()
        {
            await CheckHeightsScore();

            // ShowHeightsPlot does all its work synchronously and returns a completed task, so the
            // heights chart is updated on the calling thread before FireAndForget receives the
            // task.
            if (_chartfrmEnabled)
            {
                //create task and fire and forget
                FireAndForget(ShowHeightsPlot());
            }

            int newIndex = (_startPlayerIndex + _playerIndex) % Players.Count;
            CurrentPlayer = Players[newIndex];
            // The incoming player gets a full visit of three darts; AddScore lowers this by one
            // after each scoring dart.
            CurrentPlayer.ArrowCount = 3;
            _playerIndex += 1;

            // Reaching the start player again means every player has had a visit in this round, so
            // the round counter moves on and each player's current visit total is appended to the
            // round chart.
            if (newIndex == _startPlayerIndex)
            {
                _Visit += 1;

                if (ChartVisitRoundsEnabled)
                {
                    // The chart receives a copy so later appends to _psChartData do not change data
                    // it already holds.
                    var d = DeepCopyHelper.Deep2Copy(GetPSChart()) ?? new Dictionary<string, List<int>>();
                    ShowPChart(d);
                }
            }

            // Resetting player_data makes the per-dart chart start a fresh visit for the incoming
            // player.
            if (ChartVisitThrowsEnabled)
            {
                player_data.Name = CurrentPlayer.Name;
                player_data.CurrentVisitScore = 0;
            }
        }

        /// <summary>
        /// Writes one line per entry, shaped as name, colon, then each value in brackets joined by
        /// commas. Example: Ann with [60, 45] becomes "Ann:[60],[45]", an empty list gives
        /// "Ann:[]", and a null dictionary gives an empty string.
        /// </summary>
        private string MySerializePlayer(Dictionary<string, List<int>>? _data)
        {
            if (_data is not null)
            {
                var sb = new System.Text.StringBuilder();
                foreach (var kvp in _data)
                {
                    var list = kvp.Value;
                    sb.Append(kvp.Key).Append(":[");
                    for (int i = 0; i < list.Count; i++)
                    {
                        sb.Append(list[i]);
                        if (i < list.Count - 1)
                            sb.Append("],[");
                    }
                    sb.AppendLine("]");
                }
                return sb.ToString();
            }
            return string.Empty;
        }

        /// <summary>
        /// Visits under 90 are ignored; otherwise the visit is filed under the nearest of the five
        /// heights. Example: for 129 the distances are 29, 9, 11, 31 and 51, so it goes to 120. For
        /// 130, 120 and 140 tie, and the stable OrderBy keeps 120.
        /// </summary>
        private Task CheckHeightsScore()
        {
            if (CurrentPlayer == null || CurrentPlayer.CurrentVisitScore < 90)
            {
                return Task.CompletedTask;
            }

            var heights = new int[] { 100, 120, 140, 160, 180 };
            var mappedHeight = heights.OrderBy(h => Math.Abs(h - CurrentPlayer.CurrentVisitScore)).First();
            return RecordScore(mappedHeight);
        }

        /// <summary>
        /// Increments both the per-leg and the whole-match count. A new player is seeded with all
        /// five buckets at zero, so charts show every height even before it is hit.
        /// </summary>
        private Task RecordScore(int scoreType)
        {
            if (!gameScores.ContainsKey(CurrentPlayer.Name))
            {
                gameScores[CurrentPlayer.Name] = new Dictionary<int, int>
                {
                    { 100, 0 },
                    { 120, 0 },
                    { 140, 0 },
                    { 160, 0 },
                    { 180, 0 }
                };
            }

            // Only reached for a bucket outside the five seeded heights.
            if (!gameScores[CurrentPlayer.Name].ContainsKey(scoreType))
            {
                gameScores[CurrentPlayer.Name][scoreType] = 0;
            }

            gameScores[CurrentPlayer.Name][scoreType]++;

            if (!gameAccuScores.ContainsKey(CurrentPlayer.Name))
            {
                gameAccuScores[CurrentPlayer.Name] = new Dictionary<int, int>
                {
                    { 100, 0 },
                    { 120, 0 },
                    { 140, 0 },
                    { 160, 0 },
                    { 180, 0 }
                };
            }

            if (!gameAccuScores[CurrentPlayer.Name].ContainsKey(scoreType))
            {
                gameAccuScores[CurrentPlayer.Name][scoreType] = 0;
            }

            gameAccuScores[CurrentPlayer.Name][scoreType]++;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Parses the integer before the first pipe: "12|Bull" yields 12. A missing pipe, a pipe at
        /// position 0, or non-numeric text returns false with number set to 0.
        /// </summary>
        private static bool TryGetNumberBeforePipe(string input, out int number)
        {
            number = 0;

            if (string.IsNullOrEmpty(input))
                return false;

            int pipeIndex = input.IndexOf('|');
            if (pipeIndex <= 0)
                return false;

            string numberPart = input.Substring(0, pipeIndex);
            return int.TryParse(numberPart, out number);
        }

        /// <summary>
        /// Returns a sentence fragment describing the current player's standing. Players are
        /// ordered by remaining score, ascending, so fewer points left ranks higher.
        /// </summary>
        public string AnnounceRank()
        {
            // Examples: 1 gives "1st", 22 gives "22nd", and 11, 12, 13 and 113 all take "th"
            // because the last two digits are checked first.
            string GetOrdinal(int number)
            {
                if (number <= 0) return number.ToString();
                switch (number % 100)
                {
                    case 11:
                    case 12:
                    case 13:
                        return number + "th";
                }
                switch (number % 10)
                {
                    case 1:
                        return number + "st";
                    case 2:
                        return number + "nd";
                    case 3:
                        return number + "rd";
                    default:
                        return number + "th";
                }
            }

            if (Players == null || !Players.Any() || CurrentPlayer is null)
                return string.Empty;
            var sorted = Players.OrderBy(p => p.Score).ToList();
            var scores = sorted.Select(p => p.Score).ToList();
            var ranks = scores.RankByIncrease();
            // Ranks are listed in the same order as sorted, so the current player's index in
            // sorted picks their rank.
            int idx = sorted.IndexOf(CurrentPlayer);
            int position = ranks[idx];

            // A rank outside 1 to the player count gets a plain numeric phrase with no ordinal.
            if (position <= 0 || position > sorted.Count)
                return $" and is in position {position} with {CurrentPlayer.Score} points.";

            var tied = sorted
                .Where(p => p.Score == CurrentPlayer.Score && !ReferenceEquals(p, CurrentPlayer))
                .Select(p => p.Name)
                .ToList();

            // Over six tied players are reported by count only; with one to six, their names are
            // listed.
            if (tied.Count > 6)
            {
                return position switch
                {
                    1 => $" and is tied for first place with {tied.Count} others at {CurrentPlayer.Score} points.",
                    2 => $" and is tied for second place with {tied.Count} others at {CurrentPlayer.Score} points.",
                    3 => $" and is tied for third place with {tied.Count} others at {CurrentPlayer.Score} points.",
                    _ => $" and is tied for position {position} with {tied.Count} others at {CurrentPlayer.Score} points."
                };
            }
            else if (tied.Count > 0)
            {
                // Example: three tied names A, B and C become "A, B and C", and two become "A and
                // B".
                string namesText = tied.Count > 2
                    ? string.Join(", ", tied.Take(tied.Count - 1)) + " and " + tied.Last()
                    : string.Join(" and ", tied);

                return position switch
                {
                    1 => $" and is tied for first place with {namesText} at {CurrentPlayer.Score} points.",
                    2 => $" and is tied for second place with {namesText} at {CurrentPlayer.Score} points.",
                    3 => $" and is tied for third place with {namesText} at {CurrentPlayer.Score} points.",
                    _ => $" and is tied for position {position} with {namesText} at {CurrentPlayer.Score} points."
                };
            }
            else
            {
                return
                    $" and is in {GetOrdinal(position)} place with {CurrentPlayer.Score} points.";
            }
        }

        /// <summary>
        /// Returns the text after the first pipe: "12|Bull" yields "Bull". A missing pipe or a
        /// trailing pipe gives an empty string.
        /// </summary>
        private static string GetLabelAfterPipe(string input)
        {
            if (string.IsNullOrEmpty(input))
                return string.Empty;

            int pipeIndex = input.IndexOf('|');
            if (pipeIndex < 0 || pipeIndex == input.Length - 1)
                return string.Empty; // No pipe or nothing after it

            return input.Substring(pipeIndex + 1);
        }

        #endregion Game Play

        /// <summary>
        /// Records a throw either from an AI or human player.
        /// </summary>
        public async Task<bool> RecordThrow(string score, bool simulateAim = false)
        {
            if (string.IsNullOrWhiteSpace(score))
                return false;

            // Upper-casing lets input such as "t20" match the same notation as "T20".
            string userThrow = score.Trim().ToUpperInvariant();

            // With simulateAim, the text is the target. PlayerTraining.PlayGame first runs on the
            // player's Sim settings, passed by ref so they can be replaced, and ThrowSimulator
            // then turns the target into the segment that was hit.
            if (simulateAim)
            {
                string landed;

                try
                {
                    var player = CurrentPlayer;
                    PlayerTraining.PlayGame(ref player.Sim, 100, false);
                    landed = ThrowSimulator.SimulateThrow(userThrow, player.Sim.stdDevMm, player.Sim.biasAngleDeg,
                        player.Sim.biasRadiusMm, player.Sim.rnd);
                }
                catch
                {
                    // Any failure while simulating returns false, and no score is recorded.
                    return false;
                }

                return await ProcessLandedThrow(landed);
            }
            else
            {
                return await ProcessLandedThrow(userThrow);
            }
        }

        /// <summary>
        /// Notation: SB is 25, DB is 50, "0" is a miss, and a T, D or S prefix multiplies the
        /// number after it by 3, 2 or 1. Examples: T20 gives 60, D16 gives 32, S5 gives 5.
        /// </summary>
        private async Task<bool> ProcessLandedThrow(string s)
        {
            if (string.IsNullOrWhiteSpace(s))
                return false;

            string landed = s.Trim().ToUpperInvariant();
            int score = 0;

            try
            {
                // The bull codes are tested before the letter prefixes, because "SB" and "DB"
                // would otherwise fail the number parse and be reported as unrecognized.
                if (landed == "SB")
                    score = 25;
                else if (landed == "DB")
                    score = 50;
                else if (landed == "0")
                    score = 0;
                else if (landed.StartsWith("T") && int.TryParse(landed.Substring(1), out int t))
                    score = t * 3;
                else if (landed.StartsWith("D") && int.TryParse(landed.Substring(1), out int d))
                    score = d * 2;
                else if (landed.StartsWith("S") && int.TryParse(landed.Substring(1), out int sVal))
                    score = sVal;
                else
                {
                    // Unknown notation shows an error box and returns false without changing any
                    // score.
                    MessageBox.Show($"Warning: Unrecognized throw '{landed}'", "Dart 2026", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return false;
                }

                // Exceptions raised while applying the score, including from display and chart
                // updates, are caught below and shown in a message box.
                await AddScore(landed, score);
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Error processing throw '{landed}': {ex.Message}", "Dart 2026", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// There are three outcomes. Reaching exactly zero wins when no double-out is required or
        /// the dart is DB or D1 to D20, and busts otherwise. Going below zero, or below 2 under
        /// double-out, busts. Anything else is subtracted normally.
        /// </summary>
        public async Task AddScore(string s, int score)
        {
            if (CurrentPlayer.Score - score == 0)
            {
                if (!CheckoutWithDouble
                    || s == "DB"
                    || (s.Length > 1 && s[0] == 'D' && int.TryParse(s.Substring(1), out int n1) && n1 >= 1 && n1 <= 20)
                   )
                {
                    WinnerName = CurrentPlayer.Name;

                    CurrentPlayer.Throws.Add(new ThrowRecord(s, true));

                    // The visit is padded with "-" records up to three darts. A win with the first
                    // dart, when ArrowCount is still 3, adds two dashes; a win with the last dart
                    // adds none.
                    if (CurrentPlayer.ArrowCount == 2)
                    {
                        CurrentPlayer.Throws.Add(new ThrowRecord("-", true));
                    }
                    else if (CurrentPlayer.ArrowCount == 3)
                    {
                        CurrentPlayer.Throws.Add(new ThrowRecord("-", true));
                        CurrentPlayer.Throws.Add(new ThrowRecord("-", true));
                    }

                    CurrentPlayer.Score = 0;
                    CurrentPlayer.CurrentVisitScore += score;
                    // The round chart gets the winning visit total straight away, because it would
                    // otherwise only receive totals when a round completes.
                    if (_pschart != null && !_pschart.Disposing)
                    {
                        _pschart.AddWinnerScore(CurrentPlayer.Name, CurrentPlayer.CurrentVisitScore);
                    }

                    if (ChartVisitThrowsEnabled)
                    {
                        player_data.Throws = CurrentPlayer.Throws.ToList();
                        ShowChartPS2(player_data, false, true);
                    }

                    if (_chartPEnabled)
                    {
                        ShowColChartP(Players);
                    }

                    if (CurrentPlayer.CurrentVisitScore > CurrentPlayer.MaxVisitScore)
                    {
                        CurrentPlayer.MaxVisitScore = CurrentPlayer.CurrentVisitScore;
                    }

                    CurrentPlayer.TryThrow = s;
                    CurrentPlayer.WonLegs++;
                    CurrentPlayer.Checkout = "WIN!";
                    await DartGameDisplay.AddUpdate(CurrentPlayer.Name, CurrentPlayer.Score, s,
                        CurrentPlayer.CurrentVisitScore, CurrentPlayer.Checkout, CurrentPlayer.WonLegs);
                    ((Form1)_Owner).DisplayNewScore(CurrentPlayer);
                    await PrepareNextLeg();
                }
                else
                {
                    // On a bust the remaining score is not reduced here. The chart receives only
                    // the busting dart, recorded with false, where scoring darts use true.
                    CurrentPlayer.TryThrow = "#";
                    if (ChartVisitThrowsEnabled)
                    {
                        player_data.Throws = new List<ThrowRecord> { new ThrowRecord(s, false) };
                        ShowChartPS2(player_data, false, false);
                    }

                    CurrentPlayer.ResetThrowsDueToBust(s);
                    DartGameDisplay.AddUpdate(CurrentPlayer.Name, CurrentPlayer.Score, s + "#",
                        CurrentPlayer.CurrentVisitScore, CurrentPlayer.Checkout, CurrentPlayer.WonLegs);
                    ((Form1)_Owner).DisplayNewScore(CurrentPlayer);
                }
            }
            else if ((CheckoutWithDouble && (CurrentPlayer.Score - score < 2))
                     || (!CheckoutWithDouble && (CurrentPlayer.Score - score < 0))
                    )
            {
                CurrentPlayer.TryThrow = "#";
                if (ChartVisitThrowsEnabled)
                {
                    player_data.Throws = new List<ThrowRecord> { new ThrowRecord(s, false) };
                    ShowChartPS2(player_data, false, false);
                }

                CurrentPlayer.ResetThrowsDueToBust(s);
                DartGameDisplay.AddUpdate(CurrentPlayer.Name, CurrentPlayer.Score, s + "#",
                    CurrentPlayer.CurrentVisitScore, CurrentPlayer.Checkout, CurrentPlayer.WonLegs);
                ((Form1)_Owner).DisplayNewScore(CurrentPlayer);
            }
            else
            {
                // Example: 501 remaining and T20 leaves 441, and the visit total rises by 60.
                CurrentPlayer.Score -= score;
                CurrentPlayer.CurrentVisitScore += score;

                if (CurrentPlayer.CurrentVisitScore > CurrentPlayer.MaxVisitScore)
                {
                    CurrentPlayer.MaxVisitScore = CurrentPlayer.CurrentVisitScore;
                }

                CurrentPlayer.Throws.Add(new ThrowRecord(s, true));

                if (ChartVisitThrowsEnabled)
                {
                    player_data.Throws = CurrentPlayer.Throws.ToList();
                    // True only when this dart is the sole recorded throw and the visit total
                    // equals it, which tells the chart to start a new visit.
                    var shouldArrowReset = CurrentPlayer.Throws.Count == 1 && CurrentPlayer.CurrentVisitScore == score;
                    ShowChartPS2(player_data, shouldArrowReset, false);
                }

                if (_chartPEnabled)
                {
                    ShowColChartP(Players);
                }

                CurrentPlayer.TryThrow = s;
                CurrentPlayer.CalculateCheckout();
                DartGameDisplay.AddUpdate(CurrentPlayer.Name, CurrentPlayer.Score, s, CurrentPlayer.CurrentVisitScore,
                    CurrentPlayer.Checkout, CurrentPlayer.WonLegs);
                ((Form1)_Owner).DisplayNewScore(CurrentPlayer);
                // Only scoring darts use up an arrow here; win and bust branches leave ArrowCount
                // as it is.
                CurrentPlayer.ArrowCount--;
            }
        }

        /// <summary>
        /// ConfigureAwait(false) lets the catch run without returning to the UI thread; the
        /// exception is only written to the console.
        /// </summary>
        internal static async Task ObserveFaults(Task t)
        {
            try { await t.ConfigureAwait(false); }
            catch (Exception ex) { Console.WriteLine($"Unhandled exception in fire-and-forget task: {ex}"); }
        }
        /// <summary>
        /// The task is observed by ObserveFaults so its exceptions are written to the console
        /// rather than lost.
        /// </summary>
        public static void FireAndForget(Task task) => ObserveFaults(task);

        /// <summary>
        /// Closes a won leg in a fixed order: zero the winner, record hits for every player, mark
        /// the game over, hand the counts to the owner, update the leg plot, and then set up the
        /// next leg if play goes on.
        /// </summary>
        private async Task PrepareNextLeg()
        {
            CurrentPlayer.Score =
                0; //this is needed to correctly compute the score for the game because we actually subtract the darts to compute the new score of the player.
            CurrentPlayer.CurrentVisitScore = 0;

            foreach (var player in Players)
            {
                player.RecordHitFromThrows();
            }

            _IsGameOver = true;
            _Visit = 1;

            // The owner receives a snapshot, so gameScores.Clear() below does not empty the data
            // it keeps.
            var deepCopiedScores = DeepCopyHelper.Deep2Copy(gameScores);
            if (deepCopiedScores == null)
            {
                deepCopiedScores = new Dictionary<string, Dictionary<int, int>>();
            }

            await ((Form1)_Owner).GameOver(deepCopiedScores);
            
            // Requires InitLegStat, because LegScores is indexed by player name. WonLegs is
            // cumulative, so after three legs a player's list reads, for example, [1, 1, 2].
            if (_scottplotEnabled && FirstToN > SmallestFirstToN)
            {
                foreach (var player in Players)
                {
                    LegScores[player.Name].Add(player.WonLegs);
                }

                var deepList = DeepCopyHelper.Deep2Copy(LegScores);
                if (deepList != null)
                {
                    ShowScottPlot(FirstToN, deepList, true);
                }
            }

            // The next leg is set up only if IsGameOver was cleared while the owner's GameOver was
            // being awaited.
            if (!_IsGameOver)
            {
                foreach (var player in Players)
                {
                    player.Checkout = string.Empty;
                    player.Sim.stdDevMm = 8.0; // Reset standard deviation for each player
                }

                // The start player rotates each leg: with three players, start index 0 becomes 1,
                // then 2, then 0.
                _startPlayerIndex = (_startPlayerIndex + 1) % Players.Count;

                _playerIndex = 0;
                CurrentPlayer = Players[(_startPlayerIndex + _playerIndex) % Players.Count];
                // As in NewGame, the index points past the start player, so SetNextPlayer picks
                // the following player.
                _playerIndex++;
                StartPlayerName = CurrentPlayer.Name;
                ((Form1)_Owner).StartPlayerChanged(CurrentPlayer);
                // Only per-leg counts are cleared; gameAccuScores keeps the whole-match totals.
                gameScores.Clear();
                GameN++;
            }
        }


        /// <summary>
        /// Charts the whole-match height counts and does nothing while no player has a visit of 90
        /// or more. The window is built once with its saved bounds, and later calls only replace
        /// its data.
        /// </summary>
        private Task ShowHeightsPlot()
        {
            var deepCopiedScores = DeepCopyHelper.Deep2Copy(gameAccuScores);
            if (deepCopiedScores == null || deepCopiedScores.Count == 0)
            {
                return Task.CompletedTask;
            }

            if (_chartfrm == null)
            {
                _chartfrm = new frmChartVisitHights();

                if (_chartLastLoc != null)
                {
                    _chartfrm.StartPosition = FormStartPosition.Manual;
                    _chartfrm.Location = (Point)_chartLastLoc;
                    _chartfrm.Size = (Size)_chartLastSize;
                }

                _chartfrm.Owner = _Owner;
                // Saving the bounds on close lets the next window open where this one was; nulling
                // the field makes the next call create a new form.
                _chartfrm.FormClosed += (s, e) =>
                {
                    _chartLastLoc = _chartfrm.Location;
                    _chartLastSize = _chartfrm.Size;

                    DartFormulaAI.Properties.Settings.Default.frmCh2Pos = (Point)_chartLastLoc;
                    DartFormulaAI.Properties.Settings.Default.frmCh2Size = (Size)_chartLastSize;
                    DartFormulaAI.Properties.Settings.Default.Save();

                    _chartfrm.Dispose();
                    _chartfrm = null;
                };
                _chartfrm.Data = deepCopiedScores;
                _chartfrm.Leg = GameN;
                _chartfrm.UpdateChart();
                _chartfrm.Show();
            }
            else if (_chartfrm != null && !_chartfrm.Disposing)
            {
                _chartfrm.Data = deepCopiedScores;
                _chartfrm.Leg = GameN;
                _chartfrm.UpdateChart();
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Each value is copied through its own Clone, so changes to the copy's builders do not
        /// reach the originals.
        /// </summary>
        private Dictionary<string, RleSequenceBuilder> DeepCopy(Dictionary<string, RleSequenceBuilder> original)
        {
            var dictCopy = new Dictionary<string, RleSequenceBuilder>();
            foreach (var kvp in original)
            {
                dictCopy[kvp.Key] = kvp.Value.Clone();
            }

            return dictCopy;
        }

        /// <summary>
        /// The constructor receives the FirstToN property, while the FirstTo shown on the chart
        /// comes from the FirstToLeg argument.
        /// </summary>
        public void ShowScottPlot(int FirstToLeg, Dictionary<string, List<int>> lst, bool EnableAutoSave = true, int gid = -1)
        {
            if (_scottplot == null)
            {
                _scottplot = new frmScottPlot(FirstToN);

                if (_scottLastLoc != null)
                {
                    _scottplot.StartPosition = FormStartPosition.Manual;
                    _scottplot.Location = (Point)_scottLastLoc;
                    _scottplot.Size = (Size)_scottLastSize;
                }

                _scottplot.FormClosed += (s, e) =>
                {
                    _scottLastLoc = _scottplot.Location;
                    _scottLastSize = _scottplot.Size;
                    DartFormulaAI.Properties.Settings.Default.frmCh1Pos = _scottplot.Location;
                    DartFormulaAI.Properties.Settings.Default.frmCh1Size = _scottplot.Size;
                    DartFormulaAI.Properties.Settings.Default.Save();

                    _scottplot.Dispose();
                    _scottplot = null;
                };
                _scottplot.EnableAutoSave = EnableAutoSave;
                // The form is shown before its data is set on first creation; an existing window
                // is brought to the front and redrawn with the new data.
                _scottplot.Show(_Owner);
                _scottplot.FirstTo = FirstToLeg;
                _scottplot.GameID = gid;
                _scottplot.ChartType(0);
                _scottplot.ChartData = lst;
                _scottplot.PlotChart();
            }
            else if (_scottplot != null && !_scottplot.Disposing)
            {
                _scottplot.EnableAutoSave = EnableAutoSave;
                _scottplot.BringToFront();
                _scottplot.FirstTo = FirstToLeg;
                _scottplot.GameID = gid;
                _scottplot.ChartType(0);
                _scottplot.ChartData = lst;
                _scottplot.PlotChart();
            }
        }

        /// <summary>
        /// Appends each player's current visit total to their list on every call and returns the
        /// live dictionary. Example: visits of 60 and then 45 give [60, 45]. NewGame sets it to
        /// null, which restarts the history.
        /// </summary>
        private Dictionary<string, List<int>> GetPSChart()
        {
            if (_psChartData == null)
            {
                _psChartData = new Dictionary<string, List<int>>();
            }

            foreach (var player in Players)
            {
                if (!_psChartData.TryGetValue(player.Name, out var list))
                {
                    list = new List<int>();
                    _psChartData[player.Name] = list;
                }

                list.Add(player.CurrentVisitScore);
            }

            return _psChartData;
        }

        /// <summary>
        /// A new window loads all players from Data, so Data is set first; an existing window
        /// animates to the new values instead.
        /// </summary>
        private void ShowPChart(Dictionary<string, List<int>> dt, int? v = null)
        {
            if (_pschart == null)
            {
                _pschart = new frmPSChart("");

                // Unlike the other charts, this window's bounds are not saved when it closes.
                _pschart.FormClosed += (s, e) =>
                {
                    _pschart.Dispose();
                    _pschart = null;
                };
                _pschart.Data = dt; // Call this BEFORE calling LoadAllPlayers
                _pschart.LoadAllPlayers();
                _pschart.Show(_Owner);
            }
            else if (_pschart != null && !_pschart.Disposing)
            {
                _pschart.Data = dt;
                _pschart.UpdatePlayerScoresAnimated();
                _pschart.BringToFront();
            }
        }

        /// <summary>
        /// Data is only passed when the player has at least one throw. On first creation the method
        /// returns right after Show, so BringToFront runs only for an existing window.
        /// </summary>
        private void ShowChartPS2(Player? player = null, bool isNewGame = false, bool isWinner = false)
        {
            if (_chartps2 == null)
            {
                _chartps2 = new ChartPS2();
                _chartps2.FormClosed += (s, e) =>
                {
                    _chartps2.Dispose();
                    _chartps2 = null;
                };

                if (player != null && player.Throws.Count > 0)
                {
                    _chartps2.SetOrUpdateData(player, isNewGame, isWinner);
                }

                _chartps2.Show(_Owner);
                return;
            }

            if (_chartps2 != null && !_chartps2.Disposing)
            {
                if (player != null && player.Throws.Count > 0)
                {
                    _chartps2.SetOrUpdateData(player, isNewGame, isWinner);
                }

                _chartps2.BringToFront();
            }
        }

        /// <summary>
        /// The saved Ch3 bounds are always applied, since the constructor loaded them from
        /// settings.
        /// </summary>
        private void ShowColChartP(List<Player> players)
        {
            if (_chartP == null)
            {
                _chartP = new frmColChartP();
                _chartP.StartPosition = FormStartPosition.Manual;
                _chartP.Location = (Point)_chartPLoc;
                _chartP.Size = (Size)_chartPSize;

                _chartP.FormClosed += (s, e) =>
                {
                    _chartPLoc = _chartP.Location;
                    _chartPSize = _chartP.Size;

                    DartFormulaAI.Properties.Settings.Default.frmCh3Pos = (Point)_chartPLoc;
                    DartFormulaAI.Properties.Settings.Default.frmCh3Size = (Size)_chartPSize;
                    DartFormulaAI.Properties.Settings.Default.Save();

                    _chartP.Dispose();
                    _chartP = null;
                };
                _chartP.SetData(players);
                _chartP.Show(_Owner);
            }
            else if (_chartP != null && !_chartP.Disposing)
            {
                _chartP.SetData(players);
            }
        }


        /// <summary>
        /// Only drops the reference to the heights chart; the form itself is not closed here.
        /// </summary>
        public void CloseChart()
        {
            _chartfrm = null;
        }

        /// <summary>
        /// Sets the starting score to the game type, for example 501, and starts a full three-dart
        /// visit. WonLegs is left unchanged.
        /// </summary>
        public void ResetScores(Player player)
        {
            player.Score = GameType;
            player.Throws.Clear();
            player.ArrowCount = 3;
            player.CurrentVisitScore = 0;
            player.MaxVisitScore = 0;
        }
    }
}

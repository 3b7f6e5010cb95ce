/*
 * Shows saved legs and complete matches on the history tab and acts on the selected row.
 * LoadGamesList fills the game list and always ends by calling LoadMatches, which rebuilds both
 * the match list and _matches. Picking a game fills its player list, and picking a player there
 * shows that player's throws. Replay, delete and the game chart use SelectedGameId. Match chart
 * and save series use SelectedMatch. Replay reads _matches, so it only knows about matches present
 * at the last reload.
 */
namespace DartFormulaAI
{
    public partial class Form1
    {
        /// <summary>
        /// This is flipped before every sort. Because it starts at Descending, the first column
        /// click sorts ascending.
        /// </summary>
        private SortOrder _gamesSortOrder = SortOrder.Descending;
        /// <summary>
        /// Holds only series whose GameEndID is not -1. btnReplay_Click searches it to count how
        /// many legs are left to replay.
        /// </summary>
        private List<GameRecord> _matches = new List<GameRecord>();

        /// <summary>
        /// Returns -1 when nothing is selected, and callers return on a negative id. The (int)
        /// unboxing matches the Tag that LoadGamesList stores.
        /// </summary>
        private int SelectedGameId => lvGames.SelectedItems.Count > 0 ? (int)lvGames.SelectedItems[0].Tag : -1;

        /// <summary>
        /// Returns null when no match row is selected. The Tag holds the whole GameRecord.
        /// </summary>
        private GameRecord SelectedMatch => lvMatches.SelectedItems.Count > 0 ? (GameRecord)lvMatches.SelectedItems[0].Tag : null;

        /// <summary>
        /// Null bounds go straight to GetGamesE. Only btnLoadGames_Click passes bounds; every other
        /// caller passes null for both.
        /// </summary>
        private void LoadGamesList(int? fromId, int? toId)
        {
            // Redrawing is suspended while all rows are rebuilt, and EndUpdate below resumes it.
            lvGames.BeginUpdate();
            lvGames.Items.Clear();
            foreach (var game in GameHistory.GetGamesE(fromId, toId))
            {
                // The Tag must stay a boxed int, because SelectedGameId casts it back with (int).
                var item = new ListViewItem(game.Index.ToString()) { Tag = game.Index };
                // The stored UTC date is converted to local time before formatting.
                item.SubItems.AddRange(new[] { game.DateUtc.ToLocalTime().ToString("yyyy-MM-dd HH:mm"), game.Type, game.Players.ToString(),
                    game.Winner, game.Throws.ToString(), game.Legs.ToString(), game.Notes });
                lvGames.Items.Add(item);
            }
            lvGames.EndUpdate();
            // Reloading the matches here keeps _matches in step after a delete or a newly saved
            // leg.
            LoadMatches();
        }

        /// <summary>
        /// Lists each complete match: a "WIN First" leg through its "WIN Final" leg.
        /// </summary>
        private void LoadMatches()
        {
            var games = GameRepository.GetGameSeries();
            // The checker runs on the full list before filtering. Rows whose GameEndID is still -1
            // afterwards are dropped.
            new GameSerieChecker().CheckGameSerie(games);
            _matches = games.Where(g => g.GameEndID != -1).ToList();
            lvMatches.Items.Clear();
            foreach (var match in _matches)
            {
                var item = new ListViewItem(match.GameId.ToString()) { Tag = match };
                item.SubItems.AddRange(new[] { match.GameEndID.ToString(), match.GameType, match.Name, match.DatePlayedUTC.ToLocalTime().ToString("yyyy-MM-dd HH:mm") });
                lvMatches.Items.Add(item);
            }
        }

        private void btnLoadGames_Click(object sender, EventArgs e)
        {
            // Text that is empty or not a number becomes null instead of raising an error.
            int? fromId = int.TryParse(txtFromId.Text, out int from) ? from : (int?)null;
            int? toId = int.TryParse(txtToId.Text, out int to) ? to : (int?)null;
            LoadGamesList(fromId, toId);
        }

        private void lvGames_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // The order toggles on every click, whatever the column. Switching to a new column
            // therefore continues the alternation rather than restarting at ascending.
            _gamesSortOrder = _gamesSortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
            lvGames.ListViewItemSorter = new MyListViewComparer(e.Column, _gamesSortOrder);
            lvGames.Sort();
        }

        private void lvGames_SelectedIndexChanged(object sender, EventArgs e)
        {
            int id = SelectedGameId;
            if (id < 0) return;
            // The players and the throws box are both cleared, so nothing from the previously
            // selected game stays on screen.
            lvGamePlayers.Items.Clear();
            txtPlayerThrows.Clear();
            foreach (var player in GameRepository.GetPlayersBX(id))
            {
                var item = new ListViewItem(player.Name);
                item.SubItems.AddRange(new[] { player.Leg.ToString(), player.Score.ToString(), player.ThrowsCount.ToString(),
                    player.LastVisitThrows, player.CheckOut, player.Avg.ToString("0.00") });
                lvGamePlayers.Items.Add(item);
            }
        }

        private void lvGamePlayers_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Both a player and a game must be selected, because the throws are looked up by game
            // id plus player name.
            if (lvGamePlayers.SelectedItems.Count == 0 || SelectedGameId < 0) return;
            var (throws, gameType) = GameRepository.GetGamePlayThrowsB(SelectedGameId, lvGamePlayers.SelectedItems[0].Text);
            // Throws are grouped into visits of three by position: indexes 0–2 form visit 1 and
            // 3–5 form visit 2. Seven throws give three lines, and the last line holds one dart.
            // {v.Key + 1,3} right-aligns the visit number in three characters.
            var visits = throws.Select((t, i) => (t, i)).GroupBy(x => x.i / 3)
                .Select(v => $"{v.Key + 1,3}: {string.Join(", ", v.Select(x => x.t.DisplayTh))}");
            txtPlayerThrows.Text = gameType + Environment.NewLine + string.Join(Environment.NewLine, visits);
        }

        /// <summary>
        /// Replays the selected leg; Next and Prev walk on through the rest of its match.
        /// </summary>
        private void btnReplay_Click(object sender, EventArgs e)
        {
            int id = SelectedGameId;
            if (id < 0) return;
            var (players, info) = GameRepository.GetPlayersB(id);
            if (players.Count == 0)
            {
                MessageBox.Show($"Game {id} has no players to replay.", "Dart 2026", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Finds the match whose id range contains the selected leg. For a match spanning
            // 10..14 with 12 selected, numberOfGames = 14 - 12 + 1 = 3. With no such match, only
            // the one leg is replayed.
            var match = _matches.FirstOrDefault(m => m.GameId <= id && id <= m.GameEndID);
            int numberOfGames = match == null ? 1 : match.GameEndID - id + 1;
            new frmReplay(players, info, numberOfGames).Show(this);
        }

        private void btnDeleteGame_Click(object sender, EventArgs e)
        {
            int id = SelectedGameId;
            if (id < 0) return;
            if (MessageBox.Show($"Delete game {id} from the history?", "Dart 2026", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            // The repository returns the status text. The list is then reloaded without bounds,
            // which also refreshes the matches.
            lblStatus.Text = GameRepository.DeleteGameHist(id);
            LoadGamesList(null, null);
        }

        private void btnGameCharts_Click(object sender, EventArgs e)
        {
            int id = SelectedGameId;
            if (id < 0) return;
            var charts = GameRepository.GetChartsForGame(id);
            if (charts.Count == 0)
            {
                lblStatus.Text = $"No charts saved for game {id}.";
                return;
            }
            // When several charts are stored for the game, the last one in the returned list is
            // shown.
            var chart = charts.Last();
            ShowLegChart(chart.Target, chart.DataJson, id);
            lblStatus.Text = $"{chart.chartName} of game {id}";
        }

        private void btnMatchChart_Click(object sender, EventArgs e)
        {
            var match = SelectedMatch;
            if (match == null) return;
            var stats = GameRepository.GetPlayerStatsData(match.GameId);
            // The target is the highest FirstToN among the rows. The rows must be non-empty with
            // unique player names, since Max and ToDictionary throw otherwise. The chart is
            // labelled with the match's final game id.
            ShowLegChart(stats.Max(s => s.FirstToN), stats.ToDictionary(s => s.PlayerName, s => s.WonLegs), match.GameEndID);
        }

        /// <summary>
        /// The form is shown first. GameID, chart type and data are assigned afterwards, and
        /// PlotChart runs last, once the data is in place.
        /// </summary>
        private void ShowLegChart(int target, Dictionary<string, List<int>> data, int gameId)
        {
            var chart = new frmScottPlot(target) { EnableAutoSave = false };
            chart.Show(this);
            chart.GameID = gameId;
            chart.ChartType(0);
            chart.ChartData = data;
            chart.PlotChart();
        }

        private void btnSaveSeries_Click(object sender, EventArgs e)
        {
            var match = SelectedMatch;
            if (match == null) return;
            using (var dialog = new InputDialog("Save series", "Description of the series:"))
            {
                if (dialog.ShowDialog(this) != DialogResult.OK) return;
                try
                {
                    // Only an ArgumentException from AddSeries is caught and shown as a warning;
                    // any other exception propagates.
                    var series = GameRepository.AddSeries(match.GameId, match.GameEndID, dialog.InputText);
                    lblStatus.Text = $"Series '{series.Description}' saved.";
                    GameRepository.LoadSeriesIntoComboBox(cmbSeries);
                    // After the combo box is reloaded, its first entry is selected.
                    cmbSeries.SelectedIndex = 0;
                }
                catch (ArgumentException ex)
                {
                    MessageBox.Show(ex.Message, "Dart 2026", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        private void btnOpenSeries_Click(object sender, EventArgs e)
        {
            // Returns when nothing is selected or the selection is not a SeriesItem.
            if (!(cmbSeries.SelectedItem is SeriesItem series)) return;
            var chart = new frmChartScroll(series.Description, ChartDataLoader.LoadGameRange(series.SeriesID));
            chart.Show(this);
            // DisplayLastGame is called only after the form is shown.
            chart.DisplayLastGame();
        }
    }
}

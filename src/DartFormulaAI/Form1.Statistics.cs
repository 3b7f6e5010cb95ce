/*
 * Builds the statistics reports, the colour settings and player registration for the main form.
 * Every report goes through ShowReport. Each button projects repository rows into an anonymous
 * type whose property names become the grid columns. Numbers are preformatted as strings where a
 * fixed number of decimals is wanted. LoadChartColors copies the two stored chart background
 * colours into PlayerColorManager at start-up. btnPickColor_Click writes colours back to settings
 * and repaints the scoreboard through ApplyScoreboardColors.
 */
namespace DartFormulaAI
{
    public partial class Form1
    {
        /// <summary>
        /// The rows are materialized once, so the count in the title and the bound grid come from
        /// the same enumeration.
        /// </summary>
        private void ShowReport<T>(string title, IEnumerable<T> rows)
        {
            // DataGridView binding needs a list; the columns come from the public properties of T.
            var list = rows.ToList();
            lblReport.Text = $"{title} ({list.Count} rows)";
            dgvReport.DataSource = list;
        }

        private void btnBusts_Click(object sender, EventArgs e)
        {
            // Bust counts are keyed by player name for lookup below. The player filter is trimmed
            // first. Duplicate names would make ToDictionary throw.
            var busts = GameRepository.GetBusts(txtStatsPlayer.Text.Trim()).ToDictionary(b => b.PlayerName, b => b.FalseCount);
            // The success-rate rows come from GetBustStats. A player missing from the bust counts
            // gets an empty BustVisits cell, not 0.
            ShowReport("Busts and success rate", GameRepository.GetBustStats().Select(b => new
            {
                Player = b.PlayerName,
                b.TotalThrows,
                b.FailedThrows,
                SuccessRate = b.SuccessRate.ToString("0.000"),
                BustVisits = busts.TryGetValue(b.PlayerName, out int count) ? count.ToString() : ""
            }));
        }

        private void btnPlayerStats_Click(object sender, EventArgs e)
        {
            ShowReport("Player statistics", GameRepository.GetExPlayerBusts().Select(p => new
            {
                Player = p.PlayerName,
                p.TotalThrows,
                p.FailedThrows,
                SuccessRate = p.SuccessRate.ToString("0.000"),
                p.Wins,
                p.Games,
                WinPercentage = p.WinPersentage.ToString("0.0"),
                AvgScorePerGame = p.AvgScorePrGame.ToString("0.0"),
                AvgPerRound = p.AvgPrRound.ToString("0.00"),
                p.TotalLegs
            }));
        }

        private void btnHighScores_Click(object sender, EventArgs e)
        {
            // Each player maps visit totals to counts. A total with no entry shows as 0, so every
            // row has all five columns.
            ShowReport("High visits", new ScoreFetcher().GetHighScores().Select(p => new
            {
                Player = p.Key,
                V100 = p.Value.TryGetValue(100, out int a) ? a : 0,
                V120 = p.Value.TryGetValue(120, out int b) ? b : 0,
                V140 = p.Value.TryGetValue(140, out int c) ? c : 0,
                V160 = p.Value.TryGetValue(160, out int d) ? d : 0,
                V180 = p.Value.TryGetValue(180, out int f) ? f : 0
            }));
        }

        private void btnMatchHighScores_Click(object sender, EventArgs e)
        {
            // The chart needs the players of the current or last match, so nothing happens before
            // any match has started.
            if (_game == null) return;
            // Data is assigned before UpdateChart, and the form is shown only after the chart is
            // built.
            var chart = new frmChartVisitHights { Data = new ScoreFetcher().GetInterestingScores(_game.Players.Select(p => p.Name)) };
            chart.UpdateChart();
            chart.Show(this);
        }

        private void btnWinnerVisits_Click(object sender, EventArgs e)
        {
            ShowReport("Winners' last visits", GameRepository.LoadGamesFromDatabase().Select(g => new { Winner = g.WinnerName, LastVisit = g.LastVisitThrows }));
        }

        private void btnLegsByThrows_Click(object sender, EventArgs e)
        {
            using (var dialog = new InputDialog("Legs by throw count", "Number of throws:", "9"))
            {
                // Cancel, or text that is not a whole number, ends the report silently. The dialog
                // starts with "9".
                if (dialog.ShowDialog(this) != DialogResult.OK || !int.TryParse(dialog.InputText, out int n)) return;
                // The winners-only box switches between the "Winner" and "All" options passed to
                // the query.
                string option = chkWinnersOnly.Checked ? "Winner" : "All";
                ShowReport($"Legs with {n} throws", GameRepository.PlayerByNThrows(n, option)
                    .Select(r => new { r.GameID, Player = r.PlayerName, Played = r.Played.ToLocalTime(), r.GameType }));
            }
        }

        private void btnNineDarters_Click(object sender, EventArgs e)
        {
            ShowReport("Nine-dart legs", GameRepository.Test().Select(r => new { r.GameID, r.ThrowsCount, r.LastVisitThrows }));
        }

        private void btnPlayerTotals_Click(object sender, EventArgs e)
        {
            string name = txtStatsPlayer.Text.Trim();
            if (name.Length == 0) return;
            var player = new Player(name);
            var throws = GameRepository.AllThrowsList(player);
            // Throws are grouped by their display text, counted, and listed most frequent first.
            // The count in the title comes from a separate AllThrows query.
            ShowReport($"{name}: {GameRepository.AllThrows(player)} counted throws", throws.GroupBy(t => t.DisplayTh)
                .Select(g => new { Throw = g.Key, Count = g.Count() }).OrderByDescending(r => r.Count));
        }

        private void btnFinishTable_Click(object sender, EventArgs e)
        {
            // Index 0 is left empty so artNum 1, 2 and 3 index Single, Double and Treble directly.
            // An artNum outside 0..3 would throw.
            string[] kinds = { "", "Single", "Double", "Treble" };
            // _finishTable is replaced when the background Worker completes. Before that the
            // report shows zero rows.
            ShowReport("Finishes by darts and last dart", _finishTable.Select(f => new { Darts = f.darts, LastDart = kinds[f.artNum], Score = f.score, Ways = f.fillCount }));
        }

        private void btnRegisterPlayer_Click(object sender, EventArgs e)
        {
            using (var dialog = new InputDialog("Register player", "Player name:"))
            {
                if (dialog.ShowDialog(this) != DialogResult.OK) return;
                string name = dialog.InputText.Trim();
                // The check is an exact, case-sensitive match against the Players table.
                if (RegisteredPlayerNames().Contains(name))
                {
                    MessageBox.Show($"{name} is already registered.", "Dart 2026", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                GameRepository.AddRegisteredPlayer(new Player(name));
                lblStatus.Text = $"{name} registered.";
            }
        }

        /// <summary>
        /// Copies the stored chart colours under the same "_" keys that btnPickColor_Click reads
        /// and writes.
        /// </summary>
        private static void LoadChartColors()
        {
            PlayerColorManager.Set("_AREA_BACK_COLOR", Properties.Settings.Default.chartPlotAreaBackColor);
            PlayerColorManager.Set("_CHART_BACK_COLOR", Properties.Settings.Default.chartAreaBackColor);
        }

        /// <summary>
        /// Scoreboard keys are settings; the two chart keys go to PlayerColorManager and the chart
        /// background settings.
        /// </summary>
        private void btnPickColor_Click(object sender, EventArgs e)
        {
            string key = cmbColorKey.Text;
            if (key.Length == 0) return;
            // Keys beginning with "_" are chart colours kept in PlayerColorManager. All other keys
            // are scoreboard theme settings.
            bool chartKey = key.StartsWith("_");
            using (var dialog = new ColorDialog { CustomColors = ColorHelper.BuildCustomColors("HexColorA") })
            {
                // The dialog opens on the current colour. A chart key unknown to
                // PlayerColorManager starts at White.
                dialog.Color = chartKey ? PlayerColorManager.Get(key, Color.White) : ThemeSettings.Get(key);
                if (dialog.ShowDialog(this) != DialogResult.OK) return;
                if (chartKey)
                {
                    // Any chart key other than "_AREA_BACK_COLOR" is stored as the chart area
                    // background.
                    if (key == "_AREA_BACK_COLOR") Properties.Settings.Default.chartPlotAreaBackColor = dialog.Color;
                    else Properties.Settings.Default.chartAreaBackColor = dialog.Color;
                    PlayerColorManager.Set(key, dialog.Color);
                }
                else
                {
                    // The key is used directly as the settings property name.
                    Properties.Settings.Default[key] = dialog.Color;
                }
                // Saving persists the choice, so LoadChartColors and ThemeSettings see it on the
                // next start.
                Properties.Settings.Default.Save();
            }
            // The scoreboard is repainted even after a chart colour change.
            ApplyScoreboardColors();
        }

        private void ApplyScoreboardColors()
        {
            ControlHelper.SetAllLabelBackColors(pnlScoreboard, ThemeSettings.Get("SB_BACK"));
            ControlHelper.SetAllLabelForeColors(pnlScoreboard, ThemeSettings.Get("SB_FORE"));
            // The scoreboard is redrawn only while a leg is in play.
            if (_game != null && !_game.IsGameOver)
                DartGameDisplay.ShowScoreboardFromPlayer(_game.CurrentPlayer);
        }
    }
}

using DartFormulaAI;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace MyDart
{
    /// <summary>
    /// Name is the key used both to find a player's series in the chart and to look up their
    /// colour.
    /// </summary>
    public class Player
    {
        public string Name { get; set; }
        public int Score { get; set; }
    }

    /// <summary>
    /// Draws one single-point column series per player, so each player gets their own colour and
    /// legend entry.
    /// </summary>
    public class DartsScoreboard : UserControl
    {
        private Chart chart;
        private List<Player> players = new List<Player>();

        public DartsScoreboard()
        {
            InitializeChart();
        }

        public void SetChartColor(Color ChartAreaBackcolor, Color chartBackcolor)
        {
            if (chart != null)
            {
                // Assumes InitializeChart already added the area named "MainArea"; the indexer
                // throws otherwise.
                chart.ChartAreas["MainArea"].BackColor = ChartAreaBackcolor;
                chart.BackColor = chartBackcolor;
            }
        }

        private void InitializeChart()
        {
            chart = new Chart
            {
                Dock = DockStyle.Fill
            };

            // Create a single ChartArea
            ChartArea chartArea = new ChartArea("MainArea");

            // Remove X-axis grid lines (vertical lines) to avoid overlap
            chartArea.AxisX.LabelStyle.Enabled = false; // we'll hide labels here
            chartArea.AxisX.MajorGrid.Enabled = false;

            // Y-axis with light gridlines (horizontal)
            chartArea.AxisY.Minimum = 0;
            chartArea.AxisY.MajorGrid.LineColor = Color.LightGray;

            // Add ChartArea to chart
            chart.ChartAreas.Add(chartArea);

            // Add a legend (optional but useful for clarity)
            chart.Legends.Add(new Legend("Legend")
            {
                Docking = Docking.Bottom,
                Alignment = StringAlignment.Center
            });

            // Subscribe single event handler here:
            PlayerColorManager.PlayerColorChanged += PlayerColorManager_PlayerColorChanged;

            Controls.Add(chart);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribe from the event
                PlayerColorManager.PlayerColorChanged -= PlayerColorManager_PlayerColorChanged;
            }
            base.Dispose(disposing);
        }

        private void PlayerColorManager_PlayerColorChanged(string key, Color color)
        {
            // No data to update or chart not initialized
            if (players == null || players.Count == 0)
                return;

            // Only update if the changed player belongs to this chart
            if (!players.Any(p => p.Name == key))
                return;

            // Safe to call UpdateChart after changing color
            UpdateChart(false);
        }

        public void SetData(List<Player> players)
        {
            // The list is held by reference, so later outside changes show on the next
            // UpdateChart.
            this.players = players ?? new List<Player>();

            // Clear all existing series and legends before rebuilding
            chart.Series.Clear();
            // Clearing legends also drops the one from InitializeChart, so it is added again
            // below.
            chart.Legends.Clear();

            // Re-add the shared legend after clearing
            chart.Legends.Add(new Legend("Legend")
            {
                Docking = Docking.Bottom,
                Alignment = StringAlignment.Center
            });

            // Redraw chart with updated player data
            UpdateChart();
        }

        public void UpdateChart(bool sorted = false)
        {
            // Ensure there are players to display
            if (players.Count == 0) return;

            ChartArea area = chart.ChartAreas["MainArea"];

            // Compute dynamic Y-axis maximum to add some breathing room
            int maxScore = players.Max(p => p.Score);
            // Headroom is 10% of the top score with at least 5. Example: max 180 gives 198; max 30
            // gives 35.
            int buffer = Math.Max(5, (int)(maxScore * 0.10)); // 10% of max score or minimum 5
            area.AxisY.Maximum = maxScore + buffer;

            // Adjust axis step interval (e.g., every 1/10/50/100 depending on range)
            area.AxisY.Interval = CalculateNiceInterval(area.AxisY.Maximum);

            // Clear old data series while preserving axis and color settings
            chart.Series.Clear();

            // Optionally sort players by descending score before display
            var dataset = sorted ? players.OrderByDescending(p => p.Score).ToList() : players;

            // Create one series per player with name and color from manager
            foreach (var player in dataset)
            {
                // Series names must be unique, so two players with the same name make the add
                // fail.
                var series = new Series(player.Name)
                {
                    ChartType = SeriesChartType.Column,
                    IsValueShownAsLabel = true,
                    IsXValueIndexed = true,
                    Color = PlayerColorManager.GetColorForPlayer(player.Name, 0)
                };

                // Add a single data point: X = player name (shown in legend), Y = score
                series.Points.AddXY(player.Name, player.Score);

                // Add series to chart
                chart.Series.Add(series);
            }
        }

        public void UpdatePlayerScore(string playerName, int newScore)
        {
            var player = players.FirstOrDefault(p => p.Name == playerName);
            if (player != null)
            {
                player.Score = newScore;
                UpdateChart();
            }
        }

        public void HighlightCurrentPlayer(string playerName)
        {
            // Reset all series to default color
            foreach (var series in chart.Series)
            {
                // These fixed colours are replaced by player colours on the next UpdateChart.
                series.Color = Color.SteelBlue;
            }

            // Highlight current player's series (if exists)
            var currentSeries = chart.Series.FindByName(playerName);
            if (currentSeries != null)
            {
                currentSeries.Color = Color.Gold;
            }
        }

        /// <summary>
        /// Thresholds apply to the padded maximum. Example: 198 gives a step of 50; 35 gives 5.
        /// </summary>
        private int CalculateNiceInterval(double maxValue)
        {
            // Simple logic to pick an appropriate Y-axis interval
            if (maxValue <= 10) return 1;
            if (maxValue <= 50) return 5;
            if (maxValue <= 100) return 10;
            if (maxValue <= 500) return 50;
            return 100;
        }
    }
}

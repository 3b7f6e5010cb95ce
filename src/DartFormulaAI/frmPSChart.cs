using System.Windows.Forms.DataVisualization.Charting;

namespace DartFormulaAI
{
    /// <summary>
    /// Each player's visit score per completed round, one line per player.
    /// </summary>
    public class frmPSChart : Form
    {
        private Dictionary<string, List<int>> _data = new Dictionary<string, List<int>>();
        private Chart chart1;

        public frmPSChart(string caption)
        {
            InitializeComponent();
            if (!string.IsNullOrEmpty(caption)) Text = caption;
        }

        /// <summary>
        /// Player name to the visit score of each completed round.
        /// </summary>
        public Dictionary<string, List<int>> Data
        {
            // A null value is stored as an empty map, so the load and update methods never meet a
            // null.
            set { _data = value ?? new Dictionary<string, List<int>>(); }
        }

        public void LoadAllPlayers()
        {
            // Clearing removes every series, winner points included, so the lines are rebuilt from
            // Data alone.
            chart1.Series.Clear();
            foreach (var player in _data)
            {
                var series = GetOrAddSeries(player.Key);
                for (int i = 0; i < player.Value.Count; i++)
                    series.Points.AddXY(i + 1, player.Value[i]);
            }
        }

        /// <summary>
        /// Adds the rounds that are new since the last update; each new point rises from zero to
        /// its score. Winner points are not rounds of Data, so they are not counted.
        /// </summary>
        public async Task UpdatePlayerScoresAnimated()
        {
            const int steps = 5;
            var added = new List<(DataPoint point, int score)>();
            foreach (var player in _data)
            {
                var series = GetOrAddSeries(player.Key);
                // Starting at the count of non-winner points skips rounds already drawn, so a
                // winner point does not shift the round numbers.
                for (int i = series.Points.Count(p => p.Label != "Winner!"); i < player.Value.Count; i++)
                    added.Add((series.Points.AddXY(i + 1, 0), player.Value[i]));
            }
            for (int step = 1; step <= steps; step++)
            {
                foreach (var (point, score) in added)
                    point.YValues[0] = score * step / (double)steps;
                chart1.Invalidate();
                await Task.Delay(40);
            }
        }

        /// <summary>
        /// The winning visit is added to the end of the winner's line.
        /// </summary>
        public void AddWinnerScore(string name, int score)
        {
            var series = GetOrAddSeries(name);
            // Round number one past the last ordinary point, so the winning visit follows the last
            // round.
            var point = series.Points.AddXY(series.Points.Count(p => p.Label != "Winner!") + 1, score);
            point.Label = "Winner!";
            point.Color = Color.Gold;
            point.BorderColor = Color.DarkGoldenrod;
            point.BorderWidth = 3;
        }

        private Series GetOrAddSeries(string name)
        {
            var series = chart1.Series.FindByName(name);
            if (series == null)
            {
                series = new Series(name)
                {
                    ChartType = SeriesChartType.Line,
                    BorderWidth = 2,
                    MarkerStyle = MarkerStyle.Circle,
                    MarkerSize = 7,
                    Color = PlayerColorManager.GetColorForPlayer(name)
                };
                chart1.Series.Add(series);
            }
            return series;
        }

        private void InitializeComponent()
        {
            chart1 = new Chart();
            var chartArea1 = new ChartArea("MainArea");
            chartArea1.AxisX.Title = "Round";
            chartArea1.AxisX.Minimum = 0;
            chartArea1.AxisX.Interval = 1;
            chartArea1.AxisY.Title = "Visit score";
            chartArea1.AxisY.Minimum = 0;
            chartArea1.BackColor = PlayerColorManager.Get("_AREA_BACK_COLOR", Color.White);
            chart1.ChartAreas.Add(chartArea1);
            chart1.Legends.Add(new Legend("Legend1") { Docking = Docking.Bottom, Alignment = StringAlignment.Center });
            chart1.BackColor = PlayerColorManager.Get("_CHART_BACK_COLOR", Color.White);
            chart1.Dock = DockStyle.Fill;
            ClientSize = new Size(800, 450);
            Controls.Add(chart1);
            Name = "frmPSChart";
            Text = "Visit scores per round";
        }
    }
}

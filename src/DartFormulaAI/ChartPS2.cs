/*
 * Plots each player's scores as line series on a chart, one point per turn, in a form with a list
 * view beside it. Scores arrive in two ways. Whole throw lists are cut into rounds of three and
 * appended to _data, and then UpdateChart rebuilds every series. Single throws add their point
 * straight to an existing series, and busts and wins get extra coloured marker points. _data,
 * _lastThrowsX and seriesColorMap are shared by both paths, and a colour picked with a right click
 * survives rebuilds through seriesColorMap.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace DartFormulaAI
{
    public class ChartPS2 : Form
    {
        /// <summary>
        /// Per-player points that UpdateChart redraws from. Each Points list is held by reference,
        /// so appending to it changes what the next rebuild draws. The field stays null until the
        /// first SetOrUpdateData call.
        /// </summary>
        private List<(string Player, List<(int x, int y)> Points)> _data;
        /// <summary>
        /// Last x given to each player by the per-throw overload. A bust leaves it unchanged, so
        /// the next scored throw takes the x that follows it.
        /// </summary>
        private Dictionary<string, int> _lastThrowsX = new Dictionary<string, int>();
        /// <summary>
        /// Set to the x of the winning throw, so the next game's first point is placed at that same
        /// x rather than back at 1.
        /// </summary>
        private int _startIndexNewGame = 1;
        /// <summary>
        /// Series last highlighted by a left click, with the series-level border width and colour
        /// that were read before the highlight. On the next left click these are written back onto
        /// every point of that series.
        /// </summary>
        private Series? lastclickedserie;
        private int lastclickedserieborderwidth;
        private Color lastclickedseriecolor;

        private System.ComponentModel.IContainer components;
        private Chart chart1;
        private Panel panel1;
        private ListView listView1;

        /// <summary>
        /// Colours picked for each series name. UpdateChart creates new Series objects, so without
        /// this map a rebuild would lose the chosen colours.
        /// </summary>
        private Dictionary<string, Color> seriesColorMap = new();

        public ChartPS2()
        {
            InitializeComponent();
        }

        private void ChartPS2_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Throws are grouped by index/3 into rounds of three, and each round's total becomes one
        /// point, with x continuing after the series' existing points. For example, seven throws
        /// and four existing points give rounds (0-2), (3-5) and (6) at x = 5, 6 and 7.
        /// </summary>
        public void SetOrUpdateData(List<Player> players)
        {
            foreach (var player in players)
            {
                var playerPoints = new List<(int x, int y)>();
                int turnIndex = 1;

                var serie = chart1.Series.FirstOrDefault(s => s.Name == player.Name);

                if (serie != null)
                {
                    turnIndex = serie.Points.Count + 1;
                }

                foreach (var roundThrows in player.Throws.Select((th, index) => new { th, index })
                             .GroupBy(x => x.index / 3)
                             .Select(g => g.Select(x => x.th).ToList())
                             .ToList())
                {
                    int totalRoundScore = roundThrows.ComputeTotalScoreFromThrows();
                    playerPoints.Add((turnIndex, totalRoundScore));
                    turnIndex++;
                }

                if (_data == null)
                    _data = new List<(string, List<(int x, int y)>)>();

                var existing = _data.FirstOrDefault(d => d.Player == player.Name);
                // With no match, FirstOrDefault returns the default tuple, whose name is null. For
                // a match, the tuple is a copy but its Points list is the one stored in _data, so
                // AddRange updates that list in place.
                if (!string.IsNullOrEmpty(existing.Player))
                {
                    existing.Points.AddRange(playerPoints);
                }
                else
                {
                    _data.Add((player.Name, playerPoints));
                }
            }

            UpdateChart();
        }

        /// <summary>
        /// Adds one point for the player's latest throw, at _startIndexNewGame for a new game and
        /// otherwise one past the player's entry in _lastThrowsX. Player.Throws must not be empty,
        /// because its last element is read without a check.
        /// </summary>
        public void SetOrUpdateData(Player player, bool isNewGame = false, bool isWinner = false)
        {
            var playerPoints = new List<(int x, int y)>();

            int turnIndex = 1;

            if (_lastThrowsX == null)
            {
                _lastThrowsX = [];
                _lastThrowsX[player.Name] = 0;

            }
            else
            {
                if (!_lastThrowsX.ContainsKey(player.Name))
                {
                    _lastThrowsX[player.Name] = 0;
                }
            }


            if (isNewGame)
            {
                turnIndex = this._startIndexNewGame;

            }
            else if (_lastThrowsX.TryGetValue(player.Name, out var lastX))
            {
                turnIndex = lastX + 1;
            }

            if (isWinner)
            {
                _startIndexNewGame = turnIndex;

            }

            // A failed last throw adds no point to _data. Instead, the series is trimmed and gets
            // three red marker points.
            if (player.Throws[player.Throws.Count - 1].Ok == false)
            {
                if (chart1.Series.Any(s => s.Name == player.Name))
                {

                    var series = chart1.Series[player.Name];

                    // Removes points until the count is 1 or a multiple of three, so 8 points
                    // become 6. With 0 or 1 point, nothing is removed.
                    while (series.Points.Count > 1 && series.Points.Count % 3 != 0)
                    {
                        series.Points.RemoveAt(series.Points.Count - 1);
                    }

                    if (series.Points.Count > 0)
                    {
                        var lastPoint = series.Points[series.Points.Count - 1];

                        // All three points sit at the last point's position and only the middle
                        // one is labelled, so the line does not move.
                        for (var i = 0; i < 3; i++)
                        {
                            var customPoint = new DataPoint(lastPoint.XValue, lastPoint.YValues[0])
                            {
                                Label = (i == 1) ? "Bust!" : string.Empty,
                                Color = Color.Red
                            };

                            series.Points.Add(customPoint);
                        }
                    }
                }
            }
            else
            {
                // Only this branch records the throw's score and moves the player's last x
                // forward.
                playerPoints.Add((turnIndex, player.Throws[player.Throws.Count - 1].ComputeTotalScoreFromThrow()));

                _lastThrowsX[player.Name] = turnIndex;
            }


            if (_data == null)
                _data = [];

            var existing = _data.FindIndex(d => d.Player == player.Name);

            if (existing >= 0)
            {
                _data[existing].Points.AddRange(playerPoints);
            }
            else
            {
                _data.Add((player.Name, playerPoints));
            }

            // A series already on the chart gets the new point directly, so the bust and winner
            // points added to it stay; only a player without a series has UpdateChart build it.
            if (chart1.Series.IndexOf(player.Name) < 0)
                UpdateChart();
            else
                playerPoints.ForEach(p => chart1.Series[player.Name].Points.AddXY(p.x, p.y));

            // A gold, thick-bordered point is added at the position of the point just plotted.
            // Like the bust markers, it exists only on the chart and not in _data.
            if (isWinner)
            {

                if (chart1.Series.Any(s => s.Name == player.Name))
                {
                    var existingPoints = chart1.Series[player.Name];

                    if (existingPoints.Points.Count > 0)
                    {
                        var lastPoint = existingPoints.Points[existingPoints.Points.Count - 1];

                        var customPoint = new DataPoint(lastPoint.XValue, lastPoint.YValues[0])
                        {
                            Label = "Winner!",
                            Color = Color.Gold,
                            BorderWidth = 3,
                            BorderColor = Color.DarkGoldenrod
                        };

                        existingPoints.Points.Add(customPoint);
                    }
                }

            }
        }

        /// <summary>
        /// Like the list overload, but each call adds a new _data entry even when that name already
        /// has one.
        /// </summary>
        public void xSetOrUpdateData(List<Player> players)
        {
            foreach (var player in players)
            {
                var playerPoints = new List<(int x, int y)>();
                int turnIndex = 1;

                if (chart1.Series.Any(s => s.Name == player.Name))
                {
                    turnIndex = chart1.Series.First(s => s.Name == player.Name).Points.Count + 1;
                }

                foreach (var roundThrows in player.Throws.Select((th, index) => new { th, index })
                             .GroupBy(x => x.index / 3)
                             .Select(g => g.Select(x => x.th).ToList())
                             .ToList())
                {
                    int totalRoundScore = roundThrows.ComputeTotalScoreFromThrows();
                    playerPoints.Add((turnIndex, totalRoundScore));
                    turnIndex++;
                }

                if (_data == null)
                    _data = new List<(string, List<(int x, int y)>)>();

                _data.Add((player.Name, playerPoints));
            }

            UpdateChart();
        }

        /// <summary>
        /// Rebuilds every series from _data alone. Points added directly to a series elsewhere are
        /// not carried into the rebuilt one, so SetOrUpdateData(Player) calls it only for a new
        /// player's series.
        /// </summary>
        public void UpdateChart()
        {
            // Clearing also removes the designer's placeholder Series1, so only players from _data
            // remain.
            chart1.Series.Clear();

            if (_data == null)
                return;

            foreach (var playerData in _data)
            {
                string playerName = playerData.Player;
                List<(int x, int y)> turnPoints = playerData.Points;

                var series = new Series(playerName)
                {
                    ChartType = SeriesChartType.Line,
                    BorderWidth = 2
                };

                // A new Series has no chosen colour, so colours stored by SetSeriesColor are
                // applied again here.
                if (seriesColorMap.TryGetValue(playerName, out var seriesColor))
                {
                    series.Color = seriesColor;
                }

                foreach (var point in turnPoints)
                {
                    series.Points.AddXY(point.x, point.y);
                }

                chart1.Series.Add(series);
            }
        }

        /// <summary>
        /// Stores the colour by name first so later rebuilds keep it, and colours the live series
        /// only if one with that name exists.
        /// </summary>
        private void SetSeriesColor(string seriesName, Color color)
        {
            seriesColorMap[seriesName] = color;
            if (chart1.Series.IndexOf(seriesName) >= 0)
            {
                chart1.Series[seriesName].Color = color;
            }
        }

        /// <summary>
        /// A right click on a data point opens a colour picker for its series. A left click selects
        /// the list item whose text equals the series name and moves the thick black point borders
        /// from the previous series to this one. Clicks that miss a data point do nothing.
        /// </summary>
        private void chart1_MouseClick(object sender, MouseEventArgs e)
        {
            var result = chart1.HitTest(e.X, e.Y);
            if (result.ChartElementType == ChartElementType.DataPoint)
            {
                Series s = result.Series;

                if (e.Button == MouseButtons.Right)
                {
                    using var dlg = new ColorDialog();
                    dlg.Color = s.Color;
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        s.Color = dlg.Color;
                        SetSeriesColor(s.Name, dlg.Color);
                    }
                }
                else
                {

                    listView1.SelectedItems.Clear();

                    foreach (ListViewItem seriename in listView1.Items)
                    {
                        if (seriename.Text == s.Name)
                        {
                            seriename.Selected = true;
                            seriename.EnsureVisible();
                            break;
                        }
                    }

                    // The previous series' points get back the series-level border values saved on
                    // the prior click, which also overwrites per-point borders such as the
                    // winner's.
                    if (lastclickedserie != null)
                    {
                        foreach (var ps in chart1.Series[lastclickedserie.Name].Points)
                        {
                            ps.BorderWidth = lastclickedserieborderwidth;
                            ps.BorderColor = lastclickedseriecolor;
                        }
                    }

                    lastclickedserie = s;
                    // These values are read from the series before its points are changed below.
                    lastclickedserieborderwidth = chart1.Series[s.Name].BorderWidth;
                    lastclickedseriecolor = chart1.Series[s.Name].BorderColor;

                    foreach (var ps in chart1.Series[s.Name].Points)
                    {
                        ps.BorderWidth = 5;
                        ps.BorderColor = Color.Black;
                    }
                }
            }
        }

        /// <summary>
        /// Designer components are disposed only when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The list view sits to the left of the chart inside a panel that fills the form. The X
        /// axis starts at 1 with a step of 1 to match turn numbers, and the Y axis starts at 0.
        /// </summary>
        private void InitializeComponent()
        {
            var chartArea1 = new ChartArea();
            var legend1 = new Legend();
            var series1 = new Series();
            chart1 = new Chart();
            panel1 = new Panel();
            listView1 = new ListView();
            ((System.ComponentModel.ISupportInitialize)chart1).BeginInit();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // chart1
            // 
            chart1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            chartArea1.AxisX.Interval = 1D;
            chartArea1.AxisX.Minimum = 1D;
            chartArea1.AxisY.Minimum = 0D;
            chartArea1.Name = "ChartArea1";
            chart1.ChartAreas.Add(chartArea1);
            legend1.Name = "Legend1";
            chart1.Legends.Add(legend1);
            chart1.Location = new Point(108, 3);
            chart1.Name = "chart1";
            series1.ChartArea = "ChartArea1";
            series1.Legend = "Legend1";
            series1.Name = "Series1";
            chart1.Series.Add(series1);
            chart1.Size = new Size(689, 425);
            chart1.TabIndex = 0;
            chart1.Text = "chart1";
            chart1.MouseClick += chart1_MouseClick;
            // 
            // panel1
            // 
            panel1.Controls.Add(listView1);
            panel1.Controls.Add(chart1);
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new Size(800, 450);
            panel1.TabIndex = 1;
            // 
            // listView1
            // 
            listView1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            listView1.Location = new Point(5, 3);
            listView1.Name = "listView1";
            listView1.Size = new Size(97, 425);
            listView1.TabIndex = 1;
            listView1.UseCompatibleStateImageBehavior = false;
            // 
            // ChartPS2
            // 
            AutoScaleDimensions = new SizeF(9F, 21F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(800, 450);
            Controls.Add(panel1);
            Name = "ChartPS2";
            Text = "ChartPS2";
            Load += ChartPS2_Load;
            ((System.ComponentModel.ISupportInitialize)chart1).EndInit();
            panel1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}

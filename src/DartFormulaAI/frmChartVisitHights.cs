/*
 * Draws a column chart of how often each player hit the scoring bands 100 to 180, with one series
 * per player and one column per band value. A caller sets Data, which also finds MaxY over the
 * five band keys, may set Leg, and then calls UpdateChart to rebuild the axes, the three rows of
 * band labels and the series. Load puts the chart into the panel, applies the stored background
 * colors, builds the legend and subscribes to PlayerColorManager color changes. FormClosing saves
 * the window position and size and removes that subscription.
 */
using DartFormulaAI.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace DartFormulaAI
{
    public partial class frmChartVisitHights : Form
    {
        /// <summary>
        /// Outer key is the player name, which becomes the series name and the color lookup key.
        /// The inner map pairs an X value with the count plotted as a column.
        /// </summary>
        private Dictionary<string, Dictionary<int, int>> _data;
        private Chart _chart;
        private Color chartBack;
        private int _leg = 1;

        /// <summary>
        /// Largest band count found by the Data setter. It sets the Y axis top in UpdateChart, and
        /// while it is 0 a player color change does not redraw.
        /// </summary>
        private int MaxY = Int32.MinValue;

        public frmChartVisitHights()
        {
            InitializeComponent();
            // Created here rather than in Load so that ChartAreas and Series exist before the form
            // is shown.
            _chart = new Chart();
            // Obszar wykresu
            _chart.ChartAreas.Add("MainArea");
        }

        public Dictionary<string, Dictionary<int, int>> Data
        {
            set
            {
                _data = value;
                // Reset before scanning so a previous data set cannot raise the axis. Only the
                // five band keys count toward MaxY, which stays 0 while no band has a count.
                MaxY = 0;
                int val;
                // Other inner keys are still plotted by UpdateChart but do not count here; for
                // {"A":{100:3,140:7,95:12}} MaxY becomes 7.
                int[] lines = { 100, 120, 140, 160, 180 };
                foreach (var item in _data)
                {
                    foreach (var z in lines)
                    {
                        if ((item.Value.TryGetValue(z, out val)) && (val > MaxY))
                            MaxY = val;
                    }
                }
            }
        }

        /// <summary>
        /// Only stored; the title uses it at the next UpdateChart.
        /// </summary>
        public int Leg
        {
            set { _leg = value; }
        }

        private void frmChartVisitHights_Load(object sender, EventArgs e)
        {
            this.panel1.Controls.Add(_chart);
            _chart.Dock = DockStyle.Fill;
            // Both background colors fall back to white when PlayerColorManager returns none for
            // the key.
            _chart.ChartAreas["MainArea"].BackColor = PlayerColorManager.Get("_AREA_BACK_COLOR", Color.White);
            _chart.BackColor = PlayerColorManager.Get("_CHART_BACK_COLOR", Color.White);
            var chartArea = _chart.ChartAreas["MainArea"];
            var axisX = chartArea.AxisX;
            // The axis runs from 80 to 200, so the band values 100 to 180 lie inside it with a
            // margin of 20 on each side.
            axisX.Interval = 20;
            axisX.Minimum = 80;
            axisX.Maximum = 200;
            chartArea.AxisY.Title = "Hits";
            var font = chartArea.AxisX.TitleFont;
            chartArea.AxisX.TitleFont = new Font(font.FontFamily, font.Size + 2);
            chartArea.AxisY.TitleFont = new Font(font.FontFamily, font.Size + 2);
            _chart.Legends.Clear();

            //  wyśrodkowana pozioma pozycja
            var legend = new Legend("PlayersLegend")
            {
                Docking = Docking.Bottom,
                Alignment = StringAlignment.Center, // wyśrodkowanie
                LegendStyle = LegendStyle.Row
            };
            _chart.Legends.Add(legend);

            // A click on a legend entry opens a color dialog seeded with that series' color; on OK
            // the series is recolored and the color is stored under the series name.
            _chart.MouseClick += (s, d) =>
            {
                var hit = _chart.HitTest(d.X, d.Y);
                if (hit.ChartElementType == ChartElementType.LegendItem && hit.Series != null)
                {
                    string playerName = hit.Series.Name;
                    using (var dlg = new ColorDialog() { Color = hit.Series.Color })
                    {
                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            hit.Series.Color = dlg.Color;
                            PlayerColorManager.SetColorForPlayer(playerName, dlg.Color);
                        }
                    }
                }
            };
            // Removed again in FormClosing, so this form stops handling color changes once it
            // closes.
            PlayerColorManager.PlayerColorChanged += PlayerColorManager_PlayerColorChanged;
            this.toolStripStatusLabel1.Text = String.Empty;
        }

        private void PlayerColorManager_PlayerColorChanged(string key, Color color)
        {
            // Until data with at least one player is set, every change is ignored, including
            // background colors.
            if ((_data == null) || (_data.Count == 0)) return;
            // The area color needs no redraw, but the chart color falls through to the player
            // check below, which fails unless a player has that exact name.
            if (key == "_AREA_BACK_COLOR")
            { _chart.ChartAreas["MainArea"].BackColor = color; return; }

            if (key == "_CHART_BACK_COLOR")
            { _chart.BackColor = color; }

            if (_data.Any(p => p.Key == key) && MaxY != 0) UpdateChart();
        }

        public void UpdateChart()
        {
            // Each call rebuilds every series from _data, so repeated calls do not duplicate
            // columns.
            _chart.Series.Clear();

            // Headroom is 10% of MaxY but at least 5; MaxY 30 gives delta 5, a maximum of 35 and
            // interval 5, while MaxY 200 gives delta 20, a maximum of 220 and interval 50.
            int delta = Math.Max(5, (int)(MaxY * 0.1));

            var chartArea = _chart.ChartAreas["MainArea"];
            chartArea.AxisY.Minimum = 0;
            chartArea.AxisY.Maximum = MaxY + delta;
            chartArea.AxisY.Interval = CalculateNiceInterval(chartArea.AxisY.Maximum);
            chartArea.AxisX.LabelStyle.Enabled = true;

            // Opisu OX ... nie zawsze są te same ilości counter
            chartArea.AxisX.CustomLabels.Clear();
            // Row 0 names each band, row 1 shows its count summed over all players, and row 2
            // spans all bands with the grand total.
            var (counter, labels) = GetDisplayLabs();
            double start = 90, interval = 20;
            for (int i = 0; i < labels.Length; i++)
            {
                // Each label is 20 wide and centred on its band value; for i = 0 it spans 90 to
                // 110 around 100.
                double from = start + i * interval;
                double to = from + interval;
                chartArea.AxisX.CustomLabels.Add(new CustomLabel
                {
                    FromPosition = from,
                    ToPosition = to,
                    Text = labels[i],
                    RowIndex = 0,
                    LabelMark = LabelMarkStyle.Box
                });
                chartArea.AxisX.CustomLabels.Add(new CustomLabel
                {
                    FromPosition = from,
                    ToPosition = to,
                    Text = counter[i].ToString(),
                    RowIndex = 1,
                    LabelMark = LabelMarkStyle.Box
                });
            }
            chartArea.AxisX.CustomLabels.Add(new CustomLabel
            {
                FromPosition = start,
                ToPosition = start + labels.Length * interval,
                Text = "Total = " + counter.Sum().ToString(),
                RowIndex = 2,
                LabelMark = LabelMarkStyle.Box
            });
            chartArea.AxisX.MajorGrid.Enabled = false;

            chartArea.RecalculateAxesScale();

            // Each KeyValuePair is deconstructed into the player name and that player's
            // value-to-count map.
            foreach (var (f, p) in _data)
            {
                var s = new Series(f)
                {
                    ChartType = SeriesChartType.Column,
                    IsValueShownAsLabel = true,
                    Color = PlayerColorManager.GetColorForPlayer(f)
                };

                _chart.Series.Add(s);
                // The largest count of the current player; MaxY keeps the maximum over all
                // players for the axis of the next redraw.
                int playerMaxY = 0;
                foreach (var (x, y) in p)
                {
                    s.Points.AddXY(x, y);
                    if (y > playerMaxY) playerMaxY = y;
                }
                // A player with no points or only zero counts gets no value labels, so no row of
                // zeros is printed.
                if (playerMaxY == 0) s.IsValueShownAsLabel = false;
            }
            // The title shows the leg number that Leg set; a redraw does not change it.
            this.Text = $"High scores {_leg} Leg";
            // Forces an immediate repaint with the new series and title.
            this.Refresh();
        }

        /// <summary>
        /// Picks a step from the axis maximum: 35 gives 5, 220 gives 50, and anything above 500
        /// gives 100.
        /// </summary>
        private int CalculateNiceInterval(double maxValue)
        {
            if (maxValue <= 10) return 1;
            if (maxValue <= 50) return 5;
            if (maxValue <= 100) return 10;
            if (maxValue <= 500) return 50;
            return 100;
        }

        private void frmChartVisitHights_Shown(object sender, EventArgs e)
        {
        }

        private void frmChartVisitHights_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Written and saved on every close, whatever the reason for closing.
            Settings.Default.frmCh2Pos = this.Location;
            Settings.Default.frmCh2Size = this.Size;
            Settings.Default.Save();
            PlayerColorManager.PlayerColorChanged -= PlayerColorManager_PlayerColorChanged;
        }

        /// <summary>
        /// Sums the counts per band over all players and builds text such as "3 -- 100's " for each
        /// band, joined by commas. Keys outside the five bands are skipped.
        /// </summary>
        private string DisplayStatusA()
        {

            int[] counter = new int[5];
            Dictionary<int, int> indexMap = new Dictionary<int, int>
            {
                { 100, 0 }, { 120, 1 }, { 140, 2 }, { 160, 3 }, { 180, 4 }
            };

            foreach (var player in _data)
            {
                // Iteruj po wszystkich punktach danego gracza
                foreach (var kvp in player.Value)
                {
                    if (indexMap.TryGetValue(kvp.Key, out int idx))
                    {
                        // Sumuj ilość rzutów w odpowiednim  bucket
                        counter[idx] += kvp.Value;
                    }
                }
            }

            // Opisy buckets
            string[] labels = new string[] { "100's", "120's", "140's", "160's", "180's" };

            return string.Join(",  ", labels.Select((label, i) => $"{counter[i]} -- {label} "));

        }
        /// <summary>
        /// Returns the same per-band sums as an array of five, indexed 0 for 100 through 4 for 180.
        /// </summary>
        private int[] DisplayStatusC()
        {

            int[] counter = new int[5];
            Dictionary<int, int> indexMap = new Dictionary<int, int>
            {
                { 100, 0 }, { 120, 1 }, { 140, 2 }, { 160, 3 }, { 180, 4 }
            };

            foreach (var player in _data)
            {
                foreach (var kvp in player.Value)
                {
                    if (indexMap.TryGetValue(kvp.Key, out int idx))
                    {
                        // Sumuj ilość rzutów w odpowiednim bucket
                        counter[idx] += kvp.Value;
                    }
                }
            }

            return counter;

        }

        private (int[] counter, string[] labels) GetDisplayLabs()
        {
            // Each band key maps to its slot in counter, so the map both filters the keys and
            // places each sum.
            Dictionary<int, int> indexMap = new Dictionary<int, int>
        {
            { 100, 0 }, { 120, 1 }, { 140, 2 }, { 160, 3 }, { 180, 4 }
        };

            int[] counter = new int[indexMap.Count];
            // Labels are built from the same map keys, for example "100's" from 100.
            string[] labels = indexMap.Keys.Select(k => $"{k}'s").ToArray(); // dynamiczne etykiety

            foreach (var player in _data)
            {
                foreach (var kvp in player.Value)
                {
                    if (indexMap.TryGetValue(kvp.Key, out int idx))
                    {
                        counter[idx] += kvp.Value;
                    }
                }
            }

            return (counter, labels);
        }

        private void frmChartVisitHights_FormClosed(object sender, FormClosedEventArgs e)
        {
        }
    }
}

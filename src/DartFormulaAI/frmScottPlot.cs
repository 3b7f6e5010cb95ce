/*
 * Charts each player's per-game leg scores as one series per player, with a ranked list of each
 * player's latest score laid over a reserved area at the right of the chart. The owner passes data
 * in through ChartData, then PlotChart rebuilds the axes, the target strip line, the series and
 * the list. PlotChart also runs whenever the chart type, marker size, Dynamic box or a player
 * colour changes. Clicks on a point and selections in the list share the highlight state in
 * lastclickedserie and its saved border width and colour. The Load handler creates chart1 and
 * lstView, so plotting can only start after the form has loaded.
 */
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Windows.Forms.DataVisualization.Charting;
using System.Data;
using System.Windows.Forms;

namespace DartFormulaAI
{
    public partial class frmScottPlot : Form
    {
        private Random rnd = new Random();
        /// <summary>
        /// Holds the series border colour saved before highlighting, so it can be put back on the
        /// points when another series is highlighted.
        /// </summary>
        private Color lastclickedseriecolor = Color.White;
        /// <summary>
        /// Passed to the owner's SaveChart; it stays -1 unless the caller sets it.
        /// </summary>
        public int GameID { get; set; } = -1;

        #region "Init"

        /// <summary>
        /// targetLeg is the number of legs needed to win; PlotChart uses it for the axis limits,
        /// the strip line and the gold markers.
        /// </summary>
        public frmScottPlot(int targetLeg)
        {
            InitializeComponent();
            _targetLeg = targetLeg;
        }

        public int FirstTo
        {
            get { return _targetLeg; }
            set { _targetLeg = value; }
        }

        /// <summary>
        /// The getter reports whether Auto save is ticked, but the setter only enables or disables
        /// the checkbox and does not tick it.
        /// </summary>
        public bool EnableAutoSave
        {
            get { return checkBox1.Checked; }
            set { checkBox1.Enabled = value; }
        }


        /// <summary>
        /// Builds the chart in code rather than in the designer, so chart1 and lstView stay null
        /// until this handler has run.
        /// </summary>
        private void frmScottPlot_Load(object? sender, EventArgs e)
        {
            // Initialize the Chart control
            chart1 = new Chart();
            chart1.ChartAreas.Add("MainArea");
            chart1.ChartAreas["MainArea"].AxisX.Title = "Game Number"; // X-axis title
            chart1.ChartAreas["MainArea"].AxisX.Interval = 1;        // Set X-axis interval to 1
            chart1.ChartAreas["MainArea"].AxisX.Minimum = 1;         // Start the X-axis at 1 (instead of 0)

            // Position values are percentages of the chart, so the plot takes the left 80% of the
            // width and runs from 10% down to the bottom edge.
            chart1.ChartAreas["MainArea"].Position = new ElementPosition(0, 10, 80, 90); // Left 80%, top 10% of chart

            chart1.ChartAreas["MainArea"].AxisY.Title = "Leg Score"; // Y-axis title
            chart1.ChartAreas["MainArea"].AxisY.Minimum = 0;         // Start the Y-axis at 0
            chart1.MouseClick += Chart1_MouseClick;

            panel1.Controls.Add(chart1);
            chart1.Dock = DockStyle.Fill;

            // Gives these controls the chart's default background so they blend with it.
            label1.BackColor = chart1.BackColor;
            checkBox1.BackColor = chart1.BackColor;
            checkBox2.BackColor = chart1.BackColor;


            // Create a List with ChartType objects as DataSource
            var chartTypeItems = ChartDataLoader.AllowedChartTypes();
            // Matches the fallback marker size of 6 that PlotChart uses when this text does not
            // parse.
            textBox1.Text = "6";
            comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox1.DataSource = chartTypeItems;
            comboBox1.DisplayMember = "DisplayName";
            comboBox1.ValueMember = "Value";   // The actual ChartType enum value
            // Selects the fourth allowed chart type, which raises SelectedIndexChanged; the
            // resulting PlotChart call returns at once if no data has been set yet.
            comboBox1.SelectedIndex = 3;

            chart1.ChartAreas["MainArea"].BackColor = PlayerColorManager.Get("_AREA_BACK_COLOR", Color.White);
            chart1.BackColor = PlayerColorManager.Get("_CHART_BACK_COLOR", chart1.BackColor);
            var font = chart1.ChartAreas["MainArea"].AxisX.TitleFont;
            // Both axis titles use the X title's font family, two points larger.
            chart1.ChartAreas["MainArea"].AxisX.TitleFont = new Font(font.FontFamily, font.Size + 2);
            chart1.ChartAreas["MainArea"].AxisY.TitleFont = new Font(font.FontFamily, font.Size + 2);

            lstView = new ListView
            {
                View = View.Details,
                FullRowSelect = true,
                GridLines = false,
                BorderStyle = BorderStyle.None,
                BackColor = chart1.BackColor,
                ForeColor = chart1.ForeColor,
                HeaderStyle = ColumnHeaderStyle.None,
            };

            lstView.Columns.Add("Player", 100);
            lstView.Columns.Add("Wins", 40);

            chart1.Controls.Add(lstView);
            lstView.Width = 160;
            // This is only an initial placement; AlignListViewWithChartArea below overwrites it
            // from the "ListView" area.
            lstView.Height = chart1.Height - 20;
            // Position the list
            lstView.Left = chart1.Width - lstView.Width;
            lstView.Top = (int)(chart1.Height * 0.1);

            // Add additional area
            chart1.ChartAreas.Add("ListView");
            // This area holds no series and only reserves space in the layout. The list view is
            // laid over it in pixels converted from its percentage position.
            chart1.ChartAreas["ListView"].BackColor = Color.White;
            chart1.ChartAreas["ListView"].Position = new ElementPosition(80, 20, 15, 50);

            chart1.Resize += (s, d) =>
            {
                AlignListViewWithChartArea();
            };
             
            lstView.BackColor = Properties.Settings.Default.chartListViewBackColor;
            
            lstView.ItemSelectionChanged += LstView_ItemSelectionChanged;
            AlignListViewWithChartArea();

            // The handler is removed again in FormClosing, so the colour manager stops calling
            // into the closed form.
            PlayerColorManager.PlayerColorChanged += PlayerColorManager_PlayerColorChanged;
        }

        /// <summary>
        /// Reacts only once data is loaded. The two reserved keys set area or chart background
        /// colours; any other key is treated as a player name and replots only if that player is
        /// charted, since PlotChart re-reads player colours.
        /// </summary>
        private void PlayerColorManager_PlayerColorChanged(string key, Color color)
        {
            if (playerLegWins == null || playerLegWins.Count == 0)
            {
                return;
            }

            switch (key)
            {
                case "_AREA_BACK_COLOR":
                    chart1.ChartAreas["MainArea"].BackColor = color;
                    PlotChart();
                    break;
                case "_CHART_BACK_COLOR":
                    chart1.BackColor = color;
                    PlotChart();
                    break;
                default:
                    if (playerLegWins.ContainsKey(key))
                    {
                        PlotChart();
                    }
                    break;
            }
        }

        /// <summary>
        /// Set by Chart1_MouseClick while it selects a list row itself, so this selection handler
        /// does not highlight the same series a second time.
        /// </summary>
        bool isProgramSelection = false;
        /// <summary>
        /// When the user selects a row, finds the series with that name and restores the previously
        /// highlighted series' point borders. It then saves this series' border width and colour
        /// and draws its points with a 5-pixel black border.
        /// </summary>
        private void LstView_ItemSelectionChanged(object? sender, ListViewItemSelectionChangedEventArgs e)
        {
            if (isProgramSelection) return;
            if (e.IsSelected)
            {
                string name = e.Item.SubItems[0].Text;
                foreach (var item in chart1.Series)
                {
                    if (item.Name == name)
                    {
                        if (lastclickedserie is not null)
                        {
                            foreach (var p in chart1.Series[lastclickedserie.Name].Points)
                            {
                                p.BorderWidth = lastclickedserieborderwidth;
                                p.BorderColor = lastclickedseriecolor;
                            };
                        }
                        lastclickedserie = item;
                        lastclickedserieborderwidth = chart1.Series[item.Name].BorderWidth;
                        lastclickedseriecolor = chart1.Series[item.Name].BorderColor;
                        foreach (var p in chart1.Series[item.Name].Points)
                        {
                            p.BorderWidth = 5;
                            p.BorderColor = Color.Black;
                        };

                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Converts the area's percentage position to pixels. For example, on a 1000×500 chart the
        /// area (80, 20, 15, 50) gives Left 800, Top 100, Width 150 and Height 250.
        /// </summary>
        private void AlignListViewWithChartArea()
        {
            // Always recalculate ListView position based on "ListView" area size
            // It should already be the same as the custom area
            var area = chart1.ChartAreas["ListView"];
            var pos = area.Position; // relative to chart

            // Update ListView location and size to match area position
            lstView.Left = (int)(chart1.Width * (pos.X / 100));
            lstView.Top = (int)(chart1.Height * (pos.Y / 100));
            lstView.Width = (int)(chart1.Width * (pos.Width / 100));
            lstView.Height = (int)(chart1.Height * (pos.Height / 100));

            // The name column takes 70% of the list width; the Wins column keeps its own width.
            lstView.Columns[0].Width = (int)(lstView.Width * 0.7);
        }

        #endregion
        #region "get/set"

        /// <summary>
        /// Acts only when a data point is hit. A right click opens a colour picker and hands the
        /// choice to PlayerColorManager, which this form listens to through PlayerColorChanged. A
        /// left click selects the matching list row and highlights the series the same way a list
        /// selection does.
        /// </summary>
        private void Chart1_MouseClick(object sender, MouseEventArgs e)
        {
            var result = chart1.HitTest(e.X, e.Y);

            if (result.ChartElementType == ChartElementType.DataPoint)
            {
                var series = result.Series;

                if (e.Button == MouseButtons.Right)
                {
                    using (var cd = new ColorDialog())
                    {
                        cd.Color = series.Color;
                        if (cd.ShowDialog() == DialogResult.OK)
                        {
                            PlayerColorManager.SetColorForPlayer(series.Name, cd.Color);
                        }
                    }
                    return;
                }

                // Clearing raises ItemSelectionChanged with IsSelected false, which the list
                // handler ignores.
                lstView.SelectedItems.Clear();
                isProgramSelection = true; 
                foreach (ListViewItem item in lstView.Items)
                {
                    if (item.Text == series.Name)
                    {
                        item.Selected = true;
                        item.EnsureVisible();
                        break;
                    }
                }

                if (lastclickedserie is not null)
                {
                    foreach (var p in chart1.Series[lastclickedserie.Name].Points)
                    {
                        p.BorderWidth = lastclickedserieborderwidth;
                        p.BorderColor = lastclickedseriecolor;
                    };
                }
                lastclickedserie = series;
                lastclickedserieborderwidth = chart1.Series[series.Name].BorderWidth;
                lastclickedseriecolor = chart1.Series[series.Name].BorderColor;

                foreach (var p in chart1.Series[series.Name].Points)
                {
                    p.BorderWidth = 5;
                    p.BorderColor = Color.Black;
                };
                isProgramSelection = false;
                lstView.Focus();
            }
        }

        /// <summary>
        /// Write-only and does not plot; the caller must trigger PlotChart afterwards. The
        /// highlight is reset so the restore loops never look up a series name left over from the
        /// previous data.
        /// </summary>
        public Dictionary<string, List<int>> ChartData
        {
            set
            {
                playerLegWins = value;
                lastclickedserie = null;
            }

        }
        /// <summary>
        /// Setting the index replots through comboBox1_SelectedIndexChanged when the index actually
        /// changes.
        /// </summary>
        public void ChartType(int n)
        {
            comboBox1.SelectedIndex = n;
        }

        /// <summary>
        /// Ranks players by their last value, highest first. For example, {A:[1,2,3], B:[0,1,4]}
        /// lists B 4, then A 3.
        /// </summary>
        private void UpdateListView()
        {
            lstView.BeginUpdate();
            lstView.Items.Clear();

            foreach (var kvp in playerLegWins.OrderByDescending(x => x.Value.Last()))
            {
                var item = new ListViewItem(kvp.Key);
                item.SubItems.Add(kvp.Value.Last().ToString());
                lstView.Items.Add(item);
            }

            lstView.EndUpdate();
        }

        private Color GetRandomColor()
        {
            return Color.FromArgb(rnd.Next(256), rnd.Next(256), rnd.Next(256));
        }


        public void UpdateStat(Dictionary<string, int> data)
        {
        }

        /// <summary>
        /// SelectedValue can be something other than a SeriesChartType while the data source is
        /// being bound, so only a real chart type is applied.
        /// </summary>
        private void comboBox1_SelectedIndexChanged(object? sender, EventArgs e)
        {
            var selected = comboBox1.SelectedValue;

            if (selected is SeriesChartType chartType)
            {
                charttype = chartType;
                PlotChart();
            }
        }



        #endregion
        #region "buttons"
        /// <summary>
        /// When Dynamic is unchecked, the axes are fixed to the theoretical limits of a first-to-N
        /// match. When it is checked, they fit the games and scores actually present.
        /// </summary>
        public void PlotChart()
        {
            try
            {
                // Returning here leaves the method entirely, so UpdateListView and Refresh are
                // also skipped when there is no data.
                if (playerLegWins == null || playerLegWins.Count == 0)
                    return;

                int markersize = 6;
                if (int.TryParse(textBox1.Text, out int num))
                {
                    markersize = num; 
                }

                bool dynamicChart = !checkBox2.Checked;

                // --- Calculate theoretical max ---
                int targetLegs = _targetLeg; 
                int numPlayers = playerLegWins.Count;
                int numRounds = playerLegWins.Count > 0
                    ? playerLegWins.First().Value.Count
                    : 0;

                // If each game gives one leg to one player, every player can hold targetLegs-1
                // legs before someone must reach the target. With 3 players, first to 5, that is
                // 3*4+1 = 13 games.
                int StopCounter = (numPlayers * (targetLegs - 1))+1;

                // --- X axis ---
                chart1.ChartAreas["MainArea"].AxisX.Title = "Game Number";
                chart1.ChartAreas["MainArea"].AxisX.Interval = 1;
                chart1.ChartAreas["MainArea"].AxisX.Minimum = 1;
                chart1.ChartAreas["MainArea"].AxisX.Maximum =
                    dynamicChart
                    ? StopCounter
                    : numRounds;

                int maxY =
                    playerLegWins.Count > 0
                        ? playerLegWins.Values.SelectMany(list => list).Max()
                        : 0;

                // The limit is rounded up to a multiple of 5, for example 7 to 10, while 10 stays
                // 10.
                int ymax = dynamicChart ? targetLegs : maxY;

                while (ymax % 5 != 0) ymax++;

                // --- Y axis ---
                chart1.ChartAreas["MainArea"].AxisY.Title = "Leg Score";
                chart1.ChartAreas["MainArea"].AxisY.Minimum = 0;

                chart1.ChartAreas["MainArea"].AxisY.Maximum = ymax;

                // An Interval of 0 draws a single dashed line at the target score instead of
                // repeating it.
                StripLine sl = new StripLine
                {
                    Interval = 0,
                    IntervalOffset = targetLegs,
                    BorderColor = Color.DarkGray,
                    BorderWidth = 2,
                    BorderDashStyle = ChartDashStyle.Dash
                };
                chart1.ChartAreas["MainArea"].AxisY.StripLines.Clear();
                chart1.ChartAreas["MainArea"].AxisY.StripLines.Add(sl);

                // --- Series ---
                chart1.Series.Clear();

                foreach (var kvp in playerLegWins)
                {
                    var playerColor = PlayerColorManager.GetColorForPlayer(kvp.Key, 0);
                    var series = new Series(kvp.Key)
                    {
                        ChartType = charttype,
                        BorderWidth = 2,
                        MarkerStyle = MarkerStyle.Circle,
                        MarkerSize = markersize,
                        MarkerColor = playerColor,
                        Color = playerColor
                    };
                    chart1.Series.Add(series);

                    for (int i = 0; i < kvp.Value.Count; i++)
                    {
                        int v = kvp.Value[i];
                        series.Points.AddXY(i + 1, v);
                        // BorderWidth and MarkerColor belong to the whole series, so one game that
                        // reaches the target marks the entire line thick and gold.
                        if (v == targetLegs)
                        {
                            series.BorderWidth = 4;
                            series.MarkerColor = Color.Gold;
                        }
                    }
                }

                this.Text = string.Join(" ", "FirstTo ", FirstTo.ToString(), " Legs");
                // With Auto save ticked, every replot also saves the chart through the owner.
                if (checkBox1.Checked)
                {
                    button1.PerformClick();
                }
            }
            catch (Exception ex)
            {
                // After an error, the list view update and refresh below still run.
                MessageBox.Show($"Error plotting the chart: {ex.Message}", "Dart 2026", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }

            UpdateListView();
            this.Refresh();
        }

        private void frmScottPlot_FormClosing(object sender, FormClosingEventArgs e)
        {

            // Stores the window position and size in user settings.
            Properties.Settings.Default.frmCh1Pos = this.Location;
            Properties.Settings.Default.frmCh1Size = this.Size;
            Properties.Settings.Default.Save();

            PlayerColorManager.PlayerColorChanged -= PlayerColorManager_PlayerColorChanged;
        }

        /// <summary>
        /// Enter applies a newly typed marker size by replotting.
        /// </summary>
        private void textBox1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                PlotChart();
                e.Handled = true;
            }
        }


        #endregion
        #region "Buttons"
        private void button1_Click(object sender, EventArgs e)
        {
            // Requires the form to have been shown with a Form1 owner; the cast fails for any
            // other owner.
            var frm = (Form1)this.Owner;
            frm.SaveChart(playerLegWins, _targetLeg, GameID);
        }
        /// <summary>
        /// Toggling Dynamic switches between fixed and data-fitted axis limits.
        /// </summary>
        private void checkBox2_CheckedChanged(object sender, EventArgs e)
        {
            PlotChart();
        }

        #endregion

        /// <summary>
        /// Its DisplayName and Value properties match the DisplayMember and ValueMember names bound
        /// to comboBox1 in the Load handler.
        /// </summary>
        public class ChartTypeItem
        {
            private string m_name = string.Empty;

            public string DisplayName
            {
                get { return m_name; }
                set { m_name = value; }
            }

            public SeriesChartType Value { get; set; }
        }

    }
}

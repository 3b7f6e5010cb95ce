using DartFormulaAI.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace DartFormulaAI
{
    public partial class frmChartScroll : Form
    {
        int currentIndex = 0;
        private string cap = "";
        private int FirstToN = 0;
        private SeriesChartType charttype = SeriesChartType.Line;
        private Random rnd = new Random();
        List<GameChartData>? data;
        System.Windows.Forms.ListView lstView;
        Dictionary<string, Color> seriesColorMap = new Dictionary<string, Color>();
        private bool colorsmodified = false;
        private Series lastclickedserie = null;
        private int lastclickedserieborderwidth = 0;
        private Color lastclickedseriecolor;
        private bool isProgramSelection = false;
        private TimeSpan serietime;

        public frmChartScroll(string cap, List<GameChartData> dt)
        {
            InitializeComponent();
            this.cap = cap;
            SetChartData(dt);
        }
        public void SetChartData(List<GameChartData> dt)
        {
            data = dt;
            int maxValue = 0;

            foreach (var game in data)
            {
                foreach (var series in game.GameCharts) // each player
                {
                    List<int> playerData = series.Value;
                    for (int i = 0; i < playerData.Count; i++)
                    {
                        int value = playerData[i];
                        if (value > maxValue)
                            maxValue = value;
                    }
                }
            }
            // FirstToN is the highest leg count of any player in any game, used as the target line
            // and the Y axis top. Example: counts peaking at 7 give "First to 7".
            FirstToN = maxValue;
            // With an empty list serietime keeps its previous value, zero on first use.
            if (dt.Count > 0)
                serietime = dt[dt.Count- 1].DateCreated - dt[0].DateCreated;
        }
        public void SetCaption(string cap)
        {
            this.cap = cap;
        }
        public void DisplayLastGame()
        {
            if (data != null && data.Count > 0)
            {
                currentIndex = data.Count - 1;
                ShowGame(currentIndex);
            }
        }

        private void frmChartScroll_Load(object sender, EventArgs e)
        {
            List<frmScottPlot.ChartTypeItem> allowedCharts = ChartDataLoader.AllowedChartTypes();
            comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox1.DataSource = allowedCharts;
            comboBox1.DisplayMember = "DisplayName";
            comboBox1.ValueMember = "Value";
            // Ensure the Legend has a fixed background color
            chart1.Legends[0].BackColor = Color.White;

            chart1.MouseClick += Chart1_MouseClick; // Add event handler for right-click

            lstView = new System.Windows.Forms.ListView
            {
                View = System.Windows.Forms.View.Details,  // Allows column headers
                FullRowSelect = true,
                GridLines = false,
                BorderStyle = System.Windows.Forms.BorderStyle.None,
                BackColor = chart1.BackColor,  // Match chart background
                ForeColor = chart1.ForeColor,  // Match text color
                HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None  // Hide column headers
            };

            lstView.Columns.Add("Player", 100); // Width 100
            lstView.Columns.Add("Wins", 40);    // Width 40

            //Controls are always drawn in the order in which they are added --> need to add chart first
            chart1.Controls.Add(lstView); // Add to chart so both are inside the same window



            // Add items to the combo box
            comboBox2.Items.Add("PlotArea");
            comboBox2.Items.Add("PlotBorder");
            comboBox2.Items.Add("Legends");
            comboBox2.Items.Add("ListView");
            comboBox2.SelectedIndex = 0;  // Default selection



            lstView.Width = 160; // Keep fixed width
            lstView.Height = chart1.Height - 20; // Adjust height dynamically
            lstView.Left = chart1.Width - lstView.Width; // Align to right
            lstView.Top = (int)(chart1.Height * 0.1); // Keep 10% from top
            // Removes the designer's ChartArea1. The areas below are rebuilt by name, and the rest
            // of the form looks them up by these names.
            chart1.ChartAreas.Clear();

            // Using ElementPosition to set main chartarea and listviewarea
            chart1.ChartAreas.Add("MainArea");  // Main chart area
            // Positions are percentages of the chart: MainArea takes the left 80% and leaves the
            // top 10% for the title.
            chart1.ChartAreas["MainArea"].Position = new ElementPosition(0, 10, 80, 90);

            // Zoom in font in main chartarea
            // Increase the font size of the X-axis title by 2 points
            var mainArea = chart1.ChartAreas["MainArea"];
            var originalFont = mainArea.AxisX.TitleFont;
            // The +2 is relative to the new area's default font, not the designer's 10.2 pt,
            // because that area was cleared above.
            mainArea.AxisX.TitleFont = new Font(originalFont.FontFamily, originalFont.Size + 2);
            mainArea.AxisY.TitleFont = new Font(originalFont.FontFamily, originalFont.Size + 2);

            //Second chart area for the chartlistview
            chart1.ChartAreas.Add("ListView");
            chart1.ChartAreas["ListView"].BackColor = Color.White;
            // This area stays empty. It only reserves the rectangle that the ListView is laid over
            // in AlignListViewWithChartArea.
            chart1.ChartAreas["ListView"].Position = new ElementPosition(80, 20, 15, 50); // 15% width, 20% top, 50% height

            chart1.Resize += (s, c) => AlignListViewWithChartArea();

            // Overrides the provisional size and position set above.
            AlignListViewWithChartArea();
            EnableListViewDoubleBuffering(lstView);
            // Restores the backgrounds saved at closing. The legend color is not among them and
            // starts White each time.
            chart1.ChartAreas["MainArea"].BackColor = Settings.Default.chartPlotAreaBackColor;
            chart1.BackColor = Settings.Default.chartAreaBackColor;
            lstView.BackColor = Settings.Default.chartListViewBackColor;
            lstView.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(LstView_ItemSelectionChanged);
            // The hh format shows only the hours part of the span, so a series lasting 25 hours
            // reads "01:00:00".
            this.Text = cap + " - " + "Duration: " + serietime.ToString(@"hh\:mm\:ss");        
            // The handler is removed again in FormClosing.
            PlayerColorManager.PlayerColorChanged += PlayerColorManager_PlayerColorChanged;
        }

        private void PlayerColorManager_PlayerColorChanged(string name, Color color)
        {
            if (data == null || data.Count == 0) return;

            // Reserved names carry background colors and need no redraw. Any other name is a
            // player, and the current game is redrawn so its colors come back from
            // PlayerColorManager.
            if (name == "_AREA_BACK_COLOR")
            {
                chart1.ChartAreas["MainArea"].BackColor = color;
                return;
            }
            if (name == "_CHART_BACK_COLOR")
            {
                chart1.BackColor = color;
                return;
            }
            ShowGame(currentIndex);
        }

        private void LstView_ItemSelectionChanged(object? sender, ListViewItemSelectionChangedEventArgs e)
        {
            // Chart1_MouseClick sets this flag while it selects the row itself and has already
            // highlighted the series.
            if (isProgramSelection) return; // Ignore selection if triggered by ShowGame()

            if (e.IsSelected)
            {
                string name = e.Item.SubItems[0].Text;
                // Loop through the chart series and highlight if it matches the name
                foreach (var series in chart1.Series)
                
                {
                    if (series.Name == name)
                    {
                        // Restore the last clicked series
                        if (lastclickedserie != null)
                        {
                            // The restore looks the series up by name, so it reaches the current
                            // chart's series for that player, not the stored object.
                            foreach (DataPoint dp in chart1.Series[lastclickedserie.Name].Points)
                            {
                                dp.BorderWidth = lastclickedserieborderwidth;
                                dp.BorderColor = lastclickedseriecolor;
                            }
                        }
                        //update last series clicked (hit)
                        lastclickedserie = series;

                        // Saves the series-level border before the points are overridden, so the
                        // next selection can put it back. Only one series is highlighted at a
                        // time.
                        lastclickedserieborderwidth = chart1.Series[series.Name].BorderWidth;
                        lastclickedseriecolor = chart1.Series[series.Name].BorderColor;
                        // Change color of the selected series      
                        foreach (DataPoint dp in chart1.Series[series.Name].Points)
                        {
                            dp.BorderWidth = 5; // Make the border of markers thicker when selected
                            dp.BorderColor = Color.Black; // Add a contrasting border to the markers
                        }
                    }
                }
            }
        }
        private void EnableListViewDoubleBuffering(System.Windows.Forms.ListView lv)
        {
            // DoubleBuffered is protected, so it is set through reflection to reduce flicker when
            // the list is rebuilt. If the property is not found, nothing happens.
            typeof(System.Windows.Forms.ListView).GetProperty("DoubleBuffered", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.SetValue(lv, true, null);
        }
        /// <summary>
        /// Converts the "ListView" area's percentages to pixels. With a 762 px wide chart: Left =
        /// 609, Width = 114, player column = 79.
        /// </summary>
        private void AlignListViewWithChartArea()
        {
            var position = chart1.ChartAreas["ListView"].Position;

            // Calculate the pixel positions based on the percentage
            lstView.Left = (int)(chart1.Width * (position.X / 100.0f));
            lstView.Top = (int)(chart1.Height * (position.Y / 100.0f));
            lstView.Width = (int)(chart1.Width * (position.Width / 100.0f));
            lstView.Height = (int)(chart1.Height * (position.Height / 100.0f));
            lstView.Columns[0].Width = (int)(lstView.Width * 0.7); // Set 70% width
            chart1.Legends[0].Position.X = position.X;
            // Places the legend 10% below the list. With the area at Y 20 and height 50 it starts
            // at 80%.
            chart1.Legends[0].Position.Y = position.Y + (position.Height)+10;
        }
        private void Chart1_MouseClick(object? sender, System.Windows.Forms.MouseEventArgs e)
        {
            var hitTestResult = chart1.HitTest(e.X, e.Y);

            if (hitTestResult.ChartElementType == ChartElementType.DataPoint)
            {
                // HitTest reports the series that owns the clicked point, and the series name is
                // the player name.
                var series = hitTestResult.Series;

                if (e.Button == MouseButtons.Right) //MouseButtons.Right
                {
                    // Show color picker to change the color of the series
                    using (ColorDialog colorDialog = new ColorDialog())
                    {
                        colorDialog.Color = series.Color;

                        if (colorDialog.ShowDialog() == DialogResult.OK)
                        {
                            // Change color for all series with the same name
                            PlayerColorManager.SetColorForPlayer(series.Name, colorDialog.Color);
                            SetSeriesColor(series.Name, colorDialog.Color);                          
                        }
                    }
                }
                else
                {
                    
                    // This runs before the flag is set, but the deselect events it raises have
                    // IsSelected false, which the selection handler ignores.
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
                    if (lastclickedserie != null)
                    { 
                        foreach (DataPoint dp in chart1.Series[lastclickedserie.Name].Points)
                        {
                            dp.BorderWidth = lastclickedserieborderwidth;
                            dp.BorderColor = lastclickedseriecolor;
                        }
                    }
                    lastclickedserie = series;
                    lastclickedserieborderwidth = chart1.Series[series.Name].BorderWidth;
                    lastclickedseriecolor = chart1.Series[series.Name].BorderColor;
                    foreach (DataPoint dp in chart1.Series[series.Name].Points)
                    {
                        dp.BorderWidth = 5; // Make the border of markers thicker when selected
                        dp.BorderColor = Color.Black; // Add a contrasting border to the markers
                    }
                    lstView.Focus(); // Set focus on the ListView
                    isProgramSelection=false;/// flag  for sellection changed not doing anything for programmed selection change
                }
            }
        }

        private void SetSeriesColor(string seriesName, Color color)
        {
            seriesColorMap[seriesName] = color; // Store color for persistence
            // A name not in the chart only updates the map.
            if (chart1.Series.IndexOf(seriesName) >= 0)
            {
                chart1.Series[seriesName].Color = color;
            }
        }

        private void ApplyStoredColors()
        {
            foreach (var series in chart1.Series)
            {
                if (seriesColorMap.ContainsKey(series.Name))
                {
                    series.Color = seriesColorMap[series.Name]; // Apply stored color
                }
                else
                {
                    series.Color = GetRandomColor(); // Assign random color for new players
                    seriesColorMap[series.Name] = series.Color; // Store it
                }
            }
        }

        private Color GetRandomColor()
        {
            // FromArgb with three values gives a fully opaque color.
            return Color.FromArgb(rnd.Next(256), rnd.Next(256), rnd.Next(256)); // Generate random color
        }

        private void RollSeriesColors()
        {
            foreach (var series in chart1.Series)
            {
                // Define an array of possible colors
                Color[] possibleColors = new Color[]
                {
                Color.Red, Color.Green, Color.Blue, Color.Orange, Color.Purple,
                Color.Gold, Color.Cyan, Color.Magenta, Color.Brown, Color.Gray
                };

                // Assign a random color from the predefined list
                series.Color = possibleColors[rnd.Next(possibleColors.Length)];
                // The dice may repeat colors. ShowGame takes its colors from PlayerColorManager,
                // so this map does not carry them into the next redraw.
                SetSeriesColor(series.Name, series.Color);//store in dictionary
            }
        }

        private void comboBox1_SelectedIndexChanged(object? sender, EventArgs e)
        {
            object? selectedValue = comboBox1.SelectedValue;
            // Only SeriesChartType values redraw. Events raised while the DataSource and
            // ValueMember are still being bound do nothing.
            if (selectedValue is SeriesChartType selchartType)
            {
                // Safe to use chartType
                charttype = selchartType;
                ShowGame(currentIndex);
            }
        }

        private void ShowGame(int index)
        {
            // An index outside the loaded games leaves the chart unchanged.
            if (index < 0 || index >= data.Count) return; // Ensure valid index
            currentIndex = index;


            var games = data[index].GameCharts;
            // Also removes the designer's Series1, which points at the cleared ChartArea1.
            chart1.Series.Clear(); // Clear previous series

            // Remove (to avoid duplicates) existing FirstToN line before adding a new one
            chart1.ChartAreas["MainArea"].AxisY.StripLines.Clear();


            // Horizontal line at FirstToN
            var strip = new StripLine
            {
                Interval = 0,
                IntervalOffset = FirstToN,
                BorderColor = Color.Red,
                BorderWidth = 2
            };
            chart1.ChartAreas["MainArea"].AxisY.StripLines.Add(strip);

            foreach (var series in games)
            {
                // Create a new series for each player
                var newSeries = new Series(series.Key)
                {
                    ChartType = charttype,
                    MarkerStyle = MarkerStyle.Circle,   // Small circle markers
                    MarkerSize = 10,  // Adjust size
                    BorderWidth = 3,
                };
                #region SetColor
                // Use player-specific color (if exists, else assign random)
                Color seriesColor = PlayerColorManager.GetColorForPlayer(series.Key, 0);
                newSeries.Color = seriesColor;
                #endregion
                // Add data points
                for (int i = 0; i < series.Value.Count; i++)
                {
                    // Series are named by player key, so each key may occur only once per game.
                    newSeries.Points.AddXY(i + 1, series.Value[i]); // X = Round index, Y = Legs Won
                }

                // Add series to chart
                chart1.Series.Add(newSeries);
            }
            // Adjust AxisY so its highet value is even dividedible by 5
            int AxisYmaxValue = FirstToN;
            // Rounds the top of the axis up to a multiple of 5. FirstToN 7 gives 10, and 10 stays
            // 10.
            while (AxisYmaxValue%5!=0)
                AxisYmaxValue++;

            chart1.ChartAreas["MainArea"].AxisY.Minimum = 0; // Set initial Y range
            chart1.ChartAreas["MainArea"].AxisY.Maximum = AxisYmaxValue; // Set initial Y range
            chart1.ChartAreas["MainArea"].AxisX.Title = "Round";
            chart1.ChartAreas["MainArea"].AxisY.Title = "Won Legs";

            chart1.ChartAreas["MainArea"].AxisX.Minimum = 1;
            // X runs from 1 to the number of games.
            chart1.ChartAreas["MainArea"].AxisX.Maximum = data.Count;
            chart1.ChartAreas["MainArea"].AxisX.Interval = 1; // One tick per game
            chart1.ChartAreas["MainArea"].AxisX.Title = "Game Number";
            chart1.ChartAreas["MainArea"].AxisY.Title = "Won Legs";

            chart1.Titles[0].Text = $"GameID: {data[index].GameID} Progress (First to {FirstToN})"; // Update chart title
            // The status text counts games from 1.
            toolStripStatusLabel1.Text = $"Game ({index + 1}/{data.Count}) played: {data[index].DateCreated:dd-MM-yyyy HH:mm:ss}";
            UpdateListView();
            this.Refresh(); // Force UI update         
        }
        private void UpdateListView()
        {



            var games = data[currentIndex].GameCharts;

            lstView.BeginUpdate(); // Pause UI update for performance
            lstView.Items.Clear();

            // Sort series by total wins
            var sortedSeries = games.OrderByDescending(x => x.Value.Last()).ToList();

            foreach (var series in sortedSeries)
            {
                var listItem = new System.Windows.Forms.ListViewItem(series.Key); // Player name
                listItem.SubItems.Add(series.Value.Last().ToString()); // Last value (legs won) 
                lstView.Items.Add(listItem);
            }

            lstView.EndUpdate(); // Resume UI update
            

        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            if (data == null || data.Count == 0) return;
            // Wraps around: with 5 games, Next from the fifth goes to the first.
            int nextIndex = (currentIndex + 1) % data.Count;
            ShowGame(nextIndex);
        }

        private void btnPrev_Click(object sender, EventArgs e)
        {
            if (data == null || data.Count == 0) return;
            // Adding Count keeps the value non-negative: from index 0 with 5 games this gives 4.
            int prevIndex = (currentIndex - 1 + data.Count) % data.Count;
            ShowGame(prevIndex);
        }


        private void frmChartScroll_Shown(object sender, EventArgs e)
        {
            // The series opens on the last game.
            currentIndex = (data != null) ? data.Count - 1 : 0;
            if (comboBox1.Items.Count > 0)
            {
                // Setting the index may already redraw through SelectedIndexChanged. The explicit
                // ShowGame below makes sure the chart is drawn either way.
                comboBox1.SelectedIndex = 0;
                object? selectedValue = comboBox1.SelectedValue;
                if (selectedValue is SeriesChartType selchartType)
                {
                    // Safe to use chartType
                    charttype = selchartType;
                    ShowGame(currentIndex);
                }
                else
                {
                    // Check whether in this combi seriechart type or comboboxitem is acting as datasource
                    object? sel = comboBox1.SelectedItem;

                    if (sel is SeriesChartType selType)
                    {
                        charttype = selType;
                        ShowGame(currentIndex);
                    }
                }

            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Check that one combo item is there and is selected
            if (comboBox2.Items.Count > 0 && comboBox2.SelectedIndex > -1)
            {
                // Create color dialog preset with the current color
                using ColorDialog colorDialog1 = new ColorDialog();
                int index = comboBox2.SelectedIndex;
                // These cases must follow the order in which comboBox2's items are added in Load.
                switch (index)
                {   
                    case 0:// PlotArea (change plot area background color)
                        colorDialog1.Color = chart1.ChartAreas["MainArea"].BackColor;
                        break;
                    case 1: // PlotBorder (change chart1 background color)
                        colorDialog1.Color = chart1.BackColor;
                        break;
                    case 2: // Legends
                        colorDialog1.Color = chart1.Legends[0].BackColor;
                        break;
                    case 3: // ListView 
                        colorDialog1.Color = lstView.BackColor;
                        break;
                }
                
                // If user cancels, keep current
                if (colorDialog1.ShowDialog(this.Owner) == System.Windows.Forms.DialogResult.OK)
                {                        
                    switch (index)
                    {
                        case 0:// PlotArea (change plot area background color)
                            chart1.ChartAreas["MainArea"].BackColor = colorDialog1.Color;
                            break;
                        case 1: // PlotBorder (change chart1 background color)
                            chart1.BackColor = colorDialog1.Color;
                            break;
                        case 2: // Legends
                            chart1.Legends[0].BackColor = colorDialog1.Color;
                            break;
                        case 3: // ListView 
                            lstView.BackColor = colorDialog1.Color;
                            break;
                    }
                    // Only this button sets the flag, so colors changed in other ways do not
                    // trigger a save at closing.
                    colorsmodified = true;
                }
            }             
        }

        private void statusStrip1_Click(object sender, EventArgs e)
        {

        }

        private void frmChartScroll_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Saves only the three colors that Load restores.
            if (colorsmodified)
            {
                Settings.Default.chartPlotAreaBackColor = chart1.ChartAreas["MainArea"].BackColor;
                Settings.Default.chartAreaBackColor = chart1.BackColor;
                Settings.Default.chartListViewBackColor = lstView.BackColor;
                Settings.Default.Save();
            }
            // PlayerColorChanged is a static event. Unsubscribing keeps it from reaching this form
            // after it has closed.
            PlayerColorManager.PlayerColorChanged -= PlayerColorManager_PlayerColorChanged;
        }

        private void button2_Click(object sender, EventArgs e)
        {
            RollSeriesColors();
        }
    }
}

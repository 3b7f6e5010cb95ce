/*
 * Checks how the chart forms turn score data into series: the visit chart appends only rounds it
 * has not yet plotted plus winner points, the throws chart of a live match keeps bust and winner
 * points, the high-visit chart sizes its Y axis to the data, the remaining-score chart holds one
 * point per player, and a leg progress chart is stored once a leg is in history. Each test finds
 * the Chart control through the form's control tree and reads its points back.
 */
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using DartFormulaAI;

namespace DartFormulaAI.Tests
{
    public class ChartTests : DatabaseTest
    {
        /// <summary>
        /// Reads the first Y value of every point in series order, so a series can be compared with
        /// a plain array of plotted numbers.
        /// </summary>
        private static double[] Values(Series series) => series.Points.Select(p => p.YValues[0]).ToArray();

        [Fact]
        public void Visit_chart_adds_only_new_rounds_and_the_winning_visit() => OnUi(async () =>
        {
            var form = new frmPSChart("");
            var chart = form.Controls.OfType<Chart>().Single();
            form.Data = new Dictionary<string, List<int>> { ["Ann"] = new List<int> { 60 }, ["Ben"] = new List<int> { 26 } };
            form.LoadAllPlayers();
            // The second data set repeats round one; the assertions below show only the new values
            // 100 and 45 are appended, so rounds already plotted are not drawn twice.
            form.Data = new Dictionary<string, List<int>> { ["Ann"] = new List<int> { 60, 100 }, ["Ben"] = new List<int> { 26, 45 } };
            await form.UpdatePlayerScoresAnimated();
            // The winner point goes to Ann alone, after her last round, at X 3 with the label
            // Winner!; Ben's series keeps its two rounds.
            form.AddWinnerScore("Ann", 81);

            Assert.Equal(new double[] { 60, 100, 81 }, Values(chart.Series["Ann"]));
            Assert.Equal(new double[] { 26, 45 }, Values(chart.Series["Ben"]));
            Assert.Equal(new double[] { 1, 2, 3 }, chart.Series["Ann"].Points.Select(p => p.XValue));
            Assert.Equal("Winner!", chart.Series["Ann"].Points.Last().Label);
            Assert.Equal(PlayerColorManager.GetColorForPlayer("Ben"), chart.Series["Ben"].Color);
            // Round three is still appended although Ann's series already holds three points, so
            // new rounds are not found by comparing the data with the point count.
            form.Data = new Dictionary<string, List<int>> { ["Ann"] = new List<int> { 60, 100, 140 }, ["Ben"] = new List<int> { 26, 45, 85 } };
            await form.UpdatePlayerScoresAnimated();
            Assert.Equal(new double[] { 60, 100, 81, 140 }, Values(chart.Series["Ann"]));
            Assert.Equal(new double[] { 26, 45, 85 }, Values(chart.Series["Ben"]));
            // Trace of Ann's X values: rounds 1 and 2, the first winner point at 3, round three at
            // its own round number 3, then this winner point at 4.
            form.AddWinnerScore("Ann", 60);
            Assert.Equal(new double[] { 1, 2, 3, 3, 4 }, chart.Series["Ann"].Points.Select(p => p.XValue));
        });

        [Fact]
        public void Throws_chart_keeps_the_bust_and_winner_points()
        {
            OnForm(async form =>
            {
                var game = form.StartMatch(new List<(string, bool, int)> { ("Ann", false, 7), ("Ben", false, 7) });
                game.ChartVisitThrowsEnabled = true;
                // Ann scores 180 twice down to 141 while Ben throws single 1s, then her third
                // visit goes 81, 21 and below zero, a bust; the last S1 opens Ben's next visit.
                await Throw(form, "T20", "T20", "T20", "S1", "S1", "S1", "T20", "T20", "T20", "S1", "S1", "S1", "T20", "T20", "T20", "S1");
                // During play the throws chart is its own ChartPS2 window, with the chart inside a
                // panel.
                var chart = Application.OpenForms.OfType<ChartPS2>().Single().Controls.OfType<Panel>().Single().Controls.OfType<Chart>().Single();
                // Ann's nine points run from X 1 to 6 and then stay at 6 through the busted visit,
                // and point 7 carries the Bust! label.
                Assert.Equal(new double[] { 1, 2, 3, 4, 5, 6, 6, 6, 6 }, chart.Series["Ann"].Points.Select(p => p.XValue));
                Assert.Equal("Bust!", chart.Series["Ann"].Points[7].Label);
                // Ben ends his visit with two S1s, then Ann checks out 141 with T20, T19, D12 (60
                // + 57 + 24), which adds the Winner! point.
                await Throw(form, "S1", "S1", "T20", "T19", "D12");
                Assert.Equal("Winner!", chart.Series["Ann"].Points.Last().Label);
            });
        }

        [Fact]
        public void High_visits_chart_axis_fits_the_tallest_column() => OnUi(() =>
        {
            var form = new frmChartVisitHights
            {
                Data = new Dictionary<string, Dictionary<int, int>> { ["Ann"] = new Dictionary<int, int> { [100] = 30 }, ["Ben"] = new Dictionary<int, int> { [100] = 2 } }
            };
            form.Show();
            var axis = form.Controls.OfType<Panel>().Single().Controls.OfType<Chart>().Single().ChartAreas["MainArea"].AxisY;
            form.UpdateChart();
            form.UpdateChart();
            // Ann's column of 30 gives a maximum of 35, the same after the second call, so
            // repeated updates do not push the axis further.
            Assert.Equal(35, axis.Maximum);
            form.Data = new Dictionary<string, Dictionary<int, int>> { ["Ann"] = new Dictionary<int, int>() };
            form.UpdateChart();
            // With no columns at all the maximum falls to 5.
            Assert.Equal(5, axis.Maximum);
            form.Close();
            return Task.CompletedTask;
        });

        [Fact]
        public void Remaining_score_chart_shows_each_players_score() => OnUi(() =>
        {
            var form = new frmColChartP();
            var chart = form.Controls.OfType<MyDart.DartsScoreboard>().Single().Controls.OfType<Chart>().Single();
            form.SetData(new List<Player> { new Player("Ann", 0) { Score = 141 }, new Player("Ben", 0) { Score = 495 } });
            Assert.Equal(new[] { "Ann", "Ben" }, chart.Series.Select(s => s.Name));
            Assert.Equal(new double[] { 141 }, Values(chart.Series["Ann"]));
            // A second SetData changes Ann's point to 0 in place; the two series are not
            // duplicated.
            form.SetData(new List<Player> { new Player("Ann", 0) { Score = 0 }, new Player("Ben", 0) { Score = 495 } });
            Assert.Equal(new double[] { 0 }, Values(chart.Series["Ann"]));
            Assert.Equal(2, chart.Series.Count);
            return Task.CompletedTask;
        });

        [Fact]
        public void A_leg_progress_chart_is_saved_for_the_last_leg_of_the_match()
        {
            OnForm(async form =>
            {
                var game = form.StartMatch(new List<(string, bool, int)> { ("Ann", false, 7), ("Ben", false, 7) });
                var data = new Dictionary<string, List<int>> { ["Ann"] = new List<int> { 1 }, ["Ben"] = new List<int> { 0 } };
                form.SaveChart(data, 2, -1);
                // Before any leg is in history the call stores nothing.
                Assert.Empty(GameRepository.GetChartsForGame(-1));

                await NineDarter(form, game, 1);
                form.SaveChart(data, 2, -1);
                var saved = GameRepository.GetChartsForGame(-1).Single();
                // After leg 1 is saved the same call stores one chart that carries the saved leg's
                // index as its GameId, the name After Leg 1 and the target 2.
                Assert.Equal((GameHistory.GetGamesE().Single().Index, "After Leg 1", 2), (saved.GameId, saved.chartName, saved.Target));
                Assert.Equal(new[] { 1 }, saved.DataJson["Ann"]);
            });
        }
    }
}

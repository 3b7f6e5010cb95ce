/*
 * Checks the history store against the five legs SaveTwoMatches writes, which get indexes 1 to 5
 * in save order: listing and range queries, visit-by-visit replay, deletion, players and throws
 * read back, stored charts, grouping legs into matches by their notes, per-match leg counts and
 * named series.
 */
using System.Data.SQLite;
using System.Windows.Forms;
using DartFormulaAI;

namespace DartFormulaAI.Tests
{
    public class HistoryTests : DatabaseTest
    {
        /// <summary>
        /// A nine-dart 501: seven T20s make 420, then T19 and D12 add 57 and 24. Six S1s leave the
        /// loser on 495.
        /// </summary>
        private static readonly string[] NineDarts = { "T20", "T20", "T20", "T20", "T20", "T20", "T20", "T19", "D12" };
        private static readonly string[] Singles = { "S1", "S1", "S1", "S1", "S1", "S1" };

        /// <summary>
        /// Ann beats Ben 2-1 in games 1-3, then Ben wins 2-0 in games 4-5.
        /// </summary>
        private static void SaveTwoMatches()
        {
            SaveLeg("WIN First", 1, NewPlayer("Ann", 0, 1, NineDarts), NewPlayer("Ben", 495, 0, Singles));
            SaveLeg("WIN after", 2, NewPlayer("Ben", 0, 1, NineDarts), NewPlayer("Ann", 495, 1, Singles));
            SaveLeg("WIN Final", 3, NewPlayer("Ann", 0, 2, NineDarts), NewPlayer("Ben", 495, 1, Singles));
            SaveLeg("WIN First", 1, NewPlayer("Ben", 0, 1, NineDarts), NewPlayer("Ann", 495, 0, Singles));
            SaveLeg("WIN Final", 2, NewPlayer("Ben", 0, 2, NineDarts), NewPlayer("Ann", 495, 0, Singles));
        }

        /// <summary>
        /// Builds a leg record in memory only, for the series checks that need no database.
        /// </summary>
        private static GameRecord Leg(int id, string notes, string winner) => new GameRecord(id, DateTime.UtcNow, "501", winner, notes, 2);

        [Fact]
        public void Games_are_listed_newest_first_or_by_range()
        {
            SaveTwoMatches();
            // With no arguments legs come newest first; two bounds give that inclusive range
            // newest first, GetGamesOld gives the same, and reversed bounds return it oldest
            // first.
            Assert.Equal(new[] { 5, 4, 3, 2, 1 }, GameHistory.GetGamesE().Select(g => g.Index));
            Assert.Equal(new[] { 4, 3, 2 }, GameHistory.GetGamesE(2, 4).Select(g => g.Index));
            Assert.Equal(new[] { 4, 3, 2 }, GameHistory.GetGamesOld(2, 4).Select(g => g.Index));
            Assert.Equal(new[] { 2, 3, 4 }, GameHistory.GetGamesE(4, 2).Select(g => g.Index));
            // One bound lists from that index up, and defaultLimit keeps the newest two.
            Assert.Equal(new[] { 5, 4 }, GameHistory.GetGamesE(4).Select(g => g.Index));
            Assert.Equal(new[] { 5, 4 }, GameHistory.GetGamesE(defaultLimit: 2).Select(g => g.Index));
        }

        [Fact]
        public void A_saved_leg_replays_visit_by_visit()
        {
            SaveTwoMatches();
            var (players, info) = GameRepository.GetPlayersB(2);
            var replay = new RePlayMan();
            replay.SetReplay(players, info, true);
            // Leg 2: Ben's nine darts make three visits.
            Assert.Equal(3, replay.MaxVisits);
            var first = replay.GetVisits().ToDictionary(p => p.Name);
            // After visit one Ben's total is 501 - 180 = 321; for Ann Total is what is left, 498,
            // and Score the visit's 3 points.
            Assert.Equal((321, "T20, T20, T20"), (first["Ben"].Total, first["Ben"].LastVisitThrows));
            Assert.Equal((498, 3), (first["Ann"].Total, first["Ann"].Score));
            replay.SetVisit(3);
            var last = replay.GetVisits().ToDictionary(p => p.Name);
            Assert.Equal((0, "T20, T19, D12"), (last["Ben"].Total, last["Ben"].LastVisitThrows));
            // Ann's six darts fill only two visits, so at visit 3 she shows Game over!, and there
            // is no visit after it.
            Assert.Equal("Game over!", last["Ann"].LastVisitThrows);
            Assert.False(replay.Next());

            OnUi(() =>
            {
                var form = new frmReplay(players, info, 1);
                form.Show();
                var rows = form.Controls.Find("gridReplay", true).OfType<DataGridView>().Single().Rows.Cast<DataGridViewRow>();
                // Reading a formatted value runs the grid's cell formatting, which marks the winner's row.
                var colours = rows.ToDictionary(r => (string)r.Cells["PlayerName"].Value, r => r.Cells[0].FormattedValue != null ? r.DefaultCellStyle.BackColor : default);
                Assert.Equal(System.Drawing.Color.LightGoldenrodYellow, colours["Ben"]);
                Assert.NotEqual(System.Drawing.Color.LightGoldenrodYellow, colours["Ann"]);
                form.Close();
                return Task.CompletedTask;
            });
        }

        [Fact]
        public void A_deleted_game_leaves_the_list()
        {
            SaveTwoMatches();
            // The message counts the removed rows: one game and its two players.
            Assert.Equal("Deleted 1 games and 2 game players from history tables", GameRepository.DeleteGameHist(2));
            Assert.Equal(new[] { 5, 4, 3, 1 }, GameHistory.GetGamesE().Select(g => g.Index));
            Assert.Empty(GameRepository.GetPlayersBX(2));
            // Deleting an index that is already gone returns zero counts without throwing.
            Assert.Equal("Deleted 0 games and 0 game players from history tables", GameRepository.DeleteGameHist(2));
        }

        [Fact]
        public void A_games_players_and_their_throws_read_back()
        {
            SaveTwoMatches();
            var players = GameRepository.GetPlayersBX(3);
            Assert.Equal(("Ann", 2, 0, 9, "T20, T19, D12"), (players[0].Name, players[0].Leg, players[0].Score, players[0].ThrowsCount, players[0].LastVisitThrows));
            Assert.Equal(("Ben", 1, 495), (players[1].Name, players[1].Leg, players[1].Score));
            // The three-dart average is 501 / 9 × 3 = 167.
            Assert.Equal(167.0, players[0].Avg);

            // The lower-case name still finds Ben's throws.
            var (throws, gameType) = GameRepository.GetGamePlayThrowsB(3, "ben");
            Assert.Equal("501 First to 2", gameType);
            Assert.Equal(Singles, throws.Select(t => t.Th));

            using (var conn = new SQLiteConnection("Data Source=MyDart.db;Version=3;"))
            {
                conn.Open();
                var storage = new GameThrowStorage(conn);
                // Game 9 has no history row; the storage saves and loads throws for it all the
                // same.
                storage.XSaveThrows(9, "Cid", new List<(string, bool)> { ("T20", true), ("S5", false), ("D10", true), ("S1", true) });
                Assert.Equal(new[] { "T20", "S5", "D10", "S1" }, storage.LoadGamePlayThrows(9, "Cid").Select(t => t.Th));
                // Visits are cut every three throws and a not-ok throw reads back with #: four
                // throws give T20 S5# D10, then S1.
                Assert.Equal(new[] { "T20 S5# D10", "S1" }, storage.LoadVisits(9, "Cid").Select(v => string.Join(" ", v)));
                Assert.Equal(new[] { "S1 S1 S1", "S1 S1 S1" }, storage.LoadVisits(3, "Ben").Select(v => string.Join(" ", v)));
            }
        }

        [Fact]
        public void Charts_saved_for_a_game_read_back_in_order()
        {
            SaveTwoMatches();
            var data = new Dictionary<string, List<int>> { ["Ann"] = new List<int> { 1, 1 }, ["Ben"] = new List<int> { 0, 1 } };
            // Without a name the chart is called After Leg N; the third insert gets N = 3 although
            // only one default name came before, so N follows the charts already stored for the
            // game, the named one included.
            Assert.Equal("After Leg 1", GameRepository.InsertChartData(2, 2, data));
            Assert.Equal("Mine", GameRepository.InsertChartData(2, 3, data, "Mine"));
            Assert.Equal("After Leg 3", GameRepository.InsertChartData(2, 2, data));
            var charts = GameRepository.GetChartsForGame(2);
            Assert.Equal(new[] { "After Leg 1", "Mine", "After Leg 3" }, charts.Select(c => c.chartName));
            Assert.Equal(new[] { 0, 1 }, charts[1].DataJson["Ben"]);
            Assert.Equal(new[] { 1, 1 }, GameRepository.GetChartData(2)["Ann"]);
            // Charts belong to their game: game 1 has none.
            Assert.Empty(GameRepository.GetChartsForGame(1));
        }

        [Fact]
        public void Series_run_from_a_first_leg_to_the_next_final()
        {
            // Both checker variants must give the same result on the same legs.
            foreach (var check in new Action<List<GameRecord>>[] { new GameSerieChecker().CheckGameSerie, new GameSerieChecker().BCheckGameSerie })
            {
                var legs = new List<GameRecord> { Leg(1, "WIN First", "Ann"), Leg(2, "WIN after", "Ben"), Leg(3, "WIN Final", "Cid"),
                    Leg(4, "WIN First", "Ann"), Leg(5, "WIN Final", "Ben") };
                check(legs);
                // A WIN First leg gets the index of the next WIN Final as its GameEndID and takes
                // that final's winner as its name; the other legs keep -1 and their own winner.
                Assert.Equal(new[] { 3, -1, -1, 5, -1 }, legs.Select(l => l.GameEndID));
                Assert.Equal(new[] { "Cid", "Ben", "Cid", "Ben", "Ben" }, legs.Select(l => l.Name));
            }

            var unfinished = new List<GameRecord> { Leg(1, "WIN First", "Ann"), Leg(2, "WIN after", "Ann"),
                Leg(3, "WIN First", "Ben"), Leg(4, "WIN after", "Ben"), Leg(5, "WIN Final", "Ben") };
            new GameSerieChecker().CheckGameSerie(unfinished);
            // A second WIN First before any final drops the first one: leg 1 stays -1, and the
            // match from leg 3 ends at 5.
            Assert.Equal(new[] { -1, -1, 5, -1, -1 }, unfinished.Select(l => l.GameEndID));
        }

        [Fact]
        public void A_match_gives_each_players_legs_for_its_chart()
        {
            SaveTwoMatches();
            var games = GameRepository.GetGameSeries();
            new GameSerieChecker().CheckGameSerie(games);
            Assert.Equal(new[] { (1, 3), (4, 5) }, games.Where(g => g.GameEndID != -1).Select(g => (g.GameId, g.GameEndID)));

            var stats = GameRepository.GetPlayerStatsData(1).ToDictionary(s => s.PlayerName);
            // WonLegs runs leg by leg through match 1 to 3: Ann 1, 1, 2 against Ben 0, 1, 1, and
            // the match is first to 2.
            Assert.Equal(new[] { 1, 1, 2 }, stats["Ann"].WonLegs);
            Assert.Equal(new[] { 0, 1, 1 }, stats["Ben"].WonLegs);
            Assert.Equal(2, stats["Ann"].FirstToN);
            // Asked from leg 4, the second match's first leg, Ben's counts are 1 and 2 from legs 4
            // and 5.
            Assert.Equal(new[] { 1, 2 }, GameRepository.GetPlayerStatsData(4).Single(s => s.PlayerName == "Ben").WonLegs);
            // A match without its final leg yet runs on to the last saved leg.
            SaveLeg("WIN First", 1, NewPlayer("Cid", 0, 1, NineDarts), NewPlayer("Ann", 495, 0, Singles));
            Assert.Equal(new[] { 1 }, GameRepository.GetPlayerStatsData(6).Single(s => s.PlayerName == "Cid").WonLegs);
        }

        [Fact]
        public void A_saved_series_opens_game_by_game()
        {
            SaveTwoMatches();
            var series = GameRepository.AddSeries(1, 3, "Spring");
            // A name already in use gets a counter: the second Spring becomes Spring (2).
            Assert.Equal("Spring (2)", GameRepository.AddSeries(4, 5, "Spring").Description);
            Assert.Throws<ArgumentException>(() => GameRepository.AddSeries(1, 3, " "));

            OnUi(() =>
            {
                var combo = new System.Windows.Forms.ComboBox();
                GameRepository.LoadSeriesIntoComboBox(combo);
                Assert.Equal(new[] { "Spring", "Spring (2)" }, combo.Items.Cast<SeriesItem>().Select(s => s.Description).OrderBy(d => d));
                return Task.CompletedTask;
            });

            var games = ChartDataLoader.LoadGameRange(series.SeriesID);
            // The series spans legs 1 to 3, each carrying the won-leg counts up to that leg: Ann's
            // grow from 1 to 1, 1, 2.
            Assert.Equal(new[] { 1, 2, 3 }, games.Select(g => g.GameID));
            Assert.Equal(new[] { 1 }, games[0].GameCharts["Ann"]);
            Assert.Equal(new[] { 1, 1, 2 }, games[2].GameCharts["Ann"]);
            Assert.Equal(new[] { 0, 1, 1 }, games[2].GameCharts["Ben"]);
            Assert.Equal(DateTimeKind.Utc, games[0].DateCreated.Kind);
        }
    }
}

/*
 * Checks game rules that work without a running match: checkout suggestions with and without a
 * double finish, simulated throws on the board's geometry, tied places in commentary, numeric
 * sorting of player rows, the table of finishing sequences, and one leg saved to the database and
 * read back through both history and repository.
 */
using System.Windows.Forms;
using DartFormulaAI;

namespace DartFormulaAI.Tests
{
    public class GameLogicTests : DatabaseTest
    {
        [Fact]
        public void Checkout_texts_follow_the_double_out_rule()
        {
            // The third argument switches the double-out rule: 170 finishes on the bull, which
            // counts as a double, 169 and 1 have no double finish, and without the rule 57 and 177
            // are ended by plain trebles.
            Assert.Equal("T20,T20,DB", StringExtensions.CalculateCheckout(170, false, true));
            Assert.Equal("D20", StringExtensions.CalculateCheckout(40, false, true));
            Assert.StartsWith("No", StringExtensions.CalculateCheckout(169, false, true));
            Assert.StartsWith("No", StringExtensions.CalculateCheckout(1, false, true));
            Assert.Equal("T19", StringExtensions.CalculateCheckout(57, false, false));
            Assert.Equal("T20,T20,T19", StringExtensions.CalculateCheckout(177, false, false));

            // The player takes the rule from its assigned game: 81 opens with T19 (57, leaving D12
            // for 24), 40 is D20 at once, and 169, with no finish, gives an empty first dart.
            var player = new Player("Checker", 0) { Score = 81 };
            player.AssignDartGame(new DartGame(null, 501, new List<string>(), null) { CheckoutWithDouble = true });
            player.CalculateCheckout();
            Assert.Equal("T19", player.GetFirstOfCheckOut());
            player.Score = 40;
            player.CalculateCheckout();
            Assert.Equal("D20", player.GetFirstOfCheckOut());
            player.Score = 169;
            player.CalculateCheckout();
            Assert.Equal("", player.GetFirstOfCheckOut());
        }

        [Fact]
        public void Simulated_darts_land_by_board_geometry()
        {
            var rnd = new Random(1);
            Assert.Equal("T20", ThrowSimulator.SimulateThrow("T20", 0, 0, 0, rnd));
            Assert.Equal("D16", ThrowSimulator.SimulateThrow("D16", 0, 0, 0, rnd));
            Assert.Equal("S3", ThrowSimulator.SimulateThrow("S3", 0, 0, 0, rnd));
            Assert.Equal("SB", ThrowSimulator.SimulateThrow("SB", 0, 0, 0, rnd));
            Assert.Equal("DB", ThrowSimulator.SimulateThrow("DB", 0, 0, 0, rnd));
            // The 1 is the next sector clockwise from the 20, 18 degrees on.
            Assert.Equal("T1", ThrowSimulator.SimulateThrow("T20", 0, 18, 0, rnd));
            // 30 mm further out leaves the double ring and the board.
            Assert.Equal("0", ThrowSimulator.SimulateThrow("D20", 0, 0, 30, rnd));
            // 20 mm inward from the treble falls into the single bed of the 20.
            Assert.Equal("S20", ThrowSimulator.SimulateThrow("T20", 0, 0, -20, rnd));

            // A fixed seed and a second argument of 8 spread the 2000 darts: between 200 and 1000
            // hit T20, and some land in S20 and the neighbouring 1 and 5 sectors.
            var landed = Enumerable.Range(0, 2000).Select(_ => ThrowSimulator.SimulateThrow("T20", 8, 0, 0, rnd)).ToList();
            Assert.InRange(landed.Count(l => l == "T20"), 200, 1000);
            Assert.Contains("S20", landed);
            Assert.Contains("S1", landed);
            Assert.Contains("S5", landed);
            Assert.Throws<ArgumentException>(() => ThrowSimulator.SimulateThrow("X9", 0, 0, 0, rnd));

            // Pins the accuracy that one training game gives a simulated player created with 7.
            var sim = new Player("Sim", true, 7).Sim;
            PlayerTraining.PlayGame(ref sim, 0, false);
            Assert.Equal(7.5, sim.SimulationAccuracy);
        }

        [Fact]
        public void Commentary_ranks_tied_players_together()
        {
            var scores = new Dictionary<string, int> { ["Ann"] = 180, ["Ben"] = 180, ["Cid"] = 60 };
            var throws = new List<string> { "T20", "T20", "T20" };
            // Ann and Ben both have 180 and share first place; Cid's 60 ranks 3rd, not 2nd,
            // because both tied players count ahead of him.
            Assert.EndsWith("and is tied for first place with Ann at 180 points.", CommentaryMaker.GenerateThrowCommentary("Ben", throws, scores));
            Assert.EndsWith("and is in 3rd place.", CommentaryMaker.GenerateThrowCommentary("Cid", throws, scores));
        }

        [Fact]
        public void Player_rows_sort_scores_and_totals_as_numbers()
        {
            var low = new ListViewItem(new[] { "Ann", "67", "T20, S5, D1", "67", "" });
            var high = new ListViewItem(new[] { "Ben", "100", "T20, D20, 0", "100", "" });
            // As text 100 would sort before 67; the comparer reads columns 1 and 3 as numbers, so
            // 67 comes first ascending and last descending.
            Assert.True(new MyListViewComparer(1, SortOrder.Ascending).Compare(low, high) < 0);
            Assert.True(new MyListViewComparer(3, SortOrder.Ascending).Compare(low, high) < 0);
            Assert.True(new MyListViewComparer(3, SortOrder.Descending).Compare(low, high) > 0);
            // Comparers also order among themselves: with the same sort order, the one on column 1
            // compares below the one on column 3.
            Assert.True(new MyListViewComparer(1, SortOrder.Ascending).CompareTo(new MyListViewComparer(3, SortOrder.Ascending)) < 0);
        }

        [Fact]
        public void Finish_table_counts_every_ordered_sequence()
        {
            var table = StringExtensions.CalcABC();
            for (int darts = 1; darts <= 3; darts++)
                Assert.Equal((long)Math.Pow(62, darts), table.Where(r => r.darts == darts).Sum(r => (long)r.fillCount));
            Assert.Equal(1, table.Single(r => r.darts == 1 && r.artNum == 2 && r.score == 50).fillCount);
            // 6 on two darts ending on a treble: S3 T1 or T1 T1.
            Assert.Equal(2, table.Single(r => r.darts == 2 && r.artNum == 3 && r.score == 6).fillCount);
            // 100 on two darts ending on a double: T20 D20 or DB DB.
            Assert.Equal(2, table.Single(r => r.darts == 2 && r.artNum == 2 && r.score == 100).fillCount);
            Assert.Equal(1, table.Single(r => r.darts == 3 && r.artNum == 3 && r.score == 180).fillCount);
            // A total no sequence reaches, such as 23 with one dart, gets no row.
            Assert.DoesNotContain(table, r => r.darts == 1 && r.score == 23);
        }

        [Fact]
        public void A_leg_saved_in_a_new_database_reads_back()
        {
            var before = DateTime.UtcNow.AddSeconds(-5);
            // Entries marked with # are saved as not-ok throws: Ben's six entries count 4 throws,
            // and the fifth reads back with Ok false.
            var winner = NewPlayer("Ann", 0, 1, "T20", "T20", "T20", "T20", "T19", "D12");
            var loser = NewPlayer("Ben", 495, 0, "S1", "S1", "S1", "S1", "S1#", "-#");
            int id = SaveLeg("WIN First", 1, winner, loser);

            var game = GameHistory.GetGamesE().Single();
            Assert.Equal((id, "501 First to 2", 2, "Ann", 6, 1, "WIN First"), (game.Index, game.Type, game.Players, game.Winner, game.Throws, game.Legs, game.Notes));
            Assert.Equal(DateTimeKind.Utc, game.DateUtc.Kind);
            Assert.InRange(game.DateUtc, before, DateTime.UtcNow.AddSeconds(5));

            var (players, info) = GameRepository.GetPlayersB(id);
            Assert.Equal("501 First to 2", info.Description);
            Assert.Equal(new[] { "Ann", "Ben" }, players.Select(p => p.Name));
            Assert.Equal(new[] { "T20", "T20", "T20", "T20", "T19", "D12" }, players[0].Throws.Select(t => t.Th));
            Assert.Equal(4, players[1].ThrowsCount);
            Assert.False(players[1].Throws[4].Ok);
        }
    }
}

/*
 * Plays matches on the main form dart by dart and checks the game, the scoreboard labels and the
 * saved history after each step. Scores are traced from 501: T20 visits give 180, S1 visits 3, and
 * the nine-darter ends T20, T19, D12. The simulated-player test waits on history until its leg is
 * saved.
 */
using DartFormulaAI;

namespace DartFormulaAI.Tests
{
    /// <summary>
    /// Matches played through the main window: 501, first to 2, double out (its defaults).
    /// </summary>
    public class MatchTests : DatabaseTest
    {
        [Fact]
        public void A_new_match_registers_its_players_and_fills_the_board()
        {
            OnForm(async form =>
            {
                // Each tuple names a player, whether a simulator throws for it, and a number; the
                // first player listed starts.
                var game = form.StartMatch(new List<(string, bool, int)> { ("Ann", false, 7), ("Bot", true, 5) });
                Assert.Equal(new[] { "Ann", "Bot" }, game.Players.Select(p => p.Name));
                Assert.True(game.Players[1].Sim.UseSimulator);
                Assert.Same(game.Players[0], game.CurrentPlayer);
                Assert.All(game.Players, p => Assert.Equal(501, p.Score));
                // A new player already has the five high-visit buckets from 100 to 180.
                Assert.Equal(new[] { 100, 120, 140, 160, 180 }, new ScoreFetcher().GetInterestingScores(new[] { "Bot" })["Bot"].Keys);
                Assert.StartsWith("[  1] Ann", DartGameDisplay.ScoreBoardLabels[0].Text);
                await Task.CompletedTask;
            });
        }

        [Fact]
        public void The_scoreboard_ranks_an_added_player_and_scrolls_by_itself()
        {
            OnForm(async form =>
            {
                form.StartMatch(new List<(string, bool, int)> { ("Ann", false, 7), ("Ben", false, 7) });
                var labels = DartGameDisplay.ScoreBoardLabels;
                // Cid is added to the scoreboard, and showing from his row puts it, ranked 1, in
                // the third label.
                await DartGameDisplay.AddUpdate("Cid", 501, "", 0, "", 0);
                DartGameDisplay.ShowScoreboardFromPlayer(new Player("Cid", 0));
                Assert.StartsWith("[  1] Cid", labels[2].Text);

                DartGameDisplay.StartAutoScroll(50);
                await Task.Delay(400);
                DartGameDisplay.StopAutoScroll();
                Assert.StartsWith("Ann", labels[0].Text);

                DartGameDisplay.StartSmoothScroll(50);
                await Task.Delay(400);
                DartGameDisplay.StopSmoothScroll();
                Assert.Equal(System.Drawing.Color.LimeGreen, labels[0].ForeColor);
            });
        }

        [Fact]
        public void A_visit_ends_after_three_darts_and_the_next_player_starts_fresh()
        {
            OnForm(async form =>
            {
                var game = form.StartMatch(new List<(string, bool, int)> { ("Ann", false, 7), ("Ben", false, 7) });
                await Throw(form, "T20", "S5");
                // 501 - 60 - 5 = 436, and ArrowCount counts the darts left: one after two thrown.
                Assert.Equal((436, 1), (game.Players[0].Score, game.Players[0].ArrowCount));
                await Throw(form, "D10");
                Assert.Same(game.Players[1], game.CurrentPlayer);
                // The third dart hands over; Ben starts with three darts and an empty visit score.
                Assert.Equal((3, 0), (game.CurrentPlayer.ArrowCount, game.CurrentPlayer.CurrentVisitScore));
                // Lower case and surrounding spaces are accepted: 501 - 20 - 50 = 431.
                await Throw(form, "s20", " db ");
                Assert.Equal(431, game.Players[1].Score);
            });
        }

        [Fact]
        public void A_bust_restores_the_visit_and_passes_the_turn()
        {
            OnForm(async form =>
            {
                var game = form.StartMatch(new List<(string, bool, int)> { ("Ann", false, 7), ("Ben", false, 7) });
                // Two visits each: Ann 180 + 180 down to 141, Ben six single 1s.
                await Throw(form, "T20", "T20", "T20", "S1", "S1", "S1", "T20", "T20", "T20", "S1", "S1", "S1");
                // 81, then 21, then 21 - 60 drops below zero: a bust.
                await Throw(form, "T20", "T20", "T20");
                // The bust puts the score back to 141 and marks all three darts not ok, leaving
                // six valid throws.
                Assert.Equal(141, game.Players[0].Score);
                Assert.Same(game.Players[1], game.CurrentPlayer);
                Assert.Equal(new[] { false, false, false }, game.Players[0].GetLastVisitThrows().Select(t => t.Ok));
                Assert.Equal(6, game.Players[0].ValidThrowsCount());
            });
        }

        [Fact]
        public void Double_out_finishes_only_on_a_double()
        {
            OnForm(async form =>
            {
                var game = form.StartMatch(new List<(string, bool, int)> { ("Ann", false, 7), ("Ben", false, 7) });
                // Ann reaches 20 with T20, T20, S1 on her third visit (141 - 121).
                await Throw(form, "T20", "T20", "T20", "S1", "S1", "S1", "T20", "T20", "T20", "S1", "S1", "S1", "T20", "T20", "S1");
                Assert.Equal(20, game.Players[0].Score);
                // After Ben's visit, S20 leaves 0 without a double, so it busts: the score stays
                // 20 and the turn passes after one dart.
                await Throw(form, "S1", "S1", "S1", "S20");
                Assert.Equal((20, 0), (game.Players[0].Score, game.Players[0].WonLegs));
                // Ben's three S1s, then Ann's D10 takes exactly 20 on a double and wins the leg.
                await Throw(form, "S1", "S1", "S1", "D10");
                // The finishing dart returns only once the leg is saved.
                Assert.Single(GameHistory.GetGamesE());
                Assert.Equal(1, game.Players[0].WonLegs);
                Assert.Equal(("Ann", "D10"), GameRepository.LoadGamesFromDatabase().Single());
            });
        }

        [Fact]
        public void Legs_are_saved_with_their_notes_and_the_starter_moves_each_leg()
        {
            OnForm(async form =>
            {
                var game = form.StartMatch(new List<(string, bool, int)> { ("Ann", false, 7), ("Ben", false, 7) });
                await NineDarter(form, game, 1);
                // The starter moves each leg: Ben opens leg 2 and Ann leg 3.
                Assert.Same(game.Players[1], game.CurrentPlayer);
                Assert.False(game.IsGameOver);
                await NineDarter(form, game, 2);
                Assert.Same(game.Players[0], game.CurrentPlayer);
                await NineDarter(form, game, 3);
                // Ann's wins in legs 1 and 3 make 2, so the first-to-2 match is over.
                Assert.True(game.IsGameOver);

                var legs = GameHistory.GetGamesE().OrderBy(g => g.Index).ToList();
                Assert.Equal(new[] { "WIN First", "WIN after", "WIN Final" }, legs.Select(l => l.Notes));
                Assert.Equal(new[] { "Ann", "Ben", "Ann" }, legs.Select(l => l.Winner));
                Assert.Equal(new[] { 1, 2, 3 }, legs.Select(l => l.Legs));
                Assert.All(legs, l => Assert.StartsWith("501", l.Type));
                Assert.Equal(9, legs[0].Throws);
                var final = GameRepository.GetPlayersBX(legs[2].Index).ToDictionary(p => p.Name);
                Assert.Equal((2, 0), (final["Ann"].Leg, final["Ann"].Score));
                Assert.Equal((1, 495), (final["Ben"].Leg, final["Ben"].Score));
                // Ann's two nine-darters each hold two 180 visits, giving 4.
                Assert.Equal(4, new ScoreFetcher().GetInterestingScores(new[] { "Ann" })["Ann"][180]);
            });
        }

        [Fact]
        public void Simulated_players_throw_by_themselves_until_paused()
        {
            OnForm(async form =>
            {
                var game = form.StartMatch(new List<(string, bool, int)> { ("Sim1", true, 7), ("Sim2", true, 7) });
                foreach (var player in game.Players)
                {
                    // No scatter and a seed per name make each simulated dart land where it aims,
                    // every run.
                    player.Sim.stdDevMm = 0;
                    player.Sim.rnd = new Random(player.Name.Length);
                }
                // While paused the current player throws nothing, even after 1.5 seconds.
                game.IsPaused = true;
                await Task.Delay(1500);
                Assert.Empty(game.CurrentPlayer.Throws);
                game.IsPaused = false;
                // With almost no scatter each dart lands where it aims: T20s, then T20, T19, D12.
                await Until(() => GameHistory.GetGamesE().Count == 1, 30);
                var leg = GameHistory.GetGamesE().Single();
                // Sim1 starts, so it finishes in nine darts before Sim2 completes its own.
                Assert.Equal(("Sim1", 9), (leg.Winner, leg.Throws));
                Assert.Equal(("Sim1", "T20, T19, D12"), GameRepository.LoadGamesFromDatabase().Single());
            });
        }
    }
}

/*
 * Tests for the statistics queries run against a database that starts empty for each test. Each
 * test saves one or two legs through the shared helpers, or registers players and saves their
 * high-visit counts, then checks what the repository and score fetcher read back. Game IDs 1 and 2
 * follow the order in which the legs are saved.
 */
using DartFormulaAI;

namespace DartFormulaAI.Tests
{
    public class StatisticsTests : DatabaseTest
    {
        /// <summary>
        /// Ann wins a nine-dart leg; Ben busts one visit and has six counted darts.
        /// </summary>
        private static void SaveLegWithBust()
        {
            var ann = NewPlayer("Ann", 0, 1, "T20", "T20", "T20", "T20", "T20", "T20", "T20", "T19", "D12");
            // Ben's darts marked "#" are his bust visit: they are stored but not counted, which
            // leaves six counted darts out of nine.
            var ben = NewPlayer("Ben", 441, 0, "S20", "S20", "S20", "T20#", "T20#", "-#", "S1", "S1", "S1");
            // 438 is 501 minus 60 from the first visit and 3 from the last; the bust visit scores
            // nothing.
            ben.Score = 438;
            SaveLeg("WIN First", 1, ann, ben);
        }

        [Fact]
        public void Busts_and_success_rates_count_every_dart()
        {
            SaveLegWithBust();
            var busts = GameRepository.GetBustStats().ToDictionary(b => b.PlayerName);
            Assert.Equal((9, 0), (busts["Ann"].TotalThrows, busts["Ann"].FailedThrows));
            // All nine of Ben's darts are totalled, and the three bust darts are the failed ones.
            Assert.Equal((9, 3), (busts["Ben"].TotalThrows, busts["Ben"].FailedThrows));
            // The rate expected here is 8 of 9 as a percentage, not 6 of 9, although three darts
            // failed.
            Assert.Equal(88.889, busts["Ben"].SuccessRate, 3);
            Assert.Equal(100.0, busts["Ann"].SuccessRate);
            // Ben has a single bust visit, so his name is listed once with a count of 1.
            Assert.Equal(new[] { ("Ben", 1) }, GameRepository.GetBusts("Ben"));

            var stats = GameRepository.GetExPlayerBusts().ToDictionary(b => b.PlayerName);
            Assert.Equal((1, 1, 100.0), (stats["Ann"].Wins, stats["Ann"].Games, stats["Ann"].WinPersentage));
            Assert.Equal((0, 3), (stats["Ben"].Wins, stats["Ben"].FailedThrows));
            // Ann finished the one leg from 501, so her average per game is 501 to one decimal.
            Assert.Equal(501.0, stats["Ann"].AvgScorePrGame, 1);
        }

        [Fact]
        public void High_visits_add_up_per_registered_player()
        {
            var ann = new Player("Ann", 0);
            GameRepository.AddRegisteredPlayer(ann);
            GameRepository.AddRegisteredPlayer(new Player("Ben", 0));
            ann.hitCountsArray[59] = 7;
            var scores = new Dictionary<string, Dictionary<int, int>> { ["Ann"] = new Dictionary<int, int> { [180] = 2, [140] = 1 } };
            GameRepository.SavePlayerStats(new List<Player> { ann }, scores);
            // Saving the same counts twice adds them: Ann's 180s go from 2 to 4 and her 140s from
            // 1 to 2.
            GameRepository.SavePlayerStats(new List<Player> { ann }, scores);

            var all = new ScoreFetcher().GetHighScores();
            Assert.Equal(new[] { 0, 0, 2, 0, 4 }, all["Ann"].OrderBy(s => s.Key).Select(s => s.Value));
            // Ben is registered but has no saved counts, so each of his entries reads back as
            // zero.
            Assert.All(all["Ben"].Values, v => Assert.Equal(0, v));
            var match = new ScoreFetcher().GetInterestingScores(new[] { "Ann" });
            Assert.Equal(4, match["Ann"][180]);
            // Only the names passed in are fetched, so Ben is left out.
            Assert.False(match.ContainsKey("Ben"));
        }

        [Fact]
        public void Winners_last_visits_are_listed_per_leg()
        {
            SaveLegWithBust();
            SaveLeg("WIN Final", 2, NewPlayer("Ben", 0, 1, "DB"), NewPlayer("Ann", 40, 1, "S1"));
            // Each leg lists its winner and that winner's last visit. In leg 1 that is Ann's final
            // three darts.
            Assert.Equal(new[] { ("Ann", "T20, T19, D12"), ("Ben", "DB") }, GameRepository.LoadGamesFromDatabase());
        }

        [Fact]
        public void Legs_by_throw_count_for_winners_or_everyone()
        {
            SaveLegWithBust();
            SaveLeg("WIN Final", 2, NewPlayer("Ben", 0, 1, "T20", "T20"), NewPlayer("Ann", 40, 1, "S1", "S1", "S1", "S1", "S1", "S1"));
            Assert.Equal(new[] { (1, "Ann") }, GameRepository.PlayerByNThrows(9, "Winner").Select(r => (r.GameID, r.PlayerName)));
            // Ben counts 6 darts in leg 1 and Ann throws 6 in leg 2, so both match once losers are
            // included.
            Assert.Equal(new[] { (1, "Ben"), (2, "Ann") }, GameRepository.PlayerByNThrows(6, "All").Select(r => (r.GameID, r.PlayerName)));
            // Ben won leg 2 with 2 darts, not 6, so no winner matches.
            Assert.Empty(GameRepository.PlayerByNThrows(6, "Winner"));
        }

        [Fact]
        public void Nine_dart_legs_list_every_player_of_the_leg()
        {
            SaveLegWithBust();
            SaveLeg("WIN Final", 2, NewPlayer("Ben", 0, 1, "T20", "T20"), NewPlayer("Ann", 40, 1, "S1"));
            // Both players of leg 1 are returned with their counted darts. The rows are sorted
            // here because their order is not checked.
            Assert.Equal(new[] { (1, 6), (1, 9) }, GameRepository.Test().Select(r => (r.GameID, r.ThrowsCount)).OrderBy(r => r.Item2));
        }

        [Fact]
        public void A_players_totals_cover_all_saved_legs()
        {
            SaveLegWithBust();
            SaveLeg("WIN Final", 2, NewPlayer("Ben", 0, 1, "T20", "T20"), NewPlayer("Ann", 40, 1, "S1"));
            var ben = new Player("Ben", 0);
            // Ben has 6 counted darts in leg 1 and 2 in leg 2.
            Assert.Equal(8, GameRepository.AllThrows(ben));
            var throws = GameRepository.AllThrowsList(ben);
            // The list also holds the three bust darts: 9 plus 2.
            Assert.Equal(11, throws.Count);
            Assert.Equal(3, throws.Count(t => !t.Ok));
            Assert.Equal(0, GameRepository.AllThrows(new Player("Nobody", 0)));
        }

        [Fact]
        public void A_saved_colour_is_read_back_with_the_other_settings_kept()
        {
            var settings = DartFormulaAI.Properties.Settings.Default;
            try
            {
                settings.SB_BACK = System.Drawing.Color.Teal;
                settings.Save();
                settings.Reload();
                Assert.Equal(System.Drawing.Color.Teal, ThemeSettings.Get("SB_BACK"));
                // Saving one colour leaves the other stored settings as they were.
                Assert.Equal(System.Drawing.Color.White, ThemeSettings.Get("SB_FORE"));
                Assert.Equal(new System.Drawing.Size(616, 439), settings.frmCh3Size);
            }
            finally
            {
                // Reset restores the defaults, so tests that run later do not see Teal.
                settings.Reset();
            }
        }
    }
}

using Newtonsoft.Json;
using System.Data.SQLite;

namespace DartFormulaAI
{
    /// <summary>
    /// This class handles the replay of the players' throws in a recorded game.
    /// It lets you step through visits one at a time, showing the result of each
    /// visit (how many points the player scored and how many remained).
    /// </summary>
    public class RePlayMan
    {
        private List<PlayerBInfo> _Replay;
        int _MaxVisits;
        List<string> _startName;
        private int _startTotal = Worker.StartTotal;
        private int _currentvisit = 1;

        public int MaxVisits { get
            {
                return _MaxVisits;
            }}

        public int PlayerCount { get
            {
                return _Replay.Count;
            } }

        public int CurrentVisit { get
            {
                return _currentvisit;
            }}
        /// <summary>
        /// Replaces the replayed players and resets the position to the first visit, or to the last
        /// when lastindex is set.
        /// </summary>
        public void SetReplay(List<PlayerBInfo> pls, GameRepository.GameInfo ginfo, bool first = false, bool lastindex = false)
        {
            _Replay = pls;
            // Visits are counted in blocks of three throws, rounded up, so a player with 7 throws
            // has 3 visits; the longest player sets the replay length. Throws an exception if pls
            // is empty, since Max needs at least one element.
            _MaxVisits = _Replay.Max(p => (int)Math.Ceiling(p.Throws.Count / 3.0));
            if (lastindex) 
                _currentvisit = _MaxVisits;
            else
                _currentvisit = 1;
            if (first)
            {
                // Start total is read only from the first three characters of the description,
                // e.g. "501 ..." gives 501; a shorter description throws, and a non-numeric prefix
                // keeps the current start total.
                if (int.TryParse(ginfo.Description.Substring(0, 3), out int startTotal))
                    _startTotal = startTotal;
                // Names are captured only on the first call, so later calls with a reordered or
                // changed list keep the original names.
                _startName = [];
                foreach (var pl in _Replay)
                {
                    _startName.Add(pl.Name);
                }
            }
        }

        public bool Prev()
        {
            if (_currentvisit > 1)
            {
                _currentvisit--;
                return true;
            }
            return false;
        }

        List<string> StartName
        {
            get
            {
                if (_startName == null)
                    _startName = [];
                return _startName;
            }
        }

        public bool Next()
        {
            // Only advance if not already at the last visit
            if (_currentvisit < _MaxVisits)
            {
                _currentvisit++;
                return true;
            }

            // No more visits – stay where we are
            return false;
        }


        /// <summary>
        /// Remaining total before visit <paramref name="visit"/>, i.e. after visits 1 … visit - 1.
        /// </summary>
        private int ComputeTotalAtVisit(PlayerBInfo p, int visit)
        {
            // Visit 1 considers 0 throws, so the total before it is the full start total; visit 4
            // considers the first 9 throws.
            int throwsToConsider = (visit - 1) * 3;               // all full visits so far

            var relevant = p.Throws
                            .Take(throwsToConsider)
                            .Select(t => new ThrowRecord(t.Th, t.Ok))
                            .ToList();

            int scoredSoFar = EnumerableExtensions.ComputeTotalScoreFromThrows(relevant);

            // Subtracts only what the scoring helper counts, so throws it scores as 0 leave the
            // total unchanged.
            return _startTotal - scoredSoFar;
        }


        public void SetVisit(int v)
        {
            if (v >= 1 && v <= _MaxVisits)
                _currentvisit = v;
        }
        /// <summary>
        /// Builds one display row per player for the current visit, in the same order as the replay
        /// list, with newly created PlayerBInfo objects.
        /// </summary>
        public List<PlayerBInfo> GetVisits()
        {
            List<PlayerBInfo> result = [];
            // Index of the first throw of the current visit; visit 3 starts at throw 6.
            int throwsToConsider = _currentvisit * 3 - 3;
            foreach (var player in _Replay)
            {
                int score;
                string checkout;


                // --- the player's remaining total before the current visit ---
                int currentTotal = ComputeTotalAtVisit(player,_currentvisit);

                // Then compute checkout from currentTotal
                checkout = StringExtensions.CalculateCheckout(currentTotal, false, true);
                // Full visit: all three throws exist. The two branches below handle a partial last
                // visit and a player who has already stopped throwing.
                if (player.Throws.Count > throwsToConsider + 2)
                {
                    var throws = player.Throws[throwsToConsider];
                    var throwsB = player.Throws[throwsToConsider + 1];
                    var throwsC = player.Throws[throwsToConsider + 2];
                    score = EnumerableExtensions.ComputeTotalScoreFromThrows([throws, throwsB, throwsC]);

                    var newPlayerB = new PlayerBInfo
                    {
                        Name = player.Name,
                        Leg = player.Leg,
                        LastVisitThrows = throws.DisplayTh + ", " + throwsB.DisplayTh + ", " + throwsC.DisplayTh,
                        Score = score,
                        ThrowsCount = player.ThrowsCount,
                        CheckOut = checkout,
                        Avg = ComputeAvgAtVisit(player, _currentvisit),
                        Total = currentTotal - score
                    };
                    result.Add(newPlayerB);
                } 
                else if(player.Throws.Count > throwsToConsider)
                {
                    // The individual throws that belong to the requested visit
                    var thisVisitThrows = player.Throws
                                              .Skip(throwsToConsider)   // grab the block of 3 throws
                                              .Take(3)                  // just those three
                                              .ToList();

                    // The same per-throw scoring as for the last visit
                    int visitScore = EnumerableExtensions.ComputeTotalScoreFromThrows(thisVisitThrows);

                    // The PlayerBInfo with the numbers of this visit
                    var newPlayerB = new PlayerBInfo
                    {
                        Name = player.Name,
                        Leg = player.Leg,

                        // Show the real throws (e.g. “T5, D20, 55”)
                        LastVisitThrows = string.Join(", ",
                                                      thisVisitThrows.Select(t => t.DisplayTh)),

                        // This is the *visit* score, not the whole leg
                        Score = visitScore,

                        ThrowsCount = player.ThrowsCount,
                        CheckOut = checkout,
                        Avg = ComputeAvgAtVisit(player, _currentvisit),

                        // The remaining total at this visit
                        Total = currentTotal - visitScore
                    };

                    // Added to the list that is handed back to the UI
                    result.Add(newPlayerB);
                }
                else
                {
                    // Player has no throws for this visit → show “Game over!”
                    result.Add(new PlayerBInfo
                    {
                        Name = player.Name,
                        Leg = player.Leg,
                        LastVisitThrows = $"Game over!",
                        ThrowsCount = player.ThrowsCount,
                        Avg = ComputeAvgAtVisit(player, _currentvisit),
                        CheckOut = checkout, 
                        Total = currentTotal
                    }) ;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns 0 for visit numbers below 1 or a player with no throws.
        /// </summary>
        public static double ComputeAvgAtVisit(PlayerBInfo p, int visitNumber)
        {
            // Returns before slicing, so a negative visit number never reaches Take.
            if (visitNumber < 1) return 0;        // no visits → average 0
            // Uses all throws up to and including this visit, so the average covers the leg so
            // far, not just one visit.
            int throwsCount = visitNumber * 3; // every visit is three darts
            var thrown = p.Throws.Take(throwsCount).ToList();
            if (thrown.Count == 0) return 0;             // safety net

            double sum = thrown.Sum(t => EnumerableExtensions.ComputeTotalScoreFromThrow(t));
            // Per-dart mean scaled to three darts: 180 points over 6 throws gives 30 per dart, so
            // 90 per visit. A short final visit still averages per dart thrown.
            return sum / thrown.Count * 3;              // average per three‑dart visit
        }


    }

    /// <summary>
    /// A simple holder for one step of the replay.
    /// </summary>
    public class ReplayStep
    {
        /// <summary>
        /// Which visit number this step represents (1, 2, 3...)
        /// </summary>
        public int VisitNumber { get; set; }

        /// <summary>
        /// How many points were scored in this visit (e.g. 82)
        /// </summary>
        public int VisitScore { get; set; }

        /// <summary>
        /// How many points remained before this visit started
        /// </summary>
        public int RemainingScore { get; set; }

        public string PlayerName { get; set; } = string.Empty;
        public string Throws { get; set; } = string.Empty;
        public int Total { get; set; } = Worker.StartTotal; // defaults to StartTotal

        public double Avg { get; set; } 
        public int Leg { get; set; }
        public string Checkout { get; set; } = string.Empty;
    }
}

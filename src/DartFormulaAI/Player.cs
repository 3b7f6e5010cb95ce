using System.Drawing;
using System.Runtime.InteropServices;
namespace DartFormulaAI
{
    public class Player
    {
        public DartGame Game { get; private set; }
        /// <summary>
        /// Defaults to an 8 mm spread with no bias and accuracy 7; the first Player constructor
        /// leaves the field-default struct, so UseSimulator is false and all numbers are zero
        /// there.
        /// </summary>
        public struct Simulator
        {
            public bool UseSimulator;
            public double stdDevMm;      // σ в мм — например 8 мм = средне-быстрый
            public double biasAngleDeg;  // систематический сдвиг по углу
            public double biasRadiusMm;  // систематический сдвиг по радиусу
            public double SimulationAccuracy;
            public System.Random? rnd;
            public Simulator()
            {
                rnd = null;
                UseSimulator = true;
                stdDevMm = 8.0;
                biasAngleDeg = 0.0;
                biasRadiusMm = 0.0;
                SimulationAccuracy = 7;
            }
        }
        // Инициализация. rng — seeded random
        public Simulator Sim;
        public Color chartColor;
        public Player(string name, int colorIndex = 0)
        {
            Name = name;
            // Seeded from a fresh Guid hash so players created in the same tick do not share a
            // random sequence.
            Sim.rnd = new System.Random(Guid.NewGuid().GetHashCode());
            Throws = new List<ThrowRecord>();
            chartColor = PlayerColorManager.GetColorForPlayer(Name, colorIndex);
        }

        /// <summary>
        /// Sets every simulator field explicitly, since the struct field otherwise starts at all
        /// zeros and false.
        /// </summary>
        public Player(string name, bool UseSim, int SimAcu, int colorIndex = 0)
        {
            Name = name;
            Sim.UseSimulator = UseSim;
            Sim.SimulationAccuracy = SimAcu;
            Sim.stdDevMm = 8.0;
            Sim.biasAngleDeg = 0.0;
            Sim.biasRadiusMm = 0.0;
            Sim.rnd = new System.Random(Guid.NewGuid().GetHashCode());
            Throws = new List<ThrowRecord>();
            chartColor = PlayerColorManager.GetColorForPlayer(Name, colorIndex);
        }

        /// <summary>
        /// A player is bound to at most one game; a second assignment throws instead of silently
        /// replacing it.
        /// </summary>
        public void AssignDartGame(DartGame game)
        {
            if (game == null)
                throw new ArgumentNullException(nameof(game));

            // Prevent assigning multiple games
            if (Game != null)
                throw new InvalidOperationException($"{Name} already has a game assigned.");

            Game = game;
        }

        private static Random random = new Random(); // use a private, shared Random

        private static Color GetRandomColor()
        {
            // Full color, alpha = 255 for opaque
            return Color.FromArgb(
                random.Next(100, 256), // R
                random.Next(100, 256), // G
                random.Next(100, 256)  // B
            );
        }

        private Color GetSomeNiceColors(bool random = false)
        {
            return random ? ColorHelper.GetRandomColor() : ColorHelper.GetNextColor(0);

        }

        private string _checkout = string.Empty;
        public string Checkout { get { return _checkout; } set { _checkout = value; } }

        public string Name { get; set; }
        public string TryThrow { get; set; } = string.Empty;

        // computed score
        private int _Score = Worker.StartTotal;
        private int _ArrowCount = 3;

        // For throws
        public List<ThrowRecord> Throws { get; set; }

        // For counting hits
        public readonly int[] hitCountsArray = new int[3 * 20 + 3];

        /// <summary>
        /// Returns the text before the first comma, e.g. "T20,T20,DB" gives "T20"; a checkout of one
        /// dart, such as "D16", is returned whole. Anything starting with "NO" gives an empty string.
        /// </summary>
        public string GetFirstOfCheckOut()
        {
            if (_checkout.ToUpper().StartsWith("NO")) { return ""; }
            string result = "";
            if (_checkout.Length > 2)
            {
                if (_checkout.Contains(','))
                {
                    for (int i = 0; i < _checkout.Length; i++)
                    {
                        if (_checkout[i] == ',') { break; }
                        result += _checkout[i];
                    }
                }
                return result == "" ? _checkout : result;
            }
            return _checkout;
        }

        /// <summary>
        /// Needs Game assigned first; the checkout is recalculated from the current remaining score
        /// and cached in Checkout.
        /// </summary>
        public string CalculateCheckout()
        {
            _checkout = Game.CheckoutWithDouble ? StringExtensions.CalculateCheckout(_Score, false, true) : StringExtensions.CalculateCheckout(_Score, false, false);
            return _checkout;
        }

        //if true player won :)
        public bool HasFinished => _Score == 0;

        public int Score { get { return _Score; } set { _Score = value; } }

        /// <summary>
        /// Three-dart average: total of counted throws divided by their number, times 3, e.g. 180
        /// over 6 throws gives 90.00. Zero when no throw counts.
        /// </summary>
        public double Average
        {
            get
            {
                int cnt = ValidThrowsCount();
                return cnt > 0 ? Math.Round(CalcComputedScore() / (double)cnt * 3, 2) : 0;
            }
        }

        /// <summary>
        /// Counts only valid throws; bust-invalidated entries and "-" placeholders are excluded.
        /// </summary>
        public int ValidThrowsCount()
        {
            int cnt = 0;
            foreach (var th in Throws)
                if (th.Ok && th.Th != "-")
                    cnt++;
            return cnt;
        }

        // Score computed from all throws
        public int Total => CalcComputedScore();

        public int ArrowCount //for each Visit player is given three arrows that can be thrown
        {
            get { return _ArrowCount; }
            set { _ArrowCount = value; }
        }

        public int CalcComputedScore()
        {
            return Throws.ComputeTotalScoreFromThrows();
        }

        /// <summary>
        /// Looks back at most three entries for the newest valid one; the list needs at least three
        /// entries or indexing throws.
        /// </summary>
        public string LastThrow()
        {
            ThrowRecord th;
            //get last throw which is not NotOk
            th = Throws[Throws.Count - 1];
            if (th.Ok && th.Th != "-")
                return th.Th;
            th = Throws[Throws.Count - 2];
            if (th.Ok && th.Th != "-")
                return th.Th;
            th = Throws[Throws.Count - 3];
            if (th.Ok && th.Th != "-")
                return th.Th;
            return "";
        }

        /// <summary>
        /// Throws are stored in fixed groups of three per visit, so the last visit starts at the
        /// highest multiple of 3 not above the last index, e.g. 7 entries give a start of 6.
        /// </summary>
        public List<ThrowRecord> GetLastVisitThrows()
        {
            if (Throws == null || Throws.Count == 0)
                return new List<ThrowRecord>();
            var idx = Throws.Count - 1;
            var start = idx - (idx % 3); // start of last visit
            return Throws.Skip(start).ToList();
        }

        /// <summary>
        /// Invalid throws are shown as "#", and "-" placeholders are left out; the trailing ", " is
        /// trimmed.
        /// </summary>
        public string GetStringLastVisitThrows()
        {
            if (Throws == null || Throws.Count == 0)
                return "";
            var last = "";
            {
                var idx = Throws.Count - 1;
                var start = idx - (idx % 3); // start of last visit
                for (var i = start; i <= idx; i++)
                {
                    ThrowRecord th = Throws[i];
                    if (th.Ok && th.Th != "-")
                        last += th.Th + ", ";
                    else if (!th.Ok)
                        last += "#, ";
                }
            }
            if (last.Length > 0)
                return last.Substring(0, last.Length - 2);
            return last;
        }
        public string GetNthVisitString(int visitNumber) //visit starts with 0
        {
            if (Throws == null || Throws.Count == 0)
                return string.Empty;

            if (visitNumber < 0)
                throw new ArgumentOutOfRangeException(nameof(visitNumber), "Visit number must be >= 0.");

            // Visit n occupies entries 3n to 3n+2; a visit past the end gives an empty string.
            int start = visitNumber * 3;
            if (start >= Throws.Count)
                return string.Empty;

            return string.Join(", ", Throws.Skip(start).Take(3));
        }

        /// <summary>
        /// Pads the current visit to three entries so the visit grouping stays aligned:
        /// already-counted throws are refunded to Score and marked invalid, the busting throw s is
        /// added as invalid, and "-" fills the rest. Case 2 needs no filler because s completes the
        /// visit.
        /// </summary>
        public void ResetThrowsDueToBust(string s)
        {
            //changes last one or two throws to be invalid 
            int re = Throws.Count() % 3;
            switch (re)
            {
                case 2:
                    Score += Throws[Throws.Count - 1].ComputeTotalScoreFromThrow();
                    Score += Throws[Throws.Count - 2].ComputeTotalScoreFromThrow();
                    Throws[Throws.Count - 1].Ok = false;
                    Throws[Throws.Count - 2].Ok = false;
                    Throws.Add(new ThrowRecord(s, false));
                    break;
                case 1:
                    Score += Throws[Throws.Count - 1].ComputeTotalScoreFromThrow();
                    Throws[Throws.Count - 1].Ok = false;
                    Throws.Add(new ThrowRecord(s, false));
                    Throws.Add(new ThrowRecord("-", false));
                    break;
                case 0:
                    Throws.Add(new ThrowRecord(s, false));
                    Throws.Add(new ThrowRecord("-", false));
                    Throws.Add(new ThrowRecord("-", false));
                    break;
            }
            this.ArrowCount = 0;
            this.CurrentVisitScore = 0;
        }

        // This should be used, when TryThrow is calculated and it is OK and the player has not busted
        //Strings from throws are expected as input with NOT throws made but # (forbidden), - unknown
        public void UpdateScore(List<ThrowRecord> th) //just realize what were the changes from this visit and update it in player visit and update the records
        {
            foreach (var t in th)
            {
                switch (t.Th.ToUpper())
                {
                    case "DB":
                        _Score -= 50;
                        break;
                    case "SB":
                        _Score -= 25;
                        break;
                    case "-":
                        //not recorded
                        continue;
                    default:
                        // Extract number from throw (e.g., "D16" → 16, "T20" → 20)
                        char prefix = (t.Th.Length > 0 && char.IsLetter(t.Th[0])) ? t.Th[0] : '\0';
                        // Text with no digits fails to parse, so it is stored but scores nothing.
                        if (int.TryParse(new string((t.Th.Where(char.IsDigit).ToArray())), out int value))
                        {
                            if (prefix == 'D')
                                value *= 2;
                            else if (prefix == 'T')
                                value *= 3;

                            _Score -= value;
                        }
                        break;
                }
                Throws.Add(t);
            }
        }

        //Updates Throws and Score, Should be used when sumulating the game
        public void AddScore(List<ThrowRecord> s)
        {
            int score = 0;
            foreach (var t in s)
            {
                if (string.IsNullOrWhiteSpace(t.Th)) 
                { 
                    continue; 
                }

                Throws.Add(t);

                if (t.Th.Equals("DB", StringComparison.OrdinalIgnoreCase))
                {
                    score += 50;
                }
                else if (t.Th.Equals("SB", StringComparison.OrdinalIgnoreCase))
                {
                    score += 25;
                }
                else
                {
                    // Extract number from throw (e.g., "D16" → 16, "T20" → 20)
                    char prefix = (t.Th.Length > 0 && char.IsLetter(t.Th[0])) ? t.Th[0] : '\0';
                    if (int.TryParse(new string(t.Th.Where(char.IsDigit).ToArray()), out int value))
                    {
                        if (prefix == 'D')
                            value *= 2;
                        else if (prefix == 'T')
                            value *= 3;

                        score += value;
                    }
                }
            }
            _Score -= score;
        }

        public int CurrentVisitScore { get { return _currentVisitScore; } set { _currentVisitScore = value; } }
        private int _lastscore;
        public int LastScore { get { return _lastscore; } set { _lastscore = value; } }
        private int _wonLegs = 0;// number of won legs

        private int _maxVisitScore;
        private int _currentVisitScore;
        public int MaxVisitScore { get { return _maxVisitScore; } set { _maxVisitScore = value; } }

        //wins statistics
        public int WonLegs { get { return _wonLegs; } set { _wonLegs = value; } }


        // Total throws = sum of all fields
        public int AllHitCount => hitCountsArray.Sum();

        /// <summary>
        /// Index layout: singles 0-19, doubles 20-39, trebles 40-59, then SB 60, DB 61, zero 62;
        /// e.g. "T20" gives 2*20+19 = 59. "-" returns -1 so callers ignore it; any other form, or a
        /// number outside 1-20, throws.
        /// </summary>
        private int HitsArrayGetIndex(string rawScore)
        {
            string s = rawScore.ToUpperInvariant();
            if (s == "SB") { return 3 * 20; } 
            if (s == "DB") { return 3 * 20 + 1; }
            if (s == "0") { return 3 * 20 + 2; } // zero is also registered as a hit
            if (s == "-") { return -1; }// nothing, this is nothing will be handled separately

            // Parse number: S/D/T + number
            char prefix = s[0];
            if (!int.TryParse(s.Substring(1), out int number) || number < 1 || number > 20)
                throw new ArgumentException("Invalid score", nameof(rawScore));
            int type;
            switch (prefix)
            {
                case 'S':
                    type = 0;
                    break;
                case 'D':
                    type = 1;
                    break;
                case 'T':
                    type = 2;
                    break;
                default:
                    throw new ArgumentException("Invalid type");
            }
            return type * 20 + number - 1;
        }

        private void RecordHitArray(string rawScore)
        {
            int index = HitsArrayGetIndex(rawScore);
            if (index < 0) return; // nothing to register
            hitCountsArray[index]++;
        }

        public int GetHitCount(string rawScore)
        {
            int index = HitsArrayGetIndex(rawScore);
            if (index < 0) return 0;
            return hitCountsArray[index];
        }


        //does not handle missed throws '#' and not part - '-'
        public void RecordHit(string hit)
        {
            // Parse exact multiplier → value
            RecordHitArray(hit);
        }

        //for each possible (non negative) throw there is an array element.
        //DB -> 3*20 + 1, SB 3*20, because there are 3 * pipes 1,2,3,...,20 (the same numbers)
        //S(single) -> 20*0+(number-1), D(double) => 20*1 + (number-1) and T(tripple) -> 20*2 + (number-1)
        //anything else throws an exception, we expect only valid throws

        public void RecordHitFromThrows()
        {
            // Adds to existing counts, so calling this twice counts each valid throw twice.
            foreach (var th in Throws)
            {
                if (th.Ok)
                {
                    RecordHitArray(th.Th);
                }
            }
        }
        
        //checked, includes DB , SB
        public int CalcScoreFromHitCount()
        {
            int idx = 0;
            int s = 0;
            for (int type = 1; type <= 3; type++)
                for (int number = 1; number <= 20; number++)
                {
                    int cnt = hitCountsArray[idx];          // O(1) access
                    s += cnt * type * number;
                    idx++;
                }
            // bulls
            s += hitCountsArray[3 * 20] * 25;   // SB
            s += hitCountsArray[3 * 20 + 1] * 50;   // DB
            return s;
        }
    }
}

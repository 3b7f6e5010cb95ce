/*
 * Plain data holders: SeriesItem pairs an ID with a description that serves as its text, and
 * PlayerBusts gathers one player's throw counts and game statistics, computing only SuccessRate
 * while callers set every other value.
 */
using System;

namespace DartFormulaAI
{
      public class SeriesItem
    {
        public int SeriesID { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Controls that show items through ToString will display the description rather than the
        /// type name.
        /// </summary>
        public override string ToString() => Description;
    }

    public class PlayerBusts
    {
        public string PlayerName { get; set; }
        public int TotalThrows { get; set; }
        public int FailedThrows { get; set; }
        /// <summary>
        /// FailedThrows / 3 is integer division. With 30 total and 6 failed: 6/3=2,
        /// (30-2)/30*100=93.333, so the result is 93.333. Zero total gives 100.
        /// </summary>
        public double SuccessRate => TotalThrows > 0
            ? Math.Round((double)(TotalThrows - (FailedThrows / 3)) / TotalThrows * 100.0, 3)
            : 100.0;
        public int Wins { get; set; }
        public int Games { get; set; }
        public double WinPersentage { get; set; }
        public double AvgScorePrGame { get; set; }
        public double AvgPrRound { get; set; }
        public double TotalLegs { get; set; }
    }
}

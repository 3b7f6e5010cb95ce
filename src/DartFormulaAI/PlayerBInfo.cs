using System.Collections.Generic;

namespace DartFormulaAI
{
    //only used for view!
    public class PlayerBInfo
    {
        public string Name { get; set; } = "";
        /// <summary>
        /// Starts at the game's start total so an unfilled view shows a full score.
        /// </summary>
        public int Total { get; set; } = Worker.StartTotal;// Start value.
        public int Visit { get; set; }	// Game counter
        public int Leg { get; set; }	// Number of legs (games) that won the player
        public int Score { get; set; }
        public string LastVisitThrows { get; set; } = "";    // From last visit
        public string CheckOut { get; set; } = "";           // CheckOut
        public int ThrowsCount { get; set; }
        public double Avg { get; set; }
        public List<ThrowRecord> Throws { get; set; } = new List<ThrowRecord>();
    }
}

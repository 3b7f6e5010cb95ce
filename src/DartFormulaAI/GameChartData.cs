namespace DartFormulaAI
{
    /// <summary>
    /// One game of a series: each player's won legs so far, and when the game was played.
    /// </summary>
    public class GameChartData
    {
        public int GameID { get; set; }
        public Dictionary<string, List<int>> GameCharts { get; set; }
        public DateTime DateCreated { get; set; }

        public GameChartData(int gameId, Dictionary<string, List<int>> charts, DateTime dateCreated)
        {
            GameID = gameId;
            GameCharts = charts;
            DateCreated = dateCreated;
        }
    }
}

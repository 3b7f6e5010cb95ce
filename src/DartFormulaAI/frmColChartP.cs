namespace DartFormulaAI
{
    /// <summary>
    /// Column chart of each player's remaining score.
    /// </summary>
    public class frmColChartP : Form
    {
        private MyDart.DartsScoreboard scoreboard;

        public frmColChartP()
        {
            scoreboard = new MyDart.DartsScoreboard { Dock = DockStyle.Fill };
            scoreboard.SetChartColor(PlayerColorManager.Get("_AREA_BACK_COLOR", Color.White), PlayerColorManager.Get("_CHART_BACK_COLOR", Color.White));
            Controls.Add(scoreboard);
            ClientSize = new Size(600, 400);
            Name = "frmColChartP";
            Text = "Remaining score";
        }

        public void SetData(List<Player> players)
        {
            // Makes new scoreboard players holding name and score, so later changes to a player
            // show only after SetData is called again.
            scoreboard.SetData(players.Select(p => new MyDart.Player { Name = p.Name, Score = p.Score }).ToList());
        }
    }
}

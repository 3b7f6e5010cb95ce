/*
 * Builds one SQL batch that creates eight tables and one view, and EnsureCreated runs that batch
 * against MyDart.db. Every statement uses IF NOT EXISTS, so repeated calls keep existing data and
 * only create what is missing. An existing table with different columns is not altered. The
 * PlayerStats view reads the Throws JSON arrays in GamePlayThrows and joins them with GamePlayers
 * and Games by player name, so those tables must use the same names for a player to appear.
 */
using System.Data.SQLite;

namespace DartFormulaAI
{
    /// <summary>
    /// The tables and the PlayerStats view of MyDart.db; EnsureCreated adds whatever is missing.
    /// </summary>
    public static class DatabaseSchema
    {
        /// <summary>
        /// Stats gets Name plus 63 generated columns, V0 to V62, each defaulting to 0. In
        /// PlayerStats, a player appears only if they have rows in both GamePlayThrows and
        /// GamePlayers, and missing wins or legs become 0. For example, AveragePerRound 60 with
        /// ThrowsCount 18 gives 60*18/3 = 360 per game, and 3 wins in 12 games gives a
        /// WinPercentage of 25.0. TotalLegsWon counts only games whose Notes contain "WIN Final".
        /// </summary>
        private static readonly string Sql = @"
CREATE TABLE IF NOT EXISTS Games (
    GameID INTEGER PRIMARY KEY AUTOINCREMENT,
    DatePlayedUTC DATETIME NOT NULL,
    GameType TEXT NOT NULL,
    PlayerCount INTEGER NOT NULL,
    WinnerName TEXT NOT NULL,
    LastVisitThrows TEXT,
    ThrowCount INTEGER NOT NULL,
    Legs INTEGER NOT NULL,
    Notes TEXT NOT NULL DEFAULT '');
CREATE TABLE IF NOT EXISTS GamePlayers (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    GameID INTEGER NOT NULL,
    PlayerName TEXT NOT NULL,
    Score INTEGER,
    ThrowsCount INTEGER,
    LastVisitThrows TEXT,
    Checkout TEXT,
    WonLegs INTEGER,
    AveragePerRound REAL,
    TotalPoints INTEGER,
    Throws TEXT);
CREATE TABLE IF NOT EXISTS GamePlayThrows (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    GameID INTEGER NOT NULL,
    Name TEXT NOT NULL,
    Throws TEXT NOT NULL,
    VisitIndex INTEGER NOT NULL,
    VisitCount INTEGER NOT NULL);
CREATE TABLE IF NOT EXISTS Players (
    Name TEXT PRIMARY KEY,
    UseSim INTEGER,
    SimVal INTEGER,
    stdDevMm REAL,
    biasAngleDeg REAL,
    biasRadiusMm REAL,
    Text TEXT);
CREATE TABLE IF NOT EXISTS Stats (
    Name TEXT NOT NULL, " + string.Join(", ", Enumerable.Range(0, 63).Select(i => $"V{i} INTEGER NOT NULL DEFAULT 0")) + @");
CREATE TABLE IF NOT EXISTS Scores (
    PlayerName TEXT NOT NULL,
    score_type INTEGER NOT NULL,
    score_count INTEGER NOT NULL DEFAULT 0);
CREATE TABLE IF NOT EXISTS ChartData (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    GameID INTEGER NOT NULL,
    ChartName TEXT,
    Target INTEGER,
    DataJson TEXT);
CREATE TABLE IF NOT EXISTS GameSeries (
    SeriesID INTEGER PRIMARY KEY AUTOINCREMENT,
    StartGameID INTEGER NOT NULL,
    EndGameID INTEGER NOT NULL,
    Description TEXT NOT NULL,
    DateCreated DATETIME DEFAULT CURRENT_TIMESTAMP);
CREATE VIEW IF NOT EXISTS PlayerStats AS
SELECT t.Name, t.TotalThrows, t.FailedThrows,
    COALESCE(w.Wins, 0) AS Wins,
    p.GamesPlayed,
    COALESCE(w.Wins, 0) * 100.0 / p.GamesPlayed AS WinPercentage,
    p.AverageScorePerGame,
    p.AveragePerRound,
    COALESCE(f.TotalLegsWon, 0) AS TotalLegsWon
FROM (SELECT Name, COUNT(*) AS TotalThrows,
             SUM(CASE WHEN json_extract(json_each.value, '$.Ok') = 0 THEN 1 ELSE 0 END) AS FailedThrows
      FROM GamePlayThrows JOIN json_each(Throws) GROUP BY Name) AS t
JOIN (SELECT PlayerName, COUNT(*) AS GamesPlayed,
             AVG(AveragePerRound * ThrowsCount / 3.0) AS AverageScorePerGame,
             AVG(AveragePerRound) AS AveragePerRound
      FROM GamePlayers GROUP BY PlayerName) AS p ON p.PlayerName = t.Name
LEFT JOIN (SELECT WinnerName, COUNT(*) AS Wins FROM Games GROUP BY WinnerName) AS w ON w.WinnerName = t.Name
LEFT JOIN (SELECT gp.PlayerName, SUM(gp.WonLegs) AS TotalLegsWon FROM GamePlayers gp
           JOIN Games g ON g.GameID = gp.GameID WHERE g.Notes LIKE '%WIN Final%' GROUP BY gp.PlayerName) AS f
    ON f.PlayerName = t.Name;";

        public static void EnsureCreated()
        {
            // The relative file name resolves against the current working directory, and the file
            // is created there if it is absent.
            using (var conn = new SQLiteConnection("Data Source=MyDart.db;Version=3;"))
            {
                conn.Open();
                // The whole multi-statement batch runs in this one call.
                using (var cmd = new SQLiteCommand(Sql, conn))
                    cmd.ExecuteNonQuery();
            }
        }
    }
}

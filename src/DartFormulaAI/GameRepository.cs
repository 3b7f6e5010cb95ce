/*
 * Stores and reads dart game history in the SQLite file MyDart.db: finished games, per-player
 * results, per-player throw lists, chart payloads, registered players with simulator settings, hit
 * and score tallies, and named game series. Most methods open a fresh connection, run
 * parameterised SQL and close it on return, so the class keeps no state between calls. InsertGame
 * writes a Games row, one GamePlayers row per player and each player's throws through
 * GameThrowStorage inside one transaction, and the readers pull those rows back by GameID, GameID
 * range or player name. Throw lists are kept as JSON arrays in GamePlayThrows.Throws and are
 * unpacked either in SQL with json_each or in C# with JsonSerializer. AddRegisteredPlayer seeds
 * the Stats and Scores rows that SavePlayerStats and SaveScoresToDatabase later update, so a
 * player must be registered before those updates can change anything.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Security.Policy;
using System.Text.Json;
using static DartFormulaAI.GameRepository;
using System.Windows.Forms;
using System.Text;
using System.Numerics;
using System.Xml.Serialization;

namespace DartFormulaAI
{
    /// <summary>
    /// Static and without instance state; the only member that is not a method or nested type is
    /// the DbFile constant, so callers need no setup before calling any method.
    /// </summary>
    public static class GameRepository
    {
        /// <summary>
        /// Used only by SavePlayerStats, which turns it into an absolute path under the current
        /// working directory; the other methods put the relative name straight into their
        /// connection strings. Several methods take a parameter also named DbFile, which hides this
        /// constant inside those methods.
        /// </summary>
        private const string DbFile = "MyDart.db";

        /// <summary>
        /// Always returns a list with exactly one tuple, even when the count is 0. For example, if
        /// the player has three GamePlayThrows rows and two of them hold a throw with Ok false, the
        /// result is [(playername, 2)].
        /// </summary>
        public static List<(string PlayerName, int FalseCount)> GetBusts(string playername)
        {
            var results = new List<(string, int)>();

            // The connection lives only inside this using block, so each call opens and closes the
            // database file on its own.
            using (var conn = new SQLiteConnection("Data Source=MyDart.db;Version=3;"))
            {
                conn.Open();

                // This counts rows that contain at least one throw with Ok false (which ->> reads
                // as 0), not the number of such throws.
                string sql = $@"SELECT COUNT(*) AS FalseCount
                FROM GamePlayThrows
                WHERE Name = @name
                AND EXISTS (
                SELECT 1
                FROM json_each(Throws)
                WHERE json_each.value ->> '$.Ok' = 0
            );";

                using (var cmd = new SQLiteCommand(sql, conn))
                {
                    cmd.Parameters.AddWithValue("@name", playername);
                    // SQLite returns COUNT(*) as a boxed Int64; it has to be unboxed to long
                    // before narrowing, because casting a boxed long straight to int throws
                    // InvalidCastException.
                    int count = (int)(long)cmd.ExecuteScalar();
                    results.Add((playername, count));
                }
            }

            return results;
        }

        /// <summary>
        /// Only builds and returns DDL text; nothing is executed here, so the caller must run the
        /// statement on a connection for the PlayerStats view to exist.
        /// </summary>
        public static string CreateDatabaseViewA()
        {
            // Joining GamePlayThrows with json_each(Throws) yields one row per array element, so
            // TotalThrows counts single throws, not rows; for example, rows holding 3 and 4 throws
            // give TotalThrows 7. The g1 subquery drives the LEFT JOIN, so players without any
            // throw row are absent, and COALESCE turns a missing win count into 0. IF NOT EXISTS
            // means running this text again leaves an existing view with its old definition.
            return @"CREATE VIEW IF NOT EXISTS PlayerStats AS
                SELECT 
                g1.Name,
                g1.TotalThrows,
                g1.FailedThrows,
                COALESCE(g2.Wins, 0) AS Wins
                    FROM (
                        SELECT 
                            Name,
                            COUNT(*) AS TotalThrows,
                            SUM(CASE WHEN json_extract(json_each.value, '$.Ok') = 0 THEN 1 ELSE 0 END) AS FailedThrows
                        FROM GamePlayThrows
                        JOIN json_each(Throws)
                        GROUP BY Name
                    ) AS g1
                    LEFT JOIN (
                        SELECT 
                            WinnerName,
                            COUNT(WinnerName) AS Wins
                        FROM Games
                        GROUP BY WinnerName
                    ) AS g2
                    ON g1.Name = g2.WinnerName;";
        }

        /// <summary>
        /// Reads the PlayerStats view one row per player in name order and maps each column into a
        /// PlayerBusts; all numeric columns pass through ValueOrNull, so a NULL becomes 0 instead
        /// of stopping the read.
        /// </summary>
        public static List<PlayerBusts> GetExPlayerBusts()
        {
            List<PlayerBusts> results = new List<PlayerBusts>();

            using (SQLiteConnection conn = new SQLiteConnection("Data Source=MyDart.db;Version=3;"))
            {
                conn.Open();
                // The command is created outside a using statement and is disposed by the using
                // block that follows.
                SQLiteCommand checkCommand = new SQLiteCommand(@"
                SELECT 
                    Name,
                    TotalThrows,
                    FailedThrows,
                    Wins,
                    COALESCE(GamesPlayed, 0) AS GamesPlayed,
                    COALESCE(WinPercentage, 0.0) AS WinPercentage,
                    COALESCE(AverageScorePerGame, 0.0) AS AverageScorePerGame,
                    COALESCE(AveragePerRound, 0.0) AS AveragePerRound,
                    COALESCE(TotalLegsWon, 0.0) AS TotalLegsWon
                FROM PlayerStats
                ORDER BY Name;", conn);
                using (checkCommand)
                {
                    // Assigning the struct's only field makes the local definitely assigned, which
                    // is required before it can be passed by ref to ValueOrNull.
                    ReaderHolder holder;
                    holder.reader = checkCommand.ExecuteReader();
                    using (holder.reader)
                    {
                        while (holder.reader.Read())
                        {
                            results.Add(new PlayerBusts
                            {
                                PlayerName = holder.reader.IsDBNull(0) ? string.Empty : holder.reader.GetString(0),
                                TotalThrows = Convert.ToInt32(ValueOrNull(1, ref holder)??0),
                                FailedThrows = Convert.ToInt32(ValueOrNull(2, ref holder)??0),
                                Wins = Convert.ToInt32(ValueOrNull(3, ref holder)??0),
                                Games = Convert.ToInt32(ValueOrNull(4, ref holder)??0),
                                WinPersentage = Convert.ToDouble(ValueOrNull(5, ref holder)??0),
                                AvgScorePrGame = Convert.ToDouble(ValueOrNull(6, ref holder)??0),
                                AvgPrRound = Convert.ToDouble(ValueOrNull(7, ref holder)??0),
                                TotalLegs = Convert.ToDouble(ValueOrNull(8, ref holder)??0)
                            });
                        }
                    }
                }

                // Returning inside the using block still disposes the connection on the way out.
                return results;
            }
        }


        /// <summary>
        /// Computes per-player throw totals straight from GamePlayThrows, the same aggregate as the
        /// g1 part of the PlayerStats view but without wins. For example, a player with rows [ok,
        /// ok, failed] and [failed] gets TotalThrows 4 and FailedThrows 2; only names with at least
        /// one array element appear.
        /// </summary>
        public static List<PlayerBusts> GetBustStats()
        {
            List<PlayerBusts> results = new List<PlayerBusts>();
            using (var conn = new SQLiteConnection("Data Source=MyDart.db"))
            {
                conn.Open();

                string sql = @"
                SELECT 
                Name,
                COUNT(*) AS TotalThrows,
                SUM(CASE WHEN json_extract(json_each.value, '$.Ok') = 0 THEN 1 ELSE 0 END) AS FailedThrows
                FROM GamePlayThrows
                JOIN json_each(Throws)
                GROUP BY Name;";

                using (var cmd = new SQLiteCommand(sql, conn))
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        results.Add(new PlayerBusts
                        {
                            PlayerName = reader.GetString(0),
                            TotalThrows = reader.GetInt32(1),
                            FailedThrows = reader.IsDBNull(2) ? 0 : reader.GetInt32(2)
                        });
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Writes one complete game: the Games row, one GamePlayers row per player, then each
        /// player's throws, all on a single connection under one transaction, and returns the new
        /// GameID. If any step throws, the transaction is disposed without Commit and rolled back,
        /// so no partial game remains. PlayerCount is taken from players.Count and legID is stored
        /// in the Legs column.
        /// </summary>
        public static int InsertGame(string gameType, string winnerName, string lstVisitTh, int throwcount, string notes, int legID, List<Player> players)
        {
            using (var conn = new SQLiteConnection("Data Source=MyDart.db;Version=3;"))
            {
                conn.Open();

                using (var transaction = conn.BeginTransaction())
                {
                    // lstVisitTh is already a string; serializing it wraps it as a quoted, escaped
                    // JSON string literal, which LoadGamesFromDatabase undoes with
                    // Deserialize<string>.
                    string jsonlstVisitTh = JsonSerializer.Serialize(lstVisitTh);

                    // Insert Game
                    string gameSql = @"
            INSERT INTO Games (DatePlayedUTC, GameType, PlayerCount, WinnerName, LastVisitThrows, ThrowCount, Legs, Notes)
            VALUES (@date, @type, @pcount, @winner, @lastvt, @throws, @legs, @notes);
            SELECT last_insert_rowid();";

                    using (var gameCmd = new SQLiteCommand(gameSql, conn))
                    {
                        // The date is stored in UTC; readers fetch it back with GetUtcDateTime.
                        gameCmd.Parameters.AddWithValue("@date", DateTime.UtcNow);
                        gameCmd.Parameters.AddWithValue("@type", gameType);
                        gameCmd.Parameters.AddWithValue("@pcount", players.Count);
                        gameCmd.Parameters.AddWithValue("@winner", winnerName);
                        gameCmd.Parameters.AddWithValue("@lastvt", jsonlstVisitTh);
                        gameCmd.Parameters.AddWithValue("@throws", throwcount);
                        gameCmd.Parameters.AddWithValue("@legs", legID);
                        gameCmd.Parameters.AddWithValue("@notes", notes);
                        // The batch ends with SELECT last_insert_rowid(), and ExecuteScalar
                        // returns the first column of the first result row, so gameId is the key
                        // of the Games row just inserted. Convert.ToInt32 narrows the Int64 SQLite
                        // returns.
                        int gameId = Convert.ToInt32(gameCmd.ExecuteScalar());

                        // Insert GamePlayers
                        foreach (var player in players)
                        {
                            string playerSql = @"
                INSERT INTO GamePlayers (GameID, PlayerName, Score, ThrowsCount, LastVisitThrows, Checkout, WonLegs, AveragePerRound)
                VALUES (@gid, @name, @score, @throws, @lstVisit, @checkout, @wonlegs, @avg);";

                            using (var playerCmd = new SQLiteCommand(playerSql, conn))
                            {
                                // Every GamePlayers row carries the new gameId, which later
                                // lookups such as GetPlayers, GetPlayersB and DeleteGameHist
                                // filter on.
                                playerCmd.Parameters.AddWithValue("@gid", gameId);
                                playerCmd.Parameters.AddWithValue("@name", player.Name);
                                playerCmd.Parameters.AddWithValue("@score", player.Score);
                                // ThrowsCount stores only the throws CountValidThrows accepts, not
                                // the length of player.Throws.
                                playerCmd.Parameters.AddWithValue("@throws", CountValidThrows(player));
                                playerCmd.Parameters.AddWithValue("@lstVisit", player.GetStringLastVisitThrows());
                                playerCmd.Parameters.AddWithValue("@checkout", player.Checkout);
                                playerCmd.Parameters.AddWithValue("@wonlegs", player.WonLegs);
                                playerCmd.Parameters.AddWithValue("@avg", player.Average);
                                playerCmd.ExecuteNonQuery();
                            }
                        }
                        // Both the constructor and SaveThrowsToDb receive the connection that owns
                        // the open transaction, so the throw writes are issued on that connection
                        // before the commit below.
                        var dbthrows = new GameThrowStorage(conn);
                        foreach (var player in players)
                        {
                            dbthrows.SaveThrowsToDb(player.Throws, gameId, player.Name, conn);
                        }
                        // Commit runs only after the game, all player rows and all throw lists
                        // were written.
                        transaction.Commit();
                        return gameId;
                    }
                }
            }
        }

        /// <summary>
        /// Counts throws that are marked Ok and whose Th is not "-". For example, throws [T20 ok,
        /// "-" ok, 5 not ok] give 1.
        /// </summary>
        private static int CountValidThrows(Player p)
        {
            int ret = 0;
            foreach (var th in p.Throws)
            {
                if (th.Ok && th.Th != "-") ret++;
            }
            return ret;
        }

        // Insert chart data for a game, optionally specifying a custom name
        public static string InsertChartData(int gameId, int target, Dictionary<string, List<int>> payload, string chartName = null)
        {
            using (var conn = new SQLiteConnection("Data Source=MyDart.db;Version=3;"))
            {
                conn.Open();
                // A null, empty or whitespace-only name triggers the automatic name "After Leg n",
                // where n is the number of charts already stored for the game plus one; with two
                // charts stored the new one is "After Leg 3". The method returns whichever name
                // was used.
                if (string.IsNullOrWhiteSpace(chartName))
                {
                    // Get the next chart name number for this game
                    using (var countCmd = new SQLiteCommand("SELECT COUNT(*) FROM ChartData WHERE GameID = @GameID", conn))
                    {
                        countCmd.Parameters.AddWithValue("@GameID", gameId);
                        // COUNT(*) comes back as a boxed Int64, so it is unboxed as long.
                        long count = (long)countCmd.ExecuteScalar();
                        chartName = $"After Leg {count + 1}";
                    }
                }

                // The payload is stored as a JSON object mapping each key to an integer array,
                // such as {"Ann":[1,2]}; GetChartsForGame and GetChartData deserialize the same
                // shape.
                string json = JsonSerializer.Serialize(payload);

                using (var cmd = new SQLiteCommand(@"
            INSERT INTO ChartData (GameID, ChartName, Target, DataJson)
            VALUES (@GameID, @ChartName, @Target, @DataJson);", conn))
                {
                    cmd.Parameters.AddWithValue("@GameID", gameId);
                    cmd.Parameters.AddWithValue("@ChartName", chartName);
                    cmd.Parameters.AddWithValue("@Target", target);
                    cmd.Parameters.AddWithValue("@DataJson", json);
                    cmd.ExecuteNonQuery();
                }

                return chartName;
            }
        }

        /// <summary>
        /// Returns the stored charts with their payloads decoded, in insertion order by Id. A
        /// gameId of 0 or more selects that game only; any negative value returns the charts of all
        /// games.
        /// </summary>
        public static List<(int GameId, string chartName, int Target, Dictionary<string, List<int>> DataJson)> GetChartsForGame(int gameId)
        {
            List<(int GameId, string chartName, int Target, Dictionary<string, List<int>> DataJson)> ret =
                new List<(int GameId, string chartName, int Target, Dictionary<string, List<int>> DataJson)>();

            string? Sql = "";
            using (var conn = new SQLiteConnection("Data Source=MyDart.db;Version=3;"))
            {
                conn.Open();

                // The command starts with no text or connection; both are set just before it runs,
                // once the branch below has picked the query and any parameter.
                using (var cmd = new SQLiteCommand())
                {
                    if (gameId > -1)
                    {
                        Sql = @"SELECT DISTINCT GameID, ChartName, Target, DataJson
                FROM ChartData
                WHERE GameID = @GameID
                ORDER BY Id ASC;";

                        // The @GameID parameter is added only in this branch, because the
                        // unfiltered query has no placeholder.
                        cmd.Parameters.AddWithValue("@GameID", gameId);
                    }
                    else
                    {
                        Sql = @"SELECT DISTINCT GameID, ChartName, Target, DataJson
                FROM ChartData
                ORDER BY Id ASC;";
                    }

                    cmd.CommandText = Sql;
                    cmd.Connection = conn;

                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            int gid = Convert.ToInt32(reader["GameID"]);
                            // A NULL column arrives as DBNull.Value, whose ToString() is the empty
                            // string, so chartName is "" in that case; the ?? only guards a null
                            // reference.
                            string chartName = reader["ChartName"]?.ToString() ?? "";
                            int target = Convert.ToInt32(reader["Target"]);
                            string? json = reader["DataJson"].ToString();
                            var data = JsonSerializer.Deserialize<Dictionary<string, List<int>>>(json);

                            ret.Add((gid, chartName, target, data));
                        }
                    }
                }
            }

            return ret;
        }


        /// <summary>
        /// Returns the payload of the first row SQLite yields for the game, or null when the game
        /// has no chart rows. The query has no ORDER BY, so when a game has several charts the
        /// query itself does not fix which one comes back.
        /// </summary>
        public static Dictionary<string, List<int>>? GetChartData(int gameId)
        {
            using (var conn = new SQLiteConnection("Data Source=MyDart.db"))
            {
                conn.Open();
                using (var cmd = new SQLiteCommand("SELECT DataJson FROM ChartData WHERE GameID = @GameID", conn))
                {
                    cmd.Parameters.AddWithValue("@GameID", gameId);
                    using (var reader = cmd.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            string json = reader.GetString(0);
                            return JsonSerializer.Deserialize<Dictionary<string, List<int>>>(json);
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Opens a connection only to hand it to GameThrowStorage, then returns that loader's list
        /// after the connection is disposed.
        /// </summary>
        public static List<ThrowRecord> GetGamePlayThrows(int gameId, string name)
        {
            List<ThrowRecord> trows = new List<ThrowRecord>();
            using (var conn = new SQLiteConnection("Data Source=MyDart.db;Version=3;"))
            {
                conn.Open();
                var thr = new GameThrowStorage(conn);
                trows = thr.LoadGamePlayThrows(gameId, name);
            }
            return trows;
        }

        /// <summary>
        /// Same pattern as GetGamePlayThrows, returning the tuple LoadGamePlayThrowsB produces.
        /// </summary>
        public static (List<ThrowRecord>, string) GetGamePlayThrowsB(int gameId, string name)
        {
            (List<ThrowRecord>, string) ret;
            using (var conn = new SQLiteConnection("Data Source=MyDart.db;Version=3;"))
            {
                conn.Open();
                var thr = new GameThrowStorage(conn);
                ret = thr.LoadGamePlayThrowsB(gameId, name);
            }
            return ret;
        }

        /// <summary>
        /// A plain data holder; the string and list properties start as empty values, so a new
        /// instance never holds null for them.
        /// </summary>
        public class VisitRow
        {
            public string PlayerName { get; set; } = "";
            public List<ThrowRecord> Throws { get; set; } = new();
            public int VisitNumber { get; set; }
            public int VisitIndex { get; set; }
            public int VisitCount { get; set; }

            public int RowId { get; set; }
        }

        /// <summary>
        /// Deletes a game's GamePlayers rows first and then its Games row, and reports both row
        /// counts. For example, a game with three players yields "Deleted 1 games and 3 game
        /// players from history tables"; an unknown id yields 0 and 0.
        /// </summary>
        public static string DeleteGameHist(int gameId)
        {
            #region Delete GamePlayers
            int deletedGames = 0;
            int deletedPlayers = 0;
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=MyDart.db;Version=3;"))
            {
                conn.Open();

                string sqlDeletePlayers = @"DELETE FROM GamePlayers WHERE GameID = @gameid;";
                using (var cmd1 = new SQLiteCommand(sqlDeletePlayers, conn))
                {
                    cmd1.Parameters.AddWithValue("@gameid", gameId);
                    deletedPlayers = cmd1.ExecuteNonQuery();

                    // One command is reused for both deletes: its parameters are cleared and added
                    // again and its text swapped, so the second delete gets exactly one @gameid
                    // value.
                    cmd1.Parameters.Clear();
                    sqlDeletePlayers = @"DELETE FROM Games WHERE GameID = @gameid;";
                    cmd1.Parameters.AddWithValue("@gameid", gameId);
                    cmd1.CommandText = sqlDeletePlayers;

                    deletedGames = cmd1.ExecuteNonQuery();
                    conn.Close();
                    return $"Deleted {deletedGames} games and {deletedPlayers} game players from history tables";
                }

            }
            #endregion
        }

        /// <summary>
        /// Defaults stay in place for any field the reader does not fill; GetPlayersB returns such
        /// an instance with only ID set when the game row is missing.
        /// </summary>
        public class GameInfo
        {
            public int ID { get; set; }
            public DateTime DT { get; set; } = DateTime.MinValue;
            public string Description { get; set; } = string.Empty;
            public string Notes { get; set; } = string.Empty;
        }

        /// <summary>
        /// Returns one GameRecord per row of the Games table, in the order SQLite yields it, since
        /// the query has no ORDER BY.
        /// </summary>
        public static List<GameRecord> GetGameSeries()
        {
            List<GameRecord> games = new List<GameRecord>();
            using (var conn = new SQLiteConnection("Data Source=MyDart.db;Version=3;"))
            {
                conn.Open();
                
                string sql = "SELECT GameID, DatePlayedUTC, GameType, Notes, WinnerName, PlayerCount FROM Games;";
                using (var cmd = new SQLiteCommand(sql, conn))
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        int gameId = Convert.ToInt32(reader["GameId"]);
                        DateTime datePlayed = reader.GetUtcDateTime(reader.GetOrdinal("DatePlayedUTC"));
                        // These direct casts need non-NULL GameType, Notes and WinnerName; DBNull
                        // cannot be cast to string and throws InvalidCastException.
                        string gameType = (string)reader["GameType"];
                        string notes = (string)reader["Notes"];
                        string winnerName = (string)reader["WinnerName"];
                        int playerCount = Convert.ToInt32(reader["PlayerCount"]);
                        games.Add(new GameRecord(
                                    gameId,
                                    datePlayed,
                                    gameType,
                                    winnerName,
                                    notes,
                                    playerCount
                                ));
                    }
                }
            }
            return games;
        }

        /// <summary>
        /// Overwrites each player's Stats columns V0 to V62 with the player's hitCountsArray, then
        /// adds this game's score tallies through SaveScoresToDatabase on the same connection.
        /// Stats values are replaced, while Scores counts are incremented. A name without a Stats
        /// row changes nothing, and hitCountsArray must hold at least 63 entries or the indexing
        /// throws.
        /// </summary>
        public static void SavePlayerStats(List<Player> players, Dictionary<string, Dictionary<int, int>> gameScores)
        {
            // The path is built from the current working directory, so it names the same relative
            // MyDart.db file the other methods open only while the working directory is unchanged.
            string dbPath = Path.Combine(Directory.GetCurrentDirectory(), DbFile);
            using (var conn = new SQLiteConnection($"Data Source={dbPath};"))
            {
                conn.Open();

                string sql = @"UPDATE Stats SET V0 = @v0, V1 = @v1, V2 = @v2, V3 = @v3, V4 = @v4, V5 = @v5, V6 = @v6, V7 = @v7, V8 = @v8, V9 = @v9, V10 = @v10, V11 = @v11, V12 = @v12, V13 = @v13, V14 = @v14, V15 = @v15, V16 = @v16, V17 = @v17, V18 = @v18, V19 = @v19, V20 = @v20, V21 = @v21, V22 = @v22, V23 = @v23, V24 = @v24, V25 = @v25, V26 = @v26, V27 = @v27, V28 = @v28, V29 = @v29, V30 = @v30, V31 = @v31, V32 = @v32, V33 = @v33, V34 = @v34, V35 = @v35, V36 = @v36, V37 = @v37, V38 = @v38, V39 = @v39, V40 = @v40, V41 = @v41, V42 = @v42, V43 = @v43, V44 = @v44, V45 = @v45, V46 = @v46, V47 = @v47, V48 = @v48, V49 = @v49, V50 = @v50, V51 = @v51, V52 = @v52, V53 = @v53, V54 = @v54, V53 = @v53, V54 = @v54, V55 = @v55, V56 = @v56, V57 = @v57, V58 = @v58, V59 = @v59, V60 = @v60, V61 = @v61, V62 = @v62 WHERE Name = @Nam";

                using (var cmd = new SQLiteCommand(sql, conn))
                {
                    foreach (var player in players)
                    {
                        // The command is reused for every player, so its parameters are cleared
                        // first; otherwise AddWithValue would keep appending a second set of
                        // values.
                        cmd.Parameters.Clear();
                        for (int s = 0; s < 63; s++)
                        {
                            string parameterName = "@v" + s.ToString();
                            cmd.Parameters.AddWithValue(parameterName, player.hitCountsArray[s]);
                        }
                        cmd.Parameters.AddWithValue("@Nam", player.Name);
                        cmd.ExecuteNonQuery();
                    }
                }
                // Score increments run in their own transaction on this connection; the Stats
                // updates above are not part of it.
                SaveScoresToDatabase(conn, gameScores);
            }
        }

        /// <summary>
        /// Upserts each player's simulator settings by name: an existing row is updated, otherwise
        /// a new row is inserted with Text set to a single space. Returns the total rows affected;
        /// three players of which two exist once and one is new give 3. The insert path creates no
        /// Stats or Scores rows, unlike AddRegisteredPlayer.
        /// </summary>
        public static int SaveUpdateMyPlayers(List<Player> players)
        {
            using (var conn = new SQLiteConnection("Data Source=MyDart.db;Version=3;"))
            {
                conn.Open();

                SQLiteCommand cmd = new SQLiteCommand();
                cmd.Connection = conn;
                cmd.CommandType = System.Data.CommandType.Text;

                int ret = 0;

                foreach (var player in players)
                {
                    int use = 0;//SQLite has no BOOL type
                    if (player.Sim.UseSimulator == true) use = 1;

                    cmd.CommandText = "SELECT COUNT(*) from Players WHERE Name=@name;";
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@name", player.Name);
                    // COUNT(*) is unboxed as long; any non-zero value means a row with that name
                    // exists and takes the UPDATE branch.
                    if ((long)cmd.ExecuteScalar() != 0)
                    {
                        cmd.CommandText = @"
                    UPDATE Players
                    SET UseSim = @us,
                    SimVal = @simVal,
                    stdDevMm = @stdDev,
                    biasAngleDeg = @biasAngle,
                    biasRadiusMm = @biasRadius
                    WHERE Name = @name";

                        cmd.Parameters.Clear();
                        cmd.Parameters.AddWithValue("@us", use);
                        cmd.Parameters.AddWithValue("@simVal", player.Sim.SimulationAccuracy);
                        cmd.Parameters.AddWithValue("@stdDev", player.Sim.stdDevMm);
                        cmd.Parameters.AddWithValue("@biasAngle", player.Sim.biasAngleDeg);
                        cmd.Parameters.AddWithValue("@biasRadius", player.Sim.biasRadiusMm);
                        cmd.Parameters.AddWithValue("@name", player.Name);

                        ret += cmd.ExecuteNonQuery();
                    }
                    else
                    {
                        cmd.CommandText = @"
                    INSERT INTO Players 
                    (Name, UseSim, SimVal, stdDevMm, biasAngleDeg, biasRadiusMm, Text) 
                    VALUES (@name, @useSim, @simVal, @stdDev, @biasAngle, @biasRadius, @text)";
                        cmd.Parameters.Clear();
                        cmd.Parameters.AddWithValue("@name", player.Name);
                        cmd.Parameters.AddWithValue("@useSim", use);
                        cmd.Parameters.AddWithValue("@simVal", player.Sim.SimulationAccuracy);
                        cmd.Parameters.AddWithValue("@stdDev", player.Sim.stdDevMm);
                        cmd.Parameters.AddWithValue("@biasAngle", player.Sim.biasAngleDeg);
                        cmd.Parameters.AddWithValue("@biasRadius", player.Sim.biasRadiusMm);
                        cmd.Parameters.AddWithValue("@text", " ");
                        ret += cmd.ExecuteNonQuery();
                    }
                }
                conn.Close();
                return ret;
            }
        }

        /// <summary>
        /// Registers a player with three kinds of rows: a Players row with UseSim fixed at 1
        /// whatever p.Sim holds, a Stats row carrying only the name, and one Scores row per score
        /// type starting at 0. These are the rows SavePlayerStats and SaveScoresToDatabase later
        /// update, so a score type not seeded here is never incremented.
        /// </summary>
        public static void AddRegisteredPlayer(Player p)
        {
            using (var conn = new SQLiteConnection("Data Source=MyDart.db;Version=3;"))
            {
                conn.Open();

                SQLiteCommand cmd = new SQLiteCommand();
                cmd.Connection = conn;
                cmd.CommandType = System.Data.CommandType.Text;

                cmd.CommandText = @"
                    INSERT INTO Players 
                    (Name, UseSim, SimVal, stdDevMm, biasAngleDeg, biasRadiusMm, Text) 
                    VALUES (@name, @useSim, @simVal, @stdDev, @biasAngle, @biasRadius, @text)";
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@name", p.Name);
                cmd.Parameters.AddWithValue("@useSim", 1);
                cmd.Parameters.AddWithValue("@simVal", p.Sim.SimulationAccuracy);
                cmd.Parameters.AddWithValue("@stdDev", p.Sim.stdDevMm);
                cmd.Parameters.AddWithValue("@biasAngle", p.Sim.biasAngleDeg);
                cmd.Parameters.AddWithValue("@biasRadius", p.Sim.biasRadiusMm);
                cmd.Parameters.AddWithValue("@text", " ");
                cmd.ExecuteNonQuery();

                cmd.CommandText = @"INSERT INTO Stats (Name) VALUES (@name)";
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@name", p.Name);
                cmd.ExecuteNonQuery();

                // Five score types, matching the loop bound below; each gets a Scores row with
                // score_count 0.
                var scoreTypes = new int[] { 100, 120, 140, 160, 180 };
                for (int n = 0; n < 5; n++)
                {
                    cmd.CommandText = @"INSERT INTO Scores (PlayerName, score_type, score_count) VAlUES (@name, @typ, @n)";
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@name", p.Name);
                    cmd.Parameters.AddWithValue("@typ", scoreTypes[n]);
                    cmd.Parameters.AddWithValue("@n", 0);
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Builds one text line per player of the game in ascending Score order and returns the
        /// builder, which stays empty when the game has no rows. The name is padded left-aligned to
        /// 12 characters, the score right-aligned in 6, and the average rounded to two decimals,
        /// giving for example "Ann          - Score:     40, Points: 461, Avg: 55.20".
        /// </summary>
        public static StringBuilder LoadGamePlayers(int gameId)
        {
            using (var conn = new SQLiteConnection("Data Source=MyDart.db;Version=3;"))
            {
                conn.Open();

                string sql = @"SELECT PlayerName, Score, TotalPoints, AveragePerRound 
                       FROM GamePlayers 
                       WHERE GameID = @gameId ORDER BY Score ASC;";

                using (var cmd = new SQLiteCommand(sql, conn))
                {
                    cmd.Parameters.AddWithValue("@gameId", gameId);
                    using (var reader = cmd.ExecuteReader())
                    {
                        StringBuilder sb = new StringBuilder();
                        while (reader.Read())
                        {
                            // The null-forgiving operator only silences the compiler; ToString()
                            // on DBNull still yields the empty string.
                            string playerName = reader["PlayerName"].ToString()!;
                            int score = Convert.ToInt32(reader["Score"]);
                            int points = Convert.ToInt32(reader["TotalPoints"]);
                            double avg = Convert.ToDouble(reader["AveragePerRound"]);

                            sb.AppendLine($"{playerName,-12} - Score: {score,6}, Points: {points}, Avg: {avg:F2}");
                        }
                        return sb;
                    }
                }
            }
        }

        /* HISTORY TABLES*/
        public static List<(string WinnerName, string LastVisitThrows)> LoadGamesFromDatabase()
        {
            // Returns each game's winner together with the last-visit text, decoding the JSON
            // string literal that InsertGame stored. Rows whose winner is blank, or whose stored
            // text decodes to null, are left out.
            var games = new List<(string WinnerName, string LastVisitThrows)>();

            string connectionString = "Data Source=MyDart.db;Version=3;";

            string selectQuery = "SELECT WinnerName, LastVisitThrows FROM Games";

            using (var conn = new SQLiteConnection(connectionString))
            using (var cmd = new SQLiteCommand(selectQuery, conn))
            {
                conn.Open();

                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string winner = reader["WinnerName"]?.ToString() ?? "";
                        var throwsList = JsonSerializer.Deserialize<string>(reader["LastVisitThrows"]?.ToString() ?? "");
                        if (!string.IsNullOrWhiteSpace(winner) && throwsList != null)
                        {
                            games.Add((winner, throwsList));
                        }
                    }
                }
            }

            return games;
        }

        /// <summary>
        /// Returns one tuple per GamePlayers row of the game, in ascending Score order. The typed
        /// getters require every column to be non-NULL; a NULL throws and ends the whole call.
        /// </summary>
        public static List<(string Name, int Score, int TotalPoints, double AveragePerRound)> GetPlayers(int gameId)
        {
            List<(string Name, int Score, int TotalPoints, double AveragePerRound)> players =
               new List<(string Name, int Score, int TotalPoints, double AveragePerRound)>();

            using (var conn = new SQLiteConnection("Data Source=MyDart.db;Version=3;"))
            {
                conn.Open();

                using (var cmd = new SQLiteCommand(@"
            SELECT PlayerName, Score, TotalPoints, AveragePerRound 
            FROM GamePlayers 
            WHERE GameID = @gameId
            ORDER BY Score ASC;", conn))
                {
                    cmd.Parameters.AddWithValue("@gameId", gameId);

                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            string name = reader.GetString(0);

                            int score = reader.GetInt32(1);
                            int totalPoints = reader.GetInt32(2);
                            double average = reader.GetDouble(3);

                            players.Add((name, score, totalPoints, average));
                        }
                        return players;
                    }
                }
            }
        }

        //12/20/2025
        public static List<(string Name, int Leg, int Score, int ThrowsCount, string LastVisitThrows, string CheckOut, double Avg)> GetPlayersBX(int gameId)
        {
            // Leg is filled from the WonLegs column. Any row for which one of the typed getters
            // throws is skipped whole by the catch, so the list can hold fewer players than the
            // game has rows.
            List<(string Name, int Leg, int Score, int ThrowsCount, string LastVisitThrows, string CheckOut, double Avg)> players =
               new List<(string Name, int Leg, int Score, int ThrowsCount, string LastVisitThrows, string CheckOut, double Avg)>();

            using (var conn = new SQLiteConnection("Data Source=MyDart.db;Version=3;"))
            {
                conn.Open();

                using (var cmd = new SQLiteCommand(@"SELECT PlayerName, WonLegs, Score, ThrowsCount, LastVisitThrows, Checkout, AveragePerRound 
                       FROM GamePlayers 
                       WHERE GameID = @gameId ORDER BY Score ASC;", conn))
                {
                    cmd.Parameters.AddWithValue("@gameId", gameId);

                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            try
                            {
                                players.Add((reader.GetString(0),// name
                                      reader.GetInt32(1), // leg
                                      reader.GetInt32(2), // score
                                      reader.GetInt32(3), // throws
                                      reader.GetString(4), // LastVisitThrows
                                      reader.GetString(5), // CheckOut
                                      reader.GetDouble(6) // average
                                 ));
                            }
                            catch
                            {
                                // non finished game - null values 
                            }
                        }
                        return players;
                    }
                }
            }
        }

        //12/20/2025
        public static (List<PlayerBInfo>, GameInfo) GetPlayersB(int gameId)
        {
            // Gathers a game in three steps on one connection: the GamePlayers rows become
            // PlayerBInfo objects, each player's throws are then loaded through GameThrowStorage,
            // and the Games row fills GameInfo. Players are collected fully before the throw loads
            // start, so the first reader is already disposed when new commands run. The player
            // query has no active ORDER BY, so row order is whatever SQLite yields.
            List<PlayerBInfo> players = new();
            GameInfo gameInfo = new GameInfo();
            using (var conn = new SQLiteConnection("Data Source=MyDart.db;Version=3;"))
            {
                conn.Open();

                using (var cmd = new SQLiteCommand(@"SELECT PlayerName, WonLegs, Score, ThrowsCount, LastVisitThrows, Checkout, AveragePerRound 
                       FROM GamePlayers 
                       WHERE GameID = @gameId
                       --ORDER BY 501 - Score DESC--;", conn))
                {
                    cmd.Parameters.AddWithValue("@gameId", gameId);

                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            PlayerBInfo pl = new PlayerBInfo();

                            pl.Name = reader.GetString(0);
                            pl.Leg = reader.GetInt32(1);
                            pl.Score = reader.GetInt32(2);
                            pl.ThrowsCount = reader.GetInt32(3);
                            pl.LastVisitThrows = reader.GetString(4);
                            pl.CheckOut = reader.GetString(5);
                            pl.Avg = reader.GetDouble(6);

                            players.Add(pl);
                        }
                    }
                }
                var thr = new GameThrowStorage(conn);
                foreach (PlayerBInfo pl in players)
                {
                    // Throws are looked up by the game id and the player's name as stored in
                    // GamePlayers.
                    pl.Throws = thr.LoadGamePlayThrowsFlatList(gameId, pl.Name); 
                }
                using (var cmd = new SQLiteCommand(@"SELECT DatePlayedUTC, GameType, Notes FROM Games WHERE GameID = @gameId", conn))
                {
                    cmd.Parameters.AddWithValue("@gameId", gameId);

                    using (var reader = cmd.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            gameInfo.DT = reader.GetUtcDateTime(reader.GetOrdinal("DatePlayedUTC"));
                            gameInfo.Description = reader.GetString(reader.GetOrdinal("GameType"));
                            gameInfo.Notes = reader.GetString(reader.GetOrdinal("Notes"));
                        }
                    }
                }
                // ID is set even when no Games row matched, leaving the other GameInfo fields at
                // their defaults.
                gameInfo.ID = gameId;
                return (players, gameInfo);
            }
        }

        public static List<(string Name, string Throws)> GetPlayerThrows(int gameId)
        {
            // Collects each player's raw Throws text for the game, in ascending Score order; rows
            // whose name or Throws is NULL make GetString throw and are skipped by the catch.
            List<(string Name, string Throws)> players = new List<(string Name, string Throws)>();

            using (var conn = new SQLiteConnection("Data Source=MyDart.db;Version=3;"))
            {
                conn.Open();

                using (var cmd = new SQLiteCommand(@"SELECT PlayerName, Throws 
                       FROM GamePlayers 
                       WHERE GameID = @gameId ORDER BY Score ASC;", conn))
                {
                    cmd.Parameters.AddWithValue("@gameId", gameId);

                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            try
                            {
                                string name = reader.GetString(0);
                                string thr = reader.GetString(1);

                                players.Add((name, thr));
                            }
                            catch
                            {
                                // non finished game - null values 
                            }
                        }
                        return players;
                    }
                }
            }
        }

        /// <summary>
        /// Sums ThrowsCount over every GamePlayers row whose name matches with LIKE, so the match
        /// ignores ASCII case and treats % and _ in the name as wildcards. With no matching rows
        /// SUM yields NULL, the cast throws, and the catch returns 0.
        /// </summary>
        public static int AllThrows(Player p)
        {
            using (var conn = new SQLiteConnection("Data Source=MyDart.db;Version=3;"))
            {
                conn.Open();

                using (var cmd = new SQLiteCommand(@"select sum(ThrowsCount) from GamePlayers where PlayerName like @nam", conn))
                {
                    cmd.Parameters.AddWithValue("@nam", p.Name);

                    try
                    {
                        return (int)(long)cmd.ExecuteScalar();
                    }
                    catch
                    {
                        return 0;
                    }
                }
            }
        }
        //22/11/2025
        public static List<(int GameID, string PlayerName, DateTime Played, string GameType)>
        PlayerByNThrows(int n, string opt)
        {
            // With opt "Winner" only rows where the player is the game's winner and ThrowsCount
            // equals n are returned; any other opt returns every player whose ThrowsCount equals
            // n. Results are in date order; for n = 9 and opt "Winner", a game won by Ann with 9
            // valid throws yields one tuple (GameID, "Ann", date, type).
            var results = new List<(int, string, DateTime, string)>();
            string query = "";
            if (opt == "Winner")
            {
                // In SQLite == is the same equality operator as =. PlayerName like WinnerName
                // compares without ASCII case and lets wildcard characters in WinnerName match.
                query = @"SELECT WinnerName, t.GameID, DatePlayedUTC, GameType from GamePlayers as t 
                INNER JOIN Games as d ON t.GameID == d.GameID 
                WHERE t.ThrowsCount = @N and PlayerName like WinnerName ORDER By DatePlayedUTC;";
            }
            else
            {
                query = @"SELECT PlayerName, t.GameID, DatePlayedUTC, GameType from GamePlayers as t 
                INNER JOIN Games as d ON d.GameID = t.GameID
                WHERE ThrowsCount = @N ORDER By DatePlayedUTC;";
            }
            using (var conn = new SQLiteConnection("Data Source=MyDart.db;Version=3;"))
            {
                conn.Open();
                using (var cmd = new SQLiteCommand(query, conn))
                {
                    cmd.Parameters.AddWithValue("@N", n);
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var name = (string)reader[0];
                            // SQLite integers come back as Int64, so GameID is unboxed as long and
                            // narrowed when the tuple is built.
                            var gameId = (long)reader["GameID"];
                            var played = reader.GetUtcDateTime(reader.GetOrdinal("DatePlayedUTC"));
                            var gameType = (string)reader["GameType"];

                            results.Add(((int)gameId, name, played, gameType));
                        }
                    }
                }
            }
            return results;
        }

        public static List<(int GameID, int ThrowsCount, string LastVisitThrows)> Test()
        {
            using (var conn = new SQLiteConnection("Data Source=MyDart.db;Version=3;"))
            {
                conn.Open();

                var results = new List<(int, int, string)>();

                // For each game, ROW_NUMBER picks the GamePlayers row with the greatest
                // LastVisitThrows text, compared as strings, not numbers. Games whose picked row
                // has ThrowsCount 9 are kept, and then all their player rows are returned ordered
                // by game and last-visit text. A game where the picked row has 12 throws drops out
                // even if another player there has 9.
                using (var cmd = new SQLiteCommand(
                    @"
                WITH LastRow AS (
                    SELECT 
                        GameID,
                        ThrowsCount,
                        LastVisitThrows,
                        ROW_NUMBER() OVER (
                            PARTITION BY GameID
                            ORDER BY LastVisitThrows DESC
                        ) AS rn
                    FROM GamePlayers
                ),
                GoldGames AS (
                    SELECT GameID
                    FROM LastRow
                    WHERE rn = 1
                      AND ThrowsCount = 9
                )
                SELECT gp.*
                FROM GamePlayers gp
                JOIN GoldGames gg ON gp.GameID = gg.GameID
                ORDER BY gp.GameID, gp.LastVisitThrows;
                ", conn))
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // These unboxing casts need Int64 integers and a non-NULL string; another
                        // stored type or a NULL throws InvalidCastException.
                        long gameId = (long)reader["GameID"];
                        long throwsCount = (long)reader["ThrowsCount"];
                        string lastVisitThrows = (string)reader["LastVisitThrows"];

                        results.Add(((int)gameId, (int)throwsCount, lastVisitThrows));
                    }
                }
                return results;
            }
        }

        /// <summary>
        /// Concatenates the decoded throw arrays of every GamePlayThrows row whose Name matches
        /// with LIKE, in the order SQLite returns the rows; rows that decode to null add nothing.
        /// </summary>
        public static List<ThrowRecord> AllThrowsList(Player p)
        {
            List<ThrowRecord> result = new List<ThrowRecord>();
            using (var conn = new SQLiteConnection("Data Source=MyDart.db;Version=3;"))
            {
                conn.Open();

                using (var cmd = new SQLiteCommand(@"select Throws from GamePlayThrows where Name like @nam", conn))
                {
                    cmd.Parameters.AddWithValue("@nam", p.Name);
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            string trows = reader.GetString(0);
                            var ths = JsonSerializer.Deserialize<List<ThrowRecord>>(trows);
                            if (ths != null)
                            {
                                result.AddRange(ths);
                            }
                        }
                        return result;
                    }
                }
            }
        }

        /// <summary>
        /// Returns null for a negative ordinal or a NULL column, and the boxed column value
        /// otherwise. The reader must already be set in the holder, as the null-forgiving operator
        /// assumes.
        /// </summary>
        private static object? ValueOrNull(int ord, ref ReaderHolder holder)
        {
            if (ord >= 0)
                if (!holder.reader!.IsDBNull(ord))
                   return holder.reader!.GetValue(ord);
            return null;
        }

        /// <summary>
        /// Wraps the reader so ValueOrNull can take it by ref.
        /// </summary>
        struct ReaderHolder
        {
            /// <summary>
            /// Nullable only because the struct starts empty; GetExPlayerBusts assigns it before
            /// any read.
            /// </summary>
            public SQLiteDataReader? reader;
        }

        // Save scores in the database

        public static void SaveScoresToDatabase(SQLiteConnection conn, Dictionary<string, Dictionary<int, int>> gameScores)
        {
            // update DB
            using (var transaction = conn.BeginTransaction())
            {
                // Adds each count to the stored score_count instead of overwriting it. For
                // example, {"Ann": {180: 2}} raises Ann's 180 row by 2. A name or score type with
                // no seeded Scores row makes the UPDATE change nothing.
                foreach (var player in gameScores)
                {
                    foreach (var score in player.Value)
                    {
                        using (var cmd = new SQLiteCommand(
                            "UPDATE Scores SET score_count = score_count + @count " +
                            "WHERE PlayerName = @name AND score_type = @scoreType",
                            conn))
                        {
                            cmd.Parameters.AddWithValue("@name", player.Key);
                            cmd.Parameters.AddWithValue("@scoreType", score.Key);
                            cmd.Parameters.AddWithValue("@count", score.Value);
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
                // The commit covers every increment from this call; if an update throws first,
                // disposing the uncommitted transaction rolls all of them back.
                transaction.Commit();
            }
        }

        // 20/1/2026
        public static Dictionary<string, List<int>> GetChartsFromGames(int id1, int id2)
        {
            // Builds a map from player name to the WonLegs values of every game with GameID
            // between id1 and id2 inclusive. Because rows are sorted by name and then GameID, each
            // list follows game order; rows (Ann,1),(Ann,2),(Bob,0) give Ann [1,2] and Bob [0].
            var ret = new Dictionary<string, List<int>>();
            using (var conn = new SQLiteConnection("Data Source=MyDart.db;Version=3;"))
            {
                conn.Open();

                using (var cmd = new SQLiteCommand(@"
            SELECT PlayerName, WonLegs
            FROM GamePlayers
            WHERE GameID >= @id1 AND GameID <= @id2
            ORDER BY PlayerName, GameID;", conn))
                {
                    cmd.Parameters.AddWithValue("@id1", id1);
                    cmd.Parameters.AddWithValue("@id2", id2);

                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            string playerName = reader.GetString(0);
                            int wonLegs = Convert.ToInt32(reader["WonLegs"]);

                            if (!ret.ContainsKey(playerName))
                                ret[playerName] = new List<int>();

                            ret[playerName].Add(wonLegs);
                        }

                        return ret;
                    }
                }
            }
        }

        /// <summary>
        /// FirstToN stays 0 unless a loader sets it; PlayerName has no initializer and is always
        /// set by the loaders in this class.
        /// </summary>
        public class PlayerStatsData
        {
            public string PlayerName { get; set; }
            public int FirstToN { get; set; }
            public List<int> WonLegs { get; set; } = new();
        }

        /// <summary>
        /// Groups WonLegs per player over an inclusive GameID range, reading from the file named by
        /// the DbFile parameter instead of the class constant. FirstToN is left at 0 here. An empty
        /// range returns an empty list.
        /// </summary>
        public static List<PlayerStatsData> GetPlayerStats(string DbFile, 
                                                      int id1, int id2)
        {
            var ret = new List<PlayerStatsData>();

            using (var conn = new SQLiteConnection($"Data Source={DbFile};Version=3;"))
            {
                conn.Open();

                using (var cmd = new SQLiteCommand(@"
            SELECT PlayerName, WonLegs
            FROM GamePlayers
            WHERE GameID >= @id1 AND GameID <= @id2
            ORDER BY PlayerName, GameID;", conn))
                {
                    cmd.Parameters.AddWithValue("@id1", id1);
                    cmd.Parameters.AddWithValue("@id2", id2);

                    using (var reader = cmd.ExecuteReader())
                    {
                        PlayerStatsData? existing = null;
                        while (reader.Read())
                        {
                            string playerName = reader.GetString(0);
                            int wonLegs = Convert.ToInt32(reader["WonLegs"]);

                            // Grouping by comparing with the previous row works only because the
                            // query sorts by PlayerName, which keeps a player's rows adjacent;
                            // rows (Ann,1),(Ann,3),(Bob,2) yield two entries, Ann [1,3] and Bob
                            // [2].
                            if (existing == null || existing.PlayerName != playerName)
                            {
                                existing = new PlayerStatsData { PlayerName = playerName };
                                ret.Add(existing);
                            }

                            existing.WonLegs.Add(wonLegs);
                        }

                        return ret;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the same rows into memory and groups them with LINQ, giving every player the same
        /// FirstToN: the largest WonLegs value seen in the range, or 0 when the range is empty.
        /// Rows Ann [1,3] and Bob [2] give FirstToN 3 for both.
        /// </summary>
        private static List<PlayerStatsData> GetPlayerStatsWithGlobalFirstToN(string DbFile, int id1, int id2)
        {
            var rawData = new List<(string Player, int Leg)>();

            using (var conn = new SQLiteConnection($"Data Source={DbFile};Version=3;"))
            {
                conn.Open();

                using (var cmd = new SQLiteCommand(@"
            SELECT PlayerName, WonLegs
            FROM GamePlayers
            WHERE GameID >= @id1 AND GameID <= @id2
            ORDER BY PlayerName, GameID;", conn))
                {
                    cmd.Parameters.AddWithValue("@id1", id1);
                    cmd.Parameters.AddWithValue("@id2", id2);

                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            string playerName = reader.GetString(0);
                            int wonLegs = Convert.ToInt32(reader["WonLegs"]);
                            rawData.Add((playerName, wonLegs));
                        }
                    }
                }

                // firstToN 
                int firstToN = rawData.Count > 0 ? rawData.Max(r => r.Leg) : 0;

                // gjør om datan til PlayerStatsData med samme firstToN for alle
                return rawData
                    .GroupBy(r => r.Player)
                    .Select(g => new PlayerStatsData
                    {
                        PlayerName = g.Key,
                        WonLegs = g.Select(r => r.Leg).ToList(),
                        FirstToN = firstToN  // samme verdi for alle spillere
                    })
                    .ToList();
            }
        }

        /// <summary>
        /// Returns the same per-player WonLegs lists as a dictionary, together with the range-wide
        /// maximum as a separate value; an empty range gives an empty dictionary and 0.
        /// </summary>
        public static (Dictionary<string, List<int>>, int) GetChartData(string DbFile, int id1, int id2)
        {
            var rawData = new List<(string Player, int Leg)>();

            using (var conn = new SQLiteConnection($"Data Source={DbFile};Version=3;"))
            {
                conn.Open();

                using (var cmd = new SQLiteCommand(@"
            SELECT PlayerName, WonLegs
            FROM GamePlayers
            WHERE GameID >= @id1 AND GameID <= @id2
            ORDER BY PlayerName, GameID;", conn))
                {
                    cmd.Parameters.AddWithValue("@id1", id1);
                    cmd.Parameters.AddWithValue("@id2", id2);

                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            string playerName = reader.GetString(0);
                            int wonLegs = Convert.ToInt32(reader["WonLegs"]);
                            rawData.Add((playerName, wonLegs));
                        }
                    }
                }

                // Bestemm globalt firstToN for hele serien
                int firstToN = rawData.Count > 0 ? rawData.Max(r => r.Leg) : 0;

                // Returner også dataen grupert per spiller
                var processedData = rawData
                    .GroupBy(r => r.Player)
                    .ToDictionary(g => g.Key, g => g.Select(r => r.Leg).ToList());

                return (processedData, firstToN);
            }
        }

        // firstToN maxbehov sjekkes også 

        public static List<PlayerStatsData> GetPlayerStatsData(int id1, int id2 = -1)
        {
            // Builds per-player WonLegs lists with a shared FirstToN, like
            // GetPlayerStatsWithGlobalFirstToN, but against MyDart.db and with an optional end id.
            // For example, id1 = 10 with game 14 as the first final note from there selects games
            // 10 to 14.
            var ret = new List<(string Player, int Leg)>();

            using (var conn = new SQLiteConnection($"Data Source=MyDart.db;Version=3;"))
            {
                conn.Open();
                if (id2 == -1)
                {
                    // When no end id is given, the series ends at the first game at or after id1
                    // whose notes contain "WIN Final", or runs on to the last game while none does.
                    // SQLite LIKE ignores case for ASCII letters, so "win final" also matches.
                    using (var cmdt = new SQLiteCommand("SELECT MIN(GameID) as LastGameID FROM Games WHERE GameID >= @id AND Notes like '%WIN Final%'", conn))
                    {
                        cmdt.Parameters.AddWithValue("@id", id1);
                        // MIN over no matching rows yields NULL, which ExecuteScalar returns as
                        // DBNull; that fails the `is long` test and leaves the upper bound at
                        // int.MaxValue.
                        id2 = cmdt.ExecuteScalar() is long lastGameId ? (int)lastGameId : int.MaxValue;
                    }
                }
                using (var cmd = new SQLiteCommand(@"
            SELECT PlayerName, WonLegs
            FROM GamePlayers
            WHERE GameID >= @id1 AND GameID <= @id2
            ORDER BY PlayerName, GameID;", conn))
                {
                    cmd.Parameters.AddWithValue("@id1", id1);
                    cmd.Parameters.AddWithValue("@id2", id2);

                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            string playerName = reader.GetString(0);
                            int wonLegs = Convert.ToInt32(reader["WonLegs"]);
                            ret.Add((playerName, wonLegs));
                        }

                        // Finn globalt firstToN for hele serien
                        int firstToN = ret.Count > 0 ? ret.Max(r => r.Leg) : 0;

                        // Konverter til listen og gi samme firstToN til alle spillere
                        return ret
                            .GroupBy(r => r.Player)
                            .Select(g => new PlayerStatsData
                            {
                                PlayerName = g.Key,
                                WonLegs = g.Select(r => r.Leg).ToList(),  // Alle legs for denne spilleren
                                FirstToN = firstToN  // SAMME verdi for ALLE spillere!
                            })
                            .ToList();
                    }
                }
            }
        }

    /// <summary>
    /// For each GameType, FirstGameID is the smallest GameID of that type at or after gid, kept
    /// only when a game of that type at or after gid has "WIN Final" in its notes, and FinalGameID
    /// is the smallest such final. Types are visited alphabetically and the first one whose
    /// FirstGameID equals gid returns its FinalGameID. With games 10, 11 and 12 of one type and 12
    /// marked final, gid 10 returns 12; a gid with no game of its own returns -1.
    /// </summary>
    private static int LastGameID(SQLiteConnection conn, int gid)
        {
            using (var cmd = new SQLiteCommand(@"
            SELECT 
                g.GameType,
                CASE 
                    WHEN EXISTS (
                        SELECT 1
                        FROM Games gf
                        WHERE gf.GameType = g.GameType
                          AND gf.Notes LIKE '%WIN Final%'
                          AND gf.GameID >= @id
                    )
                    THEN (
                        SELECT MIN(gm.GameID)
                        FROM Games gm
                        WHERE gm.GameType = g.GameType
                          AND gm.GameID >= @id
                    )
                    ELSE NULL
                END AS FirstGameID,
                (
                    SELECT MIN(gf.GameID)
                    FROM Games gf
                    WHERE gf.GameType = g.GameType
                      AND gf.Notes LIKE '%WIN Final%'
                      AND gf.GameID >= @id
                ) AS FinalGameID
            FROM Games g
            GROUP BY g.GameType
            ORDER BY g.GameType;", conn))
            {
                cmd.Parameters.AddWithValue("@id", gid);
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string gameType = (string)reader["GameType"];
                        int? firstGameId = reader["FirstGameID"] == DBNull.Value
                                           ? (int?)null
                                           : Convert.ToInt32(reader["FirstGameID"]);
                        int? finalGameId = reader["FinalGameID"] == DBNull.Value
                                           ? (int?)null
                                           : Convert.ToInt32(reader["FinalGameID"]);

                        // Requiring firstGameId == gid means gid must itself be a game of that
                        // type; for a gid between games, the first game found would be a later id
                        // and would not match.
                        if ((firstGameId != null) && (finalGameId != null) && (firstGameId == gid))
                        {
                            return finalGameId.Value;
                        }
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Rejects a null or blank description, makes it unique among existing series, inserts the
        /// series and returns its new id with the description actually stored, which may carry a
        /// suffix such as " (2)".
        /// </summary>
        public static SeriesItem AddSeries(int startGameId, int endGameId, string description)
        {
            if (string.IsNullOrWhiteSpace(description))
                throw new ArgumentException("Description cannot be empty.", nameof(description));

            using (var conn = new SQLiteConnection("Data Source=MyDart.db;Version=3"))
            {
                conn.Open();

                // Sikre unik description
                string uniqueDesc = GetUniqueDescription(conn, description);

                using (var cmd = new SQLiteCommand(@"
                INSERT INTO GameSeries (StartGameID, EndGameID, Description)
                VALUES (@start, @end, @desc);
                SELECT last_insert_rowid();", conn))
                {
                    cmd.Parameters.AddWithValue("@start", startGameId);
                    cmd.Parameters.AddWithValue("@end", endGameId);
                    cmd.Parameters.AddWithValue("@desc", uniqueDesc);

                    // last_insert_rowid() comes back as Int64, so it is unboxed as long and
                    // narrowed for SeriesID.
                    long newSeriesId = (long)cmd.ExecuteScalar();

                    return new SeriesItem
                    {
                        SeriesID = (int)newSeriesId,
                        Description = uniqueDesc
                    };
                }
            }
        }

        /*****************************************************************
         * Called within AddSeries to ensure unique descriptions               
         *******************************************************************/

        private static string GetUniqueDescription(SQLiteConnection conn, string baseDescription)
        {
            // Probes the table until a name is free. "Cup" taken gives "Cup (2)", and if that is
            // taken too, the trailing (2) is replaced, giving "Cup (3)". If the base is already
            // "Cup (2)" and taken, the first pass writes "(2)" over itself, which is still taken,
            // so the next pass gives "Cup (3)".
            string description = baseDescription;
            int counter = 2;

            while (DescriptionExists(conn, description))
            {
                // If already ends with "(n)", increment
                if (System.Text.RegularExpressions.Regex.IsMatch(description, @"\(\d+\)$"))
                {
                    // Only a trailing "(digits)" is replaced, so a parenthesised number elsewhere
                    // in the text is left as it is.
                    description = System.Text.RegularExpressions.Regex.Replace(description, @"\(\d+\)$", $"({counter})");
                }
                else
                {
                    description = $"{baseDescription} ({counter})";
                }
                counter++;
            }

            return description;
        }

        /// <summary>
        /// Uses an exact = comparison, which under SQLite's default BINARY collation is
        /// case-sensitive, so "Cup" and "cup" count as different descriptions.
        /// </summary>
        private static bool DescriptionExists(SQLiteConnection conn, string description)
        {
            using (var cmd = new SQLiteCommand("SELECT COUNT(*) FROM GameSeries WHERE Description = @desc", conn))
            {
                cmd.Parameters.AddWithValue("@desc", description);
                long count = (long)cmd.ExecuteScalar();
                return count > 0;
            }
        }

        /// <summary>
        /// Refills the combo with one SeriesItem per series, newest DateCreated first; existing
        /// items are cleared first so repeated calls do not duplicate entries.
        /// </summary>
        public static void LoadSeriesIntoComboBox(ComboBox combo)
        {
            combo.Items.Clear();

            string sql = "SELECT SeriesID, Description FROM GameSeries ORDER BY DateCreated DESC;";

            using (var conn = new SQLiteConnection("Data Source=MyDart.db;Version=3"))
            {
                conn.Open();
                using (var cmd = new SQLiteCommand(sql, conn))
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        combo.Items.Add(new SeriesItem
                        {
                            SeriesID = reader.GetInt32(0),
                            Description = reader.GetString(1)
                        });
                    }
                }
            }

            // DisplayMember makes the combo show each SeriesItem's Description property instead of
            // the object's ToString() text.
            combo.DisplayMember = "Description";
            combo.ValueMember = "SeriesID";
        }
    }
}

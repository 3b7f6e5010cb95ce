using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SQLite;
using System.Text.Json;

namespace DartFormulaAI
{
    /// <summary>
    /// Reads and writes one player's throws per game as rows of at most 3 throws (a visit), each
    /// stored as a JSON array.
    /// </summary>
    public class GameThrowStorage
    {
        private readonly SQLiteConnection _conn;

        public GameThrowStorage(SQLiteConnection conn)
        {
            _conn = conn ?? throw new ArgumentNullException(nameof(conn));
        }

        /// <summary>
        /// Saves throws in groups of 3 inside one transaction, so a failed insert rolls back the
        /// whole game. An empty list commits nothing. For example, 7 throws give visits 0, 1 and 2
        /// holding 3, 3 and 1 throws.
        /// </summary>
        public void XSaveThrows(int gameId, string playerName, List<(string, bool)> throws)
        {
            if (throws == null)
            {
                throw new ArgumentNullException(nameof(throws));
            }

            // Counter to keep track of the visit index, which is a count of the 3-throw visits.
            int visitIndex = 0;

            // The connection must already be open; BeginTransaction needs an open connection.
            using (SQLiteTransaction transaction = _conn.BeginTransaction())
            {
                // Step by 3 throws to create visits
                for (int i = 0; i < throws.Count; i += 3)
                {
                    // Take the next 3 throws to form a visit
                    List<(string, bool)> visitThrows = throws.Skip(i).Take(3).ToList();

                    // Serialize the current visit (the 3 throws) to a JSON string, as throw records
                    // like the ones SaveThrowsToDb writes.
                    string throwsJson = JsonSerializer.Serialize(visitThrows.Select(t => new ThrowRecord(t.Item1, t.Item2)));

                    using (SQLiteCommand cmd = new SQLiteCommand(
                        @"
                INSERT INTO GamePlayThrows (GameID, Name, Throws, VisitIndex, VisitCount)
                VALUES (@gid, @nam, @ths, @vid, @vcount);", _conn, transaction))
                    {
                        cmd.Parameters.AddWithValue("@gid", gameId);
                        cmd.Parameters.AddWithValue("@nam", playerName);
                        cmd.Parameters.AddWithValue("@ths", throwsJson); // Store the JSON string
                        cmd.Parameters.AddWithValue("@vid", visitIndex);
                        // The last visit may hold fewer than 3 throws, so its real size is stored
                        // next to the JSON.
                        cmd.Parameters.AddWithValue("@vcount", visitThrows.Count);
                        cmd.ExecuteNonQuery();
                    }

                    // Increment the visit counter for the next visit.
                    visitIndex++;
                }

                transaction.Commit();
            }
        }

        /// <summary>
        /// Runs on the connection passed in, not on the stored one, and without a transaction, so
        /// each visit is committed on its own and a failure partway leaves the earlier visits
        /// saved.
        /// </summary>
        public void SaveThrowsToDb(List<ThrowRecord> throws, int gameId, string playerName, SQLiteConnection _conn)
        {
            if (throws == null || throws.Count == 0)
            {
                return;
            }

            int visitIndex = 0;

            // Step by 3 throws to create visits
            for (int i = 0; i < throws.Count; i += 3)
            {
                // Take the next 3 throws to form a visit
                List<ThrowRecord> visitThrows = throws.Skip(i).Take(3).ToList();

                // Serialize the current visit (the 3 throws) to a JSON string.
                string throwsJson = JsonSerializer.Serialize(visitThrows);

                using (SQLiteCommand cmd = new SQLiteCommand(
                    @"INSERT INTO GamePlayThrows (GameID, Name, Throws, VisitIndex, VisitCount)
                VALUES (@gid, @nam, @ths, @vid, @vcount);", _conn, transaction: null))
                {
                    cmd.Parameters.AddWithValue("@gid", gameId);
                    cmd.Parameters.AddWithValue("@nam", playerName);
                    cmd.Parameters.AddWithValue("@ths", throwsJson); // Store the JSON string
                    cmd.Parameters.AddWithValue("@vid", visitIndex);
                    cmd.Parameters.AddWithValue("@vcount", visitThrows.Count);
                    cmd.ExecuteNonQuery();
                }

                // Increment the visit counter for the next visit.
                visitIndex++;
            }
        }

        /// <summary>
        /// Same result as LoadGamePlayThrows, but built from the list of visits.
        /// </summary>
        public List<ThrowRecord> LoadGamePlayThrowsFlatList(int gameId, string playerName)
        {
            // Uses SelectMany to create a flat List<ThrowRecord> from each visit.
            return LoadGamePlayVisits(gameId, playerName).SelectMany(v => v).ToList();
        }

        public List<ThrowRecord> LoadGamePlayThrows(int gameId, string playerName)
        {
            List<ThrowRecord> throws = new List<ThrowRecord>();
            using (SQLiteCommand cmd = new SQLiteCommand(
                @"
            SELECT Throws FROM GamePlayThrows
            WHERE GameID = @gid AND Name = @nam
            ORDER BY VisitIndex;", _conn))
            {
                cmd.Parameters.AddWithValue("@gid", gameId);
                cmd.Parameters.AddWithValue("@nam", playerName);

                using (SQLiteDataReader rdr = cmd.ExecuteReader())
                {
                    while (rdr.Read())
                    {
                        // GetString throws if the Throws column is NULL.
                        string throwsJson = rdr.GetString(0);

                        // Correct deserialization to the custom class type
                        List<ThrowRecord> visitRecords = JsonSerializer.Deserialize<List<ThrowRecord>>(throwsJson);

                        // A stored JSON "null" gives a null list and is skipped; malformed JSON
                        // makes Deserialize throw.
                        if (visitRecords != null)
                            throws.AddRange(visitRecords);
                    }
                    return throws;
                }
            }
        }

        /// <summary>
        /// Loads all throws for a player from the GamePlayThrows table joined with the Games table
        /// for a specific game.
        /// </summary>
        /// <param name="gameId">The ID of the game to load throws for.</param>
        /// <param name="playerName">The name of the player.</param>
        /// <returns>
        /// A tuple containing a flat list of throws ('List<ThrowRecord>') and the game type (GameType).
        /// </returns>
        public (List<ThrowRecord> Throws, string GameType) LoadGamePlayThrowsB(int gameId, string playerName)
        {
            // Initialize the results with default values to prevent "unassigned" warnings.
            List<ThrowRecord> throws = new List<ThrowRecord>();
            // If no row matches, the result is an empty list with an empty game type.
            string gameType = string.Empty;

            using (SQLiteCommand cmd = new SQLiteCommand(
                // The player name is matched with LIKE
                @"
                SELECT [Throws], GameType
                FROM GamePlayThrows
                INNER JOIN Games ON Games.GameID = GamePlayThrows.GameID
                WHERE Games.GameID = @gid AND GamePlayThrows.Name LIKE @nam
                ORDER BY VisitIndex;", _conn))
            {
                cmd.Parameters.AddWithValue("@gid", gameId);
                // No wildcards are added, so LIKE matches the whole name. In SQLite this ignores
                // ASCII case by default, and any % or _ in the name act as wildcards.
                cmd.Parameters.AddWithValue("@nam", playerName);

                using (SQLiteDataReader rdr = cmd.ExecuteReader())
                {
                    // We assume one game type correspond to all throws for a given player in a specific game
                    while (rdr.Read())
                    {
                        string throwsJson = rdr.GetString(0);
                        // Each row overwrites this, so the last visit's game type is the one
                        // returned.
                        gameType = rdr.GetString(1); // Get the game type

                        // Correct deserialization to the custom class type
                        List<ThrowRecord> visitRecords = JsonSerializer.Deserialize<List<ThrowRecord>>(throwsJson);

                        if (visitRecords != null)
                            throws.AddRange(visitRecords);
                    }
                    return (throws, gameType);
                }
            }
        }

        public List<List<string>> LoadVisits(int gameId, string playerName)
        {
            List<List<string>> visits = new List<List<string>>();
            using (SQLiteCommand cmd = new SQLiteCommand(
                @"
            SELECT Throws FROM GamePlayThrows
            WHERE GameID = @gid AND Name = @nam
            ORDER BY VisitIndex;", _conn))
            {
                cmd.Parameters.AddWithValue("@gid", gameId);
                cmd.Parameters.AddWithValue("@nam", playerName);

                using (SQLiteDataReader rdr = cmd.ExecuteReader())
                {
                    while (rdr.Read())
                    {
                        string visitJson = rdr.GetString(0);
                        // Each visit is stored as throw records and is read back as their display
                        // texts, e.g. "T20" or "S5#" for a dart that did not count.
                        List<string> visitThrows = JsonSerializer.Deserialize<List<ThrowRecord>>(visitJson)?.Select(t => t.DisplayTh).ToList();
                        // A null visit becomes an empty list, so the result keeps one entry per
                        // stored row.
                        visits.Add(visitThrows ?? new List<string>());
                    }
                    return visits;
                }
            }
        }

        /// <summary>
        /// Returns the stored throw counts in visit order; every value is 1 to 3 when written by
        /// the save methods.
        /// </summary>
        public List<int> GetVisitCounts(int gameId, string playerName)
        {
            List<int> visitCounts = new List<int>();
            using (SQLiteCommand cmd = new SQLiteCommand(
                @"
            SELECT VisitCount FROM GamePlayThrows
            WHERE GameID = @gid AND Name = @nam
            ORDER BY VisitIndex;", _conn))
            {
                cmd.Parameters.AddWithValue("@gid", gameId);
                cmd.Parameters.AddWithValue("@nam", playerName);
                using (SQLiteDataReader rdr = cmd.ExecuteReader())
                {
                    while (rdr.Read())
                    {
                        visitCounts.Add(rdr.GetInt32(0));
                    }
                    return visitCounts;
                }
            }
        }

        public List<List<ThrowRecord>> LoadGamePlayVisits(int gameId, string playerName)
        {
            List<List<ThrowRecord>> visits = new List<List<ThrowRecord>>();
            using (SQLiteCommand cmd = new SQLiteCommand(
                @"
                SELECT Throws FROM GamePlayThrows
                WHERE GameID = @gid AND Name = @nam
                ORDER BY VisitIndex;", _conn))
            {
                cmd.Parameters.AddWithValue("@gid", gameId);
                cmd.Parameters.AddWithValue("@nam", playerName);

                using (SQLiteDataReader rdr = cmd.ExecuteReader())
                {
                    while (rdr.Read())
                    {
                        string visitJson = rdr.GetString(0);
                        List<ThrowRecord> visitRecords = JsonSerializer.Deserialize<List<ThrowRecord>>(visitJson);
                        // Unlike LoadVisits, a null visit is dropped, so list positions may not
                        // match VisitIndex.
                        if (visitRecords != null)
                        {
                            visits.Add(visitRecords);
                        }
                    }
                    return visits;
                }
            }
        }
    }
}

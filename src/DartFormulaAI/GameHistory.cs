/*
 * Reads rows of the Games table from a local SQLite file into lists of eight-field tuples,
 * optionally limited to an inclusive GameID range. Each method opens its own connection, builds a
 * SELECT over the same eight columns, binds any bounds as parameters and copies every row in
 * column order. Calls share no state beyond the database file name. GetGamesOld treats zero or
 * negative bounds as absent. GetGames takes nullable bounds. GetGamesE also reverses the sort for
 * inverted bounds and caps an unbounded query with a row limit.
 */
using System;
using System.Collections.Generic;
using System.IO.Pipes;
using System.Linq;
using System.Numerics;
using System.Text;

namespace DartFormulaAI
{
    public static class GameHistory
    {
        /// <summary>
        /// Relative file name used in every connection string below, so all three methods read the
        /// same database file.
        /// </summary>
        private const string DbFile = "MyDart.db";

        /// <summary>
        /// Accepts two ints representing start and end GameID indexes, creates and runs SQL statement, and returns a list with records from the Games table
        /// ordering by GameID descending
        /// Index values of zero are considered as null
        /// </summary>
        /// <param name="idx1"></param>
        /// <param name="idx2"></param>
        /// <returns></returns>
        public static List<(int Index,
                    DateTime DateUtc,
                    string Type,
                    int Players,
                    string Winner,
                    int Throws,
                    int Legs,
                    string Notes)> GetGamesOld(int idx1, int idx2)
        {
            //validate input
            if (idx1 < 0)
            {
                // Negative bounds are clamped to zero, which the query builder treats as no bound.
                // For example, GetGamesOld(-5, 10) behaves like GetGamesOld(0, 10) and returns
                // games with GameID <= 10.
                idx1 = 0;
            }
            if (idx2 < 0)
            {
                idx2 = 0;
            }

            List<(int Index,
                    DateTime DateUtc,
                    string Type,
                    int Players,
                    string Winner,
                    int Throws,
                    int Legs,
                    string Notes)> list = new();

            using (var conn = new System.Data.SQLite.SQLiteConnection($"Data Source={DbFile};Version=3;"))
            {
                conn.Open();

                using (var cmd = new System.Data.SQLite.SQLiteCommand(conn))
                {
                    //build a query based on parameters
                    //if both parms are zero, no parameters, return all games
                    string command = string.Empty;
                    // Both values are now zero or positive, so exactly one of the four branches
                    // runs. Bounds are inclusive, and an inverted pair such as (10, 5) matches no
                    // rows and returns an empty list.
                    if ((idx1 == 0) && (idx2 == 0))
                    {
                        command = @"SELECT GameID, DatePlayedUTC, GameType, PlayerCount, WinnerName, ThrowCount, Legs, Notes FROM Games ORDER BY GameID DESC;";
                        cmd.CommandText = command;
                    }
                    //both parameters supplied
                    else if ((idx1 > 0) && (idx2 > 0))
                    {
                        command = @"SELECT GameID, DatePlayedUTC, GameType, PlayerCount, WinnerName, ThrowCount, Legs, Notes FROM Games WHERE GameID >= @idx1 AND GameID <= @idx2 ORDER BY GameID DESC;";

                        cmd.CommandText = command;
                        cmd.Parameters.AddWithValue("@idx1", idx1);
                        cmd.Parameters.AddWithValue("@idx2", idx2);
                    }
                    //only idx1 is present
                    else if (idx1 > 0)
                    {
                        command = @"SELECT GameID, DatePlayedUTC, GameType, PlayerCount, WinnerName, ThrowCount, Legs, Notes FROM Games WHERE GameID >= @idx1 ORDER BY GameID DESC;";
                        cmd.CommandText = command;
                        cmd.Parameters.AddWithValue("@idx1", idx1);
                    }
                    //only idx2 is present
                    else if (idx2 > 0)
                    {
                        command = @"SELECT GameID, DatePlayedUTC, GameType, PlayerCount, WinnerName, ThrowCount, Legs, Notes FROM Games WHERE GameID <= @idx2 ORDER BY GameID DESC;";
                        cmd.CommandText = command;
                        cmd.Parameters.AddWithValue("@idx2", idx2);
                    }


                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Tuple fields follow the SELECT column order. Only Notes is checked
                            // for NULL and becomes an empty string; the other columns are read
                            // with typed getters and no null check.
                            list.Add((
                                reader.GetInt32(0),
                                reader.GetUtcDateTime(1),
                                reader.GetString(2),
                                reader.GetInt32(3),
                                reader.GetString(4),
                                reader.GetInt32(5),
                                reader.GetInt32(6),
                                reader.IsDBNull(7) ? string.Empty : reader.GetString(7)
                            )); ;
                        }
                        // Returning from inside the using blocks still disposes the reader,
                        // command and connection.
                        return list;
                    }
                }
            }
        }

        public static List<(int Index,
            DateTime DateUtc,
            string Type,
            int Players,
            string Winner,
            int Throws,
            int Legs,
            string Notes)> GetGames(int? idx1 = null, int? idx2 = null)
        {
            List<(int Index, DateTime DateUtc, string Type, int Players,
                  string Winner, int Throws, int Legs, string Notes)> list = new();

            using (var conn = new System.Data.SQLite.SQLiteConnection($"Data Source={DbFile};Version=3;"))
            {
                conn.Open();

                using (var cmd = new System.Data.SQLite.SQLiteCommand(conn))
                {
                    // Only the clause text is appended to this base query; the bound values enter
                    // solely through parameters.
                    string command = @"
            SELECT GameID, DatePlayedUTC, GameType, PlayerCount, WinnerName, ThrowCount, Legs, Notes
            FROM Games";

                    // Build dynamic WHERE clause
                    List<string> conditions = new();
                    // Each bound that is present adds its condition and its parameter together, so
                    // the clause text and the parameter set stay matched. Unlike GetGamesOld, zero
                    // or negative values are used as given: GetGames(0) filters on GameID >= 0
                    // rather than meaning no bound.
                    if (idx1.HasValue)
                    {
                        conditions.Add("GameID >= @idx1");
                        cmd.Parameters.AddWithValue("@idx1", idx1.Value);
                    }
                    if (idx2.HasValue)
                    {
                        conditions.Add("GameID <= @idx2");
                        cmd.Parameters.AddWithValue("@idx2", idx2.Value);
                    }

                    // With neither bound the query has no WHERE clause and returns every row,
                    // highest GameID first.
                    if (conditions.Count > 0)
                    {
                        command += " WHERE " + string.Join(" AND ", conditions);
                    }

                    command += " ORDER BY GameID DESC;";
                    cmd.CommandText = command;

                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            list.Add((
                                reader.GetInt32(0),
                                reader.GetUtcDateTime(1),
                                reader.GetString(2),
                                reader.GetInt32(3),
                                reader.GetString(4),
                                reader.GetInt32(5),
                                reader.GetInt32(6),
                                reader.IsDBNull(7) ? string.Empty : reader.GetString(7)
                            ));
                        }
                        return list;
                    }
                }
            }
        }


        public static List<(int Index,
            DateTime DateUtc,
            string Type,
            int Players,
            string Winner,
            int Throws,
            int Legs,
            string Notes)> GetGamesE(int? idx1 = null, int? idx2 = null, int defaultLimit = 200)
        {
            var list = new List<(int, DateTime, string, int, string, int, int, string)>();
            // Results are newest-first unless the bounds arrive inverted.
            bool sortDescending = true;

            // Swap indices if idx1 > idx2
            if (idx1.HasValue && idx2.HasValue && idx1 > idx2)
            {
                (idx1, idx2) = (idx2, idx1);
                // Inverted bounds are swapped and the order flipped. GetGamesE(10, 5) queries the
                // range 5..10 and returns it in ascending order, where GetGames(10, 5) would
                // return nothing.
                sortDescending = false;
            }

            // Using declarations keep the connection, command and reader open until the method
            // returns, then dispose them in reverse order of declaration.
            using var conn = new System.Data.SQLite.SQLiteConnection($"Data Source={DbFile};Version=3;");
            conn.Open();

            using var cmd = new System.Data.SQLite.SQLiteCommand(conn);

            // Base query
            string command = @"
            SELECT GameID, DatePlayedUTC, GameType, PlayerCount, WinnerName, ThrowCount, Legs, Notes
            FROM Games";

            // Add WHERE conditions dynamically
            var conditions = new List<string>();
            if (idx1.HasValue)
            {
                conditions.Add("GameID >= @idx1");
                cmd.Parameters.AddWithValue("@idx1", idx1.Value);
            }
            if (idx2.HasValue)
            {
                conditions.Add("GameID <= @idx2");
                cmd.Parameters.AddWithValue("@idx2", idx2.Value);
            }

            // A single bound yields one condition, and two bounds are joined with AND, as in
            // GetGames.
            if (conditions.Count > 0)
                command += " WHERE " + string.Join(" AND ", conditions);

            // Add sorting direction
            command += sortDescending ? " ORDER BY GameID DESC" : " ORDER BY GameID ASC";

            // Apply default limit when idx1 and idx2 are missing
            if (!idx1.HasValue && !idx2.HasValue && defaultLimit > 0)
            {
                // The cap applies only when both bounds are null, and only if defaultLimit is
                // positive. GetGamesE() returns at most the 200 highest GameIDs, while a zero or
                // negative limit, or any single bound, returns all matching rows. The value is an
                // int placed directly into the SQL text rather than bound as a parameter.
                command += $" LIMIT {defaultLimit}";
            }

            // The terminator is appended last, after the optional WHERE, ORDER BY and LIMIT
            // clauses.
            command += ";";
            cmd.CommandText = command;

            // Execute & populate list
            using var reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                // Row mapping matches the other two methods, and a NULL Notes column again becomes
                // an empty string.
                list.Add((
                    reader.GetInt32(0),
                    reader.GetUtcDateTime(1),
                    reader.GetString(2),
                    reader.GetInt32(3),
                    reader.GetString(4),
                    reader.GetInt32(5),
                    reader.GetInt32(6),
                    reader.IsDBNull(7) ? string.Empty : reader.GetString(7)
                ));
            }

            return list;
        }




    }
}

/*
 * Holds one played game's details in settable properties filled by the constructor. GameEndID is
 * not a constructor parameter and stays -1 until a caller sets it.
 */
using System;

namespace DartFormulaAI
{
    public class GameRecord
    {
        public int GameId { get; set; }
        public DateTime DatePlayedUTC { get; set; }
        public string GameType { get; set; }
        public string Name { get; set; }
        public string Notes { get; set; }
        public int Players { get; set; }
        /// <summary>
        /// GameSerieChecker sets this to the GameId of the series' final game.
        /// </summary>
        public int GameEndID { get; set; } = -1;

        public GameRecord(int gid, DateTime DatePlayedUTC, string gametype, string name, string notes, int nPlayers)
        {
            GameId = gid;
            this.DatePlayedUTC = DatePlayedUTC;
            GameType = gametype;
            Name = name;
            Notes = notes;
            Players = nPlayers;
        }
    }
}

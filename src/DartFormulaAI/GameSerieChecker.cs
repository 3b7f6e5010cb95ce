using System;
using System.Collections.Generic;
using System.Linq;

namespace DartFormulaAI
{
    /// <summary>
    /// Links each "WIN First" game, any following "WIN after" games and a closing "WIN Final" game
    /// into one series, in list order.
    /// </summary>
    public class GameSerieChecker
    {
        private const string WinFirst = "WIN First";
        private const string WinAfter = "WIN after";
        private const string WinFinal = "WIN Final";
        // Helper method to perform the check on GameRecords
        public void BCheckGameSerie(List<GameRecord> serie)
        {
            if (serie == null)
            {
                throw new ArgumentNullException(nameof(serie));
            }

            // A single game cannot form a series, so lists of 0 or 1 entry are left untouched.
            if (serie.Count <= 1)
            {
                return;
            }

            // Find all winning sequences
            var firstGameIds = new List<int>();
            int i = 0;
            while (i < serie.Count)
            {
                // Notes must not be null here; Contains would throw on a null Notes value.
                if (serie[i].Notes.IndexOf(WinFirst, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    // Records the first game's own GameId; the later loop finds the final game after
                    // it.
                    int firstGameId = serie[i].GameId;
                    int currentIndex = i + 1;

                    // Skip over all WIN After games
                    while (currentIndex <  serie.Count && serie[currentIndex].Notes.IndexOf(WinAfter, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        currentIndex++;
                    }
                    
                     // Now we should be at the WIN Final
                    if (currentIndex <  serie.Count && serie[currentIndex].Notes.IndexOf(WinFinal, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        // This is a complete sequence.
                        firstGameIds.Add(firstGameId); // Add the GameId of the first game of the sequence
                        // Move to the game after the winning sequence
                        currentIndex++;
                    }
                    // Update 'i' to the new starting position for the next iteration
                    i = currentIndex;
                }
                else
                {
                    i++;
                }
            }

            // Sort the list of winning track IDs
            firstGameIds.Sort();


            // Now, iterate through the winning sequences and update the corresponding GameRecord
            foreach (var firstGameId in firstGameIds)
            {
                // Find the GameRecord corresponding to the GameId of the first game in the sequence
                int playStartIndex = serie.FindIndex(g => g.GameId == firstGameId);

                // The final game is the first "WIN Final" game after the first game, since only
                // "WIN after" games lie between them.
                if (playStartIndex != -1)
                {
                    int playEndIndex = serie.FindIndex(playStartIndex + 1, w => w.Notes.IndexOf(WinFinal, StringComparison.OrdinalIgnoreCase) >= 0);

                    // Set the GameEndID of the first game to the final game's GameId
                    serie[playStartIndex].GameEndID = serie[playEndIndex].GameId;
                    serie[playStartIndex].Name = serie[playEndIndex].Name;
                }
            }
        }

        /// <summary>
        /// Matching is by substring and ignores case, so "win first round" also starts a series. A
        /// run of "WIN after" games not closed by "WIN Final" is skipped without any change.
        /// </summary>
        public void CheckGameSerie(List<GameRecord> serie)
        {
            if (serie == null)
            {
                throw new ArgumentNullException(nameof(serie));
            }

            if (serie.Count == 0)
            {
                return;
            }

            int i = 0;
            while (i < serie.Count)
            {
                // Look for the start of a new play attempt sequence
                if (serie[i].Notes.IndexOf(WinFirst, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    // Position of the first game, kept so it can be updated once the final game is
                    // found.
                    int first = i;

                    // Find the end of the sequence
                    int currentIndex = i + 1;

                    // Skip all WIN After games
                    while (currentIndex < serie.Count && serie[currentIndex].Notes.IndexOf(WinAfter, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        currentIndex++;
                    }

                    // Now we should be at the WIN Final
                    if (currentIndex < serie.Count && serie[currentIndex].Notes.IndexOf(WinFinal, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        // This is a complete sequence.

                        // Update the GameEndID of the FIRST game to point to the LAST game
                        serie[first].GameEndID = serie[currentIndex].GameId;

                        // Update the Name of the FIRST game to the Name of the LAST game
                        serie[first].Name = serie[currentIndex].Name;
                        
                        // Scanning resumes after the final game, so one game never belongs to two
                        // series. For example, notes [First, after, Final, First, Final] give two
                        // series: 0 to 2 and 3 to 4.
                        currentIndex++; // Move beyond the sequence
                    }

                    // Update 'i' to the new starting position for the next iteration
                    i = currentIndex;
                }
                else
                {
                    i++;
                }
            }
        }
    }
}

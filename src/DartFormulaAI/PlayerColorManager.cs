/*
 * Stores player colors in one static dictionary keyed by string, shared by player names and the
 * keys built by PlayerColorKeys. Set raises PlayerColorChanged only when a stored value actually
 * changes, while GetColorForPlayer assigns a color on first request without raising the event. The
 * remaining helpers derive background, text and tint colors from perceived brightness.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Drawing;
using System.Collections.Generic;

namespace DartFormulaAI
{
    public static class PlayerColorKeys
    {
        public const string AreaBackground = "_AREA_BACK_COLOR";
        /// <summary>
        /// The key embeds the index, so index 2 gives "PLAYER_2_LEG_COLOR"; these keys share the
        /// dictionary with player names.
        /// </summary>
        public static string PlayerLegColor(int playerIndex)  => $"PLAYER_{playerIndex}_LEG_COLOR";
        public static string PlayerNameColor(int playerIndex) => $"PLAYER_{playerIndex}_NAME_COLOR";

    }

    public static class PlayerColorManager
    {
        static readonly Dictionary<string, Color> PlayerColors = new();
        public static event Action<string, Color>? PlayerColorChanged;

        public static void Set(string key, Color color)
        {
            if (string.IsNullOrWhiteSpace(key)) return;

            // Rewriting an identical color returns early, so subscribers are only notified of real
            // changes.
            if (PlayerColors.TryGetValue(key, out var existing) && existing == color)
                return;

            PlayerColors[key] = color;
            PlayerColorChanged?.Invoke(key, color); // only when value changed
        }

        public static Color Get(string key, Color fallback)
        {
            return PlayerColors.TryGetValue(key, out var c) ? c : fallback;
        }

        public static Color GetColorForPlayer(string playerName, int id = 0)
        {
            if (string.IsNullOrWhiteSpace(playerName))
                throw new ArgumentException("Player name cannot be null or empty.");

            // The first request for a name fixes its color, so a different id passed later has no
            // effect.
            if (!PlayerColors.TryGetValue(playerName, out var color))
            {
                color = ColorHelper.GetNextColor(id);
                PlayerColors[playerName] = color;
            }

            return color;
        }

        public static void SetColorForPlayer(string playerName, Color color)
        {
            if (string.IsNullOrWhiteSpace(playerName))
                throw new ArgumentException("Player name cannot be null or empty.");

            // Just write through Set so we get notifications
            Set(playerName, color);
        }

        public static Color FindBestBackgroundColor(IEnumerable<Color> seriesColors)
        {
            // With no series colors, the light gray background is returned.
            if (!seriesColors.Any())
                return Color.FromArgb(240, 240, 240);

            // Compute average luminance of series colors
            double avgLum = seriesColors
                .Select(c => (0.299 * c.R + 0.587 * c.G + 0.114 * c.B) / 255.0)
                .Average();

            // Decide background based on luminance
            return avgLum > 0.55
                ? Color.FromArgb(30, 30, 30)      // dark background for bright series
                : Color.FromArgb(240, 240, 240);  // light background for dark series
        }

        public static Color BestTextColor(Color bg)
        {
            // Weights 0.299/0.587/0.114 give perceived brightness in 0..1; pure red (255,0,0)
            // gives 0.299, so white text is chosen.
            double luminance = (0.299 * bg.R + 0.587 * bg.G + 0.114 * bg.B) / 255;

            return luminance > 0.50 ? Color.Black : Color.White;
        }

        public static Color Lighten(Color c, double factor)
        {
            int R = (int)(c.R + (255 - c.R) * factor);
            int G = (int)(c.G + (255 - c.G) * factor);
            int B = (int)(c.B + (255 - c.B) * factor);
            // Each channel moves toward 255 by factor, so R=100 with factor 0.5 gives 177; alpha
            // is always 40.
            return Color.FromArgb(40, R, G, B);
        }

    }
}

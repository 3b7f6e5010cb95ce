/*
 * Supplies chart colors from six fixed palettes of hex strings, which are treated as one 52-entry
 * sequence in declaration order. GetNextColor and GetRandomColor each pick a position in that
 * sequence and pass it to ParseMyHexColor. ParseMyHexColor finds the palette that owns the
 * position and turns its hex text into a Color through ParseHexColor. GetNextColor advances a
 * shared counter on every call, so successive calls walk the sequence and wrap around.
 * BuildCustomColors instead looks up one palette by name and converts its entries to Win32 color
 * integers for a color dialog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace DartFormulaAI
{
    static class ColorHelper
    {
        /// <summary>
        /// Shared cursor for GetNextColor. It grows by one per call and is never reset; it is only
        /// reduced modulo the total when it is used.
        /// </summary>
        private static int ChartColorIndex = 0;
        private static Random Rand = new();

        // Example color sets
        private static List<KeyValuePair<string, string>> HexColorA = new List<KeyValuePair<string, string>>
        {
            new("Blue",   "#4e79a7"),
            new("Orange", "#f28e2c"),
            new("Red",    "#e15759"),
            new("Teal",   "#76b7b2"),
            new("Green",  "#59a14f"),
            new("Yellow", "#edc949"),
            new("Purple", "#af7aa1"),
            new("Pink",   "#ff9da7"),
            new("Brown",  "#9c755f"),
            new("Gray",   "#bab0ab"),
        };

        private static readonly List<KeyValuePair<string, string>> HexColorB = new List<KeyValuePair<string, string>>
        {
            new("B01", "#1f77b4"),
            new("B02", "#ff7f0e"),
            new("B03", "#2ca02c"),
            new("B04", "#d62728"),
            new("B05", "#9467bd"),
            new("B06", "#8c564b"),
            new("B07", "#e377c2"),
            new("B08", "#7f7f7f"),
            new("B09", "#bcbd22"),
            new("B10", "#17becf"),
        };

        private static readonly List<KeyValuePair<string, string>> HexColorC = new List<KeyValuePair<string, string>>
        {
            new("C01", "#6929c4"),
            new("C02", "#1192e8"),
            new("C03", "#005d5d"),
            new("C04", "#9f1853"),
            new("C05", "#fa4d56"),
            new("C06", "#570408"),
            new("C07", "#198038"),
            new("C08", "#002d9c"),
        };

        private static readonly List<KeyValuePair<string, string>> HexColorD = new List<KeyValuePair<string, string>>
        {
            new("D01", "#66c2a5"),
            new("D02", "#fc8d62"),
            new("D03", "#8da0cb"),
            new("D04", "#e78ac3"),
            new("D05", "#a6d854"),
            new("D06", "#ffd92f"),
            new("D07", "#e5c494"),
            new("D08", "#b3b3b3"),
        };

        private static readonly List<KeyValuePair<string, string>> HexColorE = new List<KeyValuePair<string, string>>
        {
            new("E01", "#3366CC"),
            new("E02", "#DC3912"),
            new("E03", "#FF9900"),
            new("E04", "#109618"),
            new("E05", "#990099"),
            new("E06", "#0099C6"),
            new("E07", "#DD4477"),
            new("E08", "#66AA00"),
        };

        private static readonly List<KeyValuePair<string, string>> HexColorF = new List<KeyValuePair<string, string>>
        {
            new("F01", "#DFFFDF"),
            new("F02", "#EFFFF0"),
            new("F03", "#B2D6B2"),
            new("F04", "#B8FFB8"),
            new("F05", "#FFDFFF"),
            new("F06", "#2A2A2A"),
            new("F07", "#F2FFDF"),
            new("F08", "#DFFFF2"),
        };

        /// <summary>
        /// This order fixes the combined indexing used by ParseMyHexColor: positions 0-9 are
        /// HexColorA, 10-19 are HexColorB, 20-27 are HexColorC, and so on. The name strings are
        /// what BuildCustomColors matches against.
        /// </summary>
        private static readonly List<(string name, List<KeyValuePair<string, string>> colors)> ColorSets =
            new()
            {
                ("HexColorA", HexColorA),
                ("HexColorB", HexColorB),
                ("HexColorC", HexColorC),
                ("HexColorD", HexColorD),
                ("HexColorE", HexColorE),
                ("HexColorF", HexColorF),
            };

        /// <summary>
        /// Recomputed on every access; with the lists as declared it is 10+10+8+8+8+8 = 52.
        /// </summary>
        private static int TotalColors =>
            ColorSets.Sum(list => list.colors.Count);


        // Parse #AARRGGBB or #RRGGBB into alpha, red, green, blue bytes
        public static (byte alpha, byte red, byte green, byte blue) ParseHexColor(string hex)
        {
            if (string.IsNullOrWhiteSpace(hex))
                throw new ArgumentException("Hex color cannot be null or empty.");

            // TrimStart removes every leading '#', so "##RRGGBB" is accepted too; the length check
            // then applies only to the remaining digits.
            hex = hex.TrimStart('#');
            if (hex.Length != 6 && hex.Length != 8)
                throw new ArgumentException("Hex must be in RRGGBB or AARRGGBB format.");

            // Six-digit input has no alpha pair, so the color is fully opaque. Eight-digit input
            // reads alpha from the first pair and shifts the RGB pairs two characters to the
            // right.
            byte alpha = 0xFF;
            int offset = 0;

            if (hex.Length == 8)
            {
                alpha = Convert.ToByte(hex.Substring(0, 2), 16);
                offset = 2;
            }

            // Convert.ToByte with base 16 throws a FormatException if a pair holds a non-hex
            // character.
            byte red = Convert.ToByte(hex.Substring(offset + 0, 2), 16);
            byte green = Convert.ToByte(hex.Substring(offset + 2, 2), 16);
            byte blue = Convert.ToByte(hex.Substring(offset + 4, 2), 16);

            return (alpha, red, green, blue);
        }

        // Get next color from the chart color sequence
        public static Color GetNextColor(int idx = 0)
        {
            // The counter and the idx offset are added before wrapping. For example, with
            // ChartColorIndex 3 and idx 50 the sum 53 wraps to 1, the second entry of HexColorA.
            // The counter advances by exactly one whatever idx is.
            int usedIndex = (ChartColorIndex + idx) % TotalColors;
            ChartColorIndex += 1;

            return ParseMyHexColor(usedIndex);
        }

        // Return a color from our sets by index
        private static Color ParseMyHexColor(int index)
        {
            foreach (var (_, colorList) in ColorSets)
            {
                // Each palette consumes its count from the index until the index falls inside one.
                // For example, index 23 skips HexColorA (23-10=13) and HexColorB (13-10=3), then
                // returns entry 3 of HexColorC, named C04.
                if (index < colorList.Count)
                {
                    // e.g. ("Name", "#RRGGBB")
                    var (a, r, g, b) = ParseHexColor(colorList[index].Value);
                    // Construct Color from ARGB
                    return Color.FromArgb(a, r, g, b);
                }
                index -= colorList.Count;
            }
            // Reached only when the index is at least TotalColors.
            throw new ArgumentOutOfRangeException("index", "Invalid color index.");
        }

        /// <summary>
        /// Rand.Next(TotalColors) yields 0 to TotalColors-1, so every entry in the combined
        /// sequence can be picked and the lookup never runs past the last set.
        /// </summary>
        public static Color GetRandomColor()
        {
            // pick random from the combined sets
            int totalIndex = Rand.Next(TotalColors);
            return ParseMyHexColor(totalIndex);
        }


        private static int HexToWin32(string hex)
        {
            // e.g., "#RRGGBB" => Win32 value (0x00BBGGRR)
            // This method can be used for custom color dialogs if needed.
            Color col = ColorTranslator.FromHtml(hex);
            return ColorTranslator.ToWin32(col);
        }

        // Return the color set by name.
        private static List<KeyValuePair<string, string>> FindColorSet(string name)
        {
            // List.Find returns a default tuple when no name matches, and that tuple's colors
            // field is null; BuildCustomColors relies on that null to choose its fallback.
            return ColorSets.Find(f => f.name == name).colors;
        }

        // Build custom color arrays, e.g. for a ColorDialog.
        public static int[] BuildCustomColors(string name)
        {
            // Names must match the ColorSets entries exactly, such as "HexColorB", not palette
            // keys like "B01"; any other name, including null, falls back to the first set. At
            // most 16 entries are converted, which covers every palette as declared because none
            // has more than ten.
            var colorSet = FindColorSet(name);
            if (colorSet == null)
            {
                // revert to 'A'
                colorSet = ColorSets[0].colors;
            }

            // Convert up to 16 entries to Win32 ints
            return colorSet
                .Take(16)
                .Select(kv => HexToWin32(kv.Value))
                .ToArray();
        }
    }
}

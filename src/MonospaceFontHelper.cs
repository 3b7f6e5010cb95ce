/*
 * Returns the first installed font from a fixed preference list of monospace families, matching
 * names case-insensitively. If none is found, it falls back to the system default font's name,
 * which need not be monospace.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;

public static class MonospaceFontHelper
{
    public static string GetBestMonospaceFont()
    {
        // List of preferred fonts (in order)
        string[] preferredFonts =
        {
            "Consolas", "Lucida Console", "Courier New", "Menlo", "Monaco",
            "Courier", "DejaVu Sans Mono", "Liberation Mono", "Monospace"
        };

        foreach (var font in preferredFonts)
        {
            if (IsFontInstalled(font))
                return font;
        }

        return SystemFonts.DefaultFont.Name;
    }

    private static bool IsFontInstalled(string fontName)
    {
        // A new collection is created and disposed for each name checked, so a miss scans the
        // installed families up to nine times.
        using (var installedFontCollection = new InstalledFontCollection())
        {
            return installedFontCollection.Families.Any(f => f.Name.Equals(fontName, StringComparison.OrdinalIgnoreCase));
        }
    }
}

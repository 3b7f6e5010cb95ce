using System;
using System.Collections.Generic;
using System.Linq;
using DartFormulaAI;

public static class EnumerableExtensions
{
    /// <summary>
    /// Safely returns the maximum value or a default if the collection is null or empty.
    /// </summary>
    /// 
    /// <param name="defaultValue">Default return value if the collection is null or empty.</param>
    public static int SafeMax<T>(this IEnumerable<T>? source, Func<T, int> selector, int defaultValue = 0)
    {
        if (source == null) return defaultValue;
        // Checked first because Max throws on an empty sequence of int.
        if (!source.Any()) return defaultValue;
        return source.Max(selector);
    }

    /// <summary>
    /// Safely returns the minimum value or a default if the collection is null or empty.
    /// </summary>
    /// 
    /// <param name="defaultValue">Default return value if the collection is null or empty.</param>
    public static int SafeMin<T>(this IEnumerable<T>? source, Func<T, int> selector, int defaultValue = 0)
    {
        if (source == null || !source.Any()) return defaultValue;
        return source.Min(selector);
    }

    /// <summary>
    /// Safely returns the sum or 0 if the collection is null.
    /// </summary>
    public static int SafeSum<T>(this IEnumerable<T>? source, Func<T, int> selector)
    {
        if (source == null) return 0;
        // An empty sequence already sums to 0, so only null needs a guard.
        return source.Sum(selector);
    }

    /// <summary>
    /// Safely returns the average or a default if the collection is null or empty.
    /// </summary>
    /// 
    /// <param name="defaultValue">Default return value if the collection is null or empty.</param>
    public static double SafeAverage<T>(this IEnumerable<T>? source, Func<T, int> selector, double defaultValue = 0.0)
    {
        if (source == null || !source.Any()) return defaultValue;
        return source.Average(selector);
    }

    public static int ComputeTotalScoreFromThrows(this IEnumerable<ThrowRecord> throws)
    {
        int res = 0;
        foreach (ThrowRecord t in throws)
            res += ComputeTotalScoreFromThrow(t);
        return res;
    }

    public static int ComputeTotalScoreFromThrow(this ThrowRecord th)
    {
        int res = 0;
        // Order matters: the special tokens are matched before the first character is read as a
        // multiplier.
        if (string.IsNullOrWhiteSpace(th.Th)) return 0;
        if (!th.Ok) return 0;
        if (th.Th == "-") return 0;
        if (th.Th == "0") return 0;
        if (th.Th == "SB") return 25;
        if (th.Th == "DB") return 50;
        // Only the multiplier letter is upper-cased; "SB" and "DB" must match exactly. Example:
        // "t20" gives 60, "d5" gives 10.
        char initial = char.ToUpper(th.Th[0]);
        string numberPart = th.Th.Substring(1);
        // A one-character token leaves an empty number part, so it scores 0 rather than throwing.
        if (!int.TryParse(numberPart, out int value)) return 0;
        switch (initial)
        {
            case 'S':
                res = res + value;
                break;
            case 'D':
                res = res + value * 2;
                break;
            case 'T':
                res = res + value * 3;
                break;
            // Any other leading character still scores the number once, e.g. "X7" gives 7.
            default:
                res = res + value; // Treat invalid multiplier as single
                break;
        }
        return res;
    }

    /// <summary>
    /// Unlike ComputeTotalScoreFromThrow, "-" is not special-cased here and the multiplier letter
    /// must be followed by a number; the second value is always three times the first, e.g. "T20"
    /// gives 60 and 180 with multiplier 3 and number 20.
    /// </summary>
    public static ThrowScoreResult ComputeRecTotalScoreFromThrow(ThrowRecord th)
    {
        if (string.IsNullOrWhiteSpace(th.Th) || !th.Ok || th.Th == "0")
            return new ThrowScoreResult(0, 0, false, false, false, 0, 0);

        if (th.Th == "SB")
            return new ThrowScoreResult(25, 25 * 3, false, false, true, 1, 25);

        if (th.Th == "DB")
            return new ThrowScoreResult(50, 50 * 3, true, false, true, 2, 25);

        char initial = char.ToUpper(th.Th[0]);
        if (!int.TryParse(th.Th[1..], out int value))
            return new ThrowScoreResult(0, 0, false, false, false, 0, 0);

        int mult = initial switch
        {
            'S' => 1,
            'D' => 2,
            'T' => 3,
            _ => 1
        };

        int baseScore = value * mult;
        return new ThrowScoreResult(baseScore, baseScore * 3, mult == 2, mult == 3, false, mult, value);
    }

    /// <summary>
    /// Lets foreach take a dictionary entry apart as (key, value).
    /// </summary>
    public static void Deconstruct<TKey, TValue>(this KeyValuePair<TKey, TValue> pair, out TKey key, out TValue value)
    {
        key = pair.Key;
        value = pair.Value;
    }

}

/*
 * Builds every three-character string that can be formed from distinct positions of a given
 * character array, in every upper/lower-case mix. Calc loops over ordered triples of different
 * indices and appends the eight case variants from GetCaseVariations for each triple to a list
 * exposed through Result.
 */
using System;
using System.Collections.Generic;

namespace DartFormulaAI
{
    public class MyComb
    {
        private char[] baseLetters;
        private List<string> _results;

        /// <summary>
        /// Result hands out the live list, so callers see later Calc output and can change its
        /// contents.
        /// </summary>
        public List<string> Result => _results;

        public MyComb(char[] letters)
        {
            baseLetters = letters;
            _results = new List<string>();
        }

        public void Calc()
        {
            // With n letters each call appends n*(n-1)*(n-2)*8 strings; for example, 4 letters
            // give 24 triples and 192 strings, and fewer than three letters give none. Repeated
            // letters, or characters with no uppercase form, produce duplicate strings, and
            // calling Calc again appends another full set.
            for (int i = 0; i < baseLetters.Length; i++)
            {
                for (int j = 0; j < baseLetters.Length; j++)
                {
                    if (j != i)
                    {
                        for (int k = 0; k < baseLetters.Length; k++)
                        {
                            if (k != i && k != j)
                            {
                                IEnumerable<string> temp = GetCaseVariations(baseLetters[i], baseLetters[j], baseLetters[k]);
                                foreach (var item in temp)
                                {
                                    _results.Add(item);
                                }
                            }
                        }
                    }
                }
            }
        }

        private static IEnumerable<string> GetCaseVariations(char a, char b, char c)
        {
            // Each of the three low bits of mask uppercases one position; for example, mask 5
            // (binary 101) turns "abc" into "AbC".
            for (int mask = 0; mask < 8; mask++)
            {
                // Make a char array so we can toggle uppercase for each char
                char[] test = new char[] { a, b, c };
                for (int i = 0; i < 3; i++)
                {
                    // If the nth bit in mask is set, uppercase that char
                    if ((mask & (1 << i)) != 0)
                    {
                        test[i] = char.ToUpper(test[i]);
                    }
                }

                yield return new string(test);
            }
        }
    }
}

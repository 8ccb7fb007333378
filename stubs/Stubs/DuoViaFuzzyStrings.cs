// Stand-in for DuoVia.FuzzyStrings (not served by any registry here): the FuzzyMatch extension,
// handing the similarity on to FuzzySharp.
using FuzzySharp;

namespace DuoVia.FuzzyStrings
{
    public static class StringExtensions
    {
        /// <summary>How alike the two strings are, from 0 (nothing shared) to 1 (equal).</summary>
        public static double FuzzyMatch(this string strA, string strB)
        {
            return Fuzz.Ratio(strA, strB) / 100.0;
        }
    }
}

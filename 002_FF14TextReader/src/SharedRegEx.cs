/*
 * Holds a check for whether a pattern string compiles and a shared compiled regex for Roman
 * numerals.
 */
using System;
using System.Text.RegularExpressions;

namespace FF14TextReader {
    // http://stackoverflow.com/questions/1247516/c-sharp-compile-regex-once-per-class
    public class SharedRegEx {

        /// <summary>
        /// Null, empty or whitespace-only patterns return false. Otherwise the pattern is compiled
        /// by matching it against an empty string, and a parse exception turns into false; the
        /// match result itself is discarded.
        /// </summary>
        public static bool IsValidRegex(string pattern) {

            bool result = true;
                        
            if(string.IsNullOrWhiteSpace(pattern)) {
                return false;
            }

            try {
                result = Regex.IsMatch("", pattern);

            } catch (Exception) {
                return false;
            }

            return true;

        }

        /// <summary>
        /// Matches whole words built only from I, V, X, L, C, D and M, e.g. "II" in "Phase II" or a
        /// lone "I".
        /// </summary>
        public static readonly Regex Romans = new Regex( @"(?<roman>\b[IVXLCDM]+\b)", RegexOptions.Compiled | RegexOptions.ExplicitCapture );

        public const RegexOptions DefaultOptions = RegexOptions.Compiled | RegexOptions.ExplicitCapture;

	}
}

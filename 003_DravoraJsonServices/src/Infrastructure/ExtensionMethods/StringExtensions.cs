/*
 * String helpers for line splitting, digit checks, a caret-based escape scheme for ^, | and ~ with
 * its inverse, suffix removal and lower-casing the first character.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Dravora.JsonServices.Infrastructure.ExtensionMethods
{
    public static class StringExtensions
    {
        /// <summary>
        /// Reading stops at the end of input. With RemoveEmptyLines, whitespace-only lines are
        /// dropped as well as empty ones.
        /// </summary>
        public static IEnumerable<string> SplitIntoLines(this string s, StringSplitOptions options = StringSplitOptions.None)
        {
            // Only the RemoveEmptyLines flag is read; any other flags in options are ignored.
            bool allowEmptyLines = (options & StringSplitOptions.RemoveEmptyLines) == 0;

            using (var sr = new StringReader(s))
            {
                // ReadLine accepts \n, \r and \r\n endings and returns null at the end, which
                // stops the loop.
                for (string line = sr.ReadLine(); line != null; line = sr.ReadLine())
                {
                    if (allowEmptyLines || !string.IsNullOrWhiteSpace(line))
                    {
                        yield return line;
                    }
                }
            }
        }

        public static bool IsOnlyDigits(this string s)
        {
            // An empty string returns true, since All holds on an empty sequence; only ASCII 0-9
            // count, not other Unicode digits.
            return s.All(ch => '0' <= ch && ch <= '9');
        }

        public static string EscapeString(this string s)
        {
            // ^ is doubled first so the ^ inserted for | and ~ is not doubled again; "a|b^"
            // becomes "a^!b^^".
            if (s.IndexOfAny(new[] {'^', '|', '~'}) >= 0)
                s = s.Replace("^", "^^").Replace("|", "^!").Replace("~", "^-");
            return s;
        }

        public static string UnescapeString(this string s)
        {
            if (s.IndexOf('^') >= 0)
                // One pass from the left, so the ^ of an escaped ^ is not read again.
                s = Regex.Replace(s, @"\^[-!^]", m => m.Value == "^-" ? "~" : m.Value == "^!" ? "|" : "^");
            return s;
        }

        public static string RemoveSuffix(this string s, string suffix)
        {
            if (s.EndsWith(suffix)) s = s.Substring(0, s.Length - suffix.Length);
            return s;
        }

        public static string ToCamelCase(this string s)
        {
            // Guards s[0] against an empty string.
            if (s.Length == 0) return s;
            return char.ToLowerInvariant(s[0]) + s.Substring(1);
        }
    }
}

/*
 * Splits text into lines, optionally dropping blank ones, and removes a trailing suffix.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Dravora.eDental.Infrastructure.ExtensionMethods
{
    public static class StringExtensions
    {
        public static IEnumerable<string> SplitIntoLines(this string s, StringSplitOptions options = StringSplitOptions.None)
        {
            // RemoveEmptyLines also drops whitespace-only lines, not just empty ones.
            bool allowEmptyLines = (options & StringSplitOptions.RemoveEmptyLines) == 0;

            // Lines are yielded lazily; ReadLine splits on \r\n, \n or \r and leaves the
            // separators out.
            using (var sr = new StringReader(s))
            {
                string line;

                while ((line = sr.ReadLine()) != null)
                {
                    if (allowEmptyLines || !string.IsNullOrWhiteSpace(line))
                        yield return line;
                }
            }
        }

        public static string RemoveSuffix(this string s, string suffix)
        {
            // EndsWith here is culture-sensitive, and only one copy of the suffix is removed:
            // "a.txt.txt" minus ".txt" gives "a.txt".
            if (s.EndsWith(suffix))
                s = s.Substring(0, s.Length - suffix.Length);
            return s;
        }
    }
}

/*
 * Holds two lists of strings, one for fee scales and one for fee information. It can test whether
 * both are empty, and its subtraction returns the entries the left side has and the right side
 * lacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dravora.JsonServices.Application;

namespace Dravora.JsonServices.Nhs.FeeFiles
{
    public class FeeFiles
    {
        public IList<string> FeeScales { get; set; }
        public IList<string> FeeInformation { get; set; }

        public bool IsEmpty()
        {
            return (FeeScales == null || FeeScales.Count == 0) && (FeeInformation == null || FeeInformation.Count == 0);
        }

        public override string ToString()
        {
            return string.Format("[{0}], [{1}]", FeeScales.ToDebugString(), FeeInformation.ToDebugString());
        }

        public static FeeFiles operator -(FeeFiles left, FeeFiles right)
        {
            return new FeeFiles { FeeScales = Difference(left.FeeScales, right.FeeScales), FeeInformation = Difference(left.FeeInformation, right.FeeInformation)};
        }

        private static IList<string> Difference(IList<string> left, IList<string> right)
        {
            if (left == null)
                return new List<string>();

            // A null right side returns the left list itself. Otherwise Except removes duplicates
            // and uses the default ordinal comparison, so entries differing only in case are kept;
            // the result is in case-insensitive sorted order.
            return right == null ? left : Sort(left).Except(Sort(right)).ToList();
        }

        private static IEnumerable<string> Sort(IEnumerable<string> list)
        {
            return list.OrderBy(x => x, StringComparer.InvariantCultureIgnoreCase);
        }
    }
}

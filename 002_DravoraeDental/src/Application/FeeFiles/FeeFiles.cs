/*
 * Holds two lists of fee file names, one for fee scales and one for fee information, and can
 * subtract one such pair from another. The result keeps, for each list, the names on the left that
 * are absent on the right.
 */
using System.Collections.Generic;
using System.Linq;
using Dravora.eDental.Infrastructure.ExtensionMethods;

namespace Dravora.eDental.Application.FeeFiles
{
    public class FeeFiles
    {
        public IList<string> FeeScales { get; set; }
        public IList<string> FeeInformation { get; set; }

        /// <summary>
        /// Null and empty lists count alike as empty.
        /// </summary>
        public bool IsEmpty() => (FeeScales == null || FeeScales.Count == 0) &&
                                 (FeeInformation == null || FeeInformation.Count == 0);

        public override string ToString() => $"[{FeeScales.ToDebugString()}], [{FeeInformation.ToDebugString()}]";

        public static FeeFiles operator -(FeeFiles left, FeeFiles right)
        {
            return new FeeFiles
            {
                FeeScales = Difference(left.FeeScales, right.FeeScales),
                FeeInformation = Difference(left.FeeInformation, right.FeeInformation)
            };
        }

        /// <summary>
        /// A null left gives a fresh empty list, and a null right returns the left list itself.
        /// Except drops duplicates and compares case-sensitively, so the sort only orders the
        /// output. For example, left b, A, a minus a gives A, b.
        /// </summary>
        private static IList<string> Difference(IList<string> left, IList<string> right)
        {
            if (left == null)
                return new List<string>();

            return right != null
                ? Sort(left).Except(Sort(right)).ToList()
                : left;
        }

        private static IEnumerable<string> Sort(IEnumerable<string> list) => list.OrderBy(x => x,
            System.StringComparer.InvariantCultureIgnoreCase);
    }
}

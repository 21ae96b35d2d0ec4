/*
 * Renders a sequence as comma-separated text for debugging.
 */
using System.Collections.Generic;

namespace Dravora.eDental.Infrastructure.ExtensionMethods
{
	public static class EnumerableExtensions
	{
		public static string ToDebugString<T>(this IEnumerable<T> collection)
		{
			// A null sequence prints as a marker, and null elements become empty entries.
			return collection == null ?
					   "[null]" :
					   string.Join(", ", collection);
		}
	}
}

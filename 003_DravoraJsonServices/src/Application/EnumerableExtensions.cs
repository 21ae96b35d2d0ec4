using System.Collections.Generic;
using System.Linq;

namespace Dravora.JsonServices.Application
{
    public static class EnumerableExtensions
    {
        public static string ToDebugString<T>(this IEnumerable<T> collection)
        {
            // Null gives "[null]", empty gives an empty string, and items are separated by CRLF.
            return collection == null ? "[null]" : string.Join("\r\n", collection);
        }
    }
}

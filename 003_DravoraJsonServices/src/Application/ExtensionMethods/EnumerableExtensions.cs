using System;
using System.Collections.Generic;
using System.Linq;
using Dravora.JsonServices.Nhs.FeeCalculation;

namespace Dravora.JsonServices.Application.ExtensionMethods
{
    public static class EnumerableExtensions
    {
        public static Fee Sum<T>(this IEnumerable<T> source, Func<T, Fee> selector)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (selector == null) throw new ArgumentNullException("selector");
            // Starts from default(Fee) and adds with Fee's + operator, so an empty source returns
            // default(Fee).
            return source.Aggregate(default(Fee), (current, item) => current + selector(item));
        }
    }
}

/*
 * Runs an action on every type in a sequence that can be assigned to T and is neither abstract nor
 * an interface. The filter is lazy and is applied as the loop runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dravora.eDental.Application
{
    public static class HandlerIterator
    {
        public static void ForEach<T>(IEnumerable<Type> types, Action<Type> action)
        {
            var baseType = typeof (T);
            var eligible = types.Where(t => baseType.IsAssignableFrom(t) &&
                                            !t.IsAbstract && !t.IsInterface);
            foreach (var type in eligible)
                action(type);
        }
    }
}

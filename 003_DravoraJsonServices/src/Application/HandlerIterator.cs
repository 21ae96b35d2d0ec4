using System;
using System.Collections.Generic;
using System.Linq;

namespace Dravora.JsonServices.Application
{
    public static class HandlerIterator
    {
        public static void ForEach<T>(IEnumerable<Type> types, Action<Type> action)
        {
            // Only concrete types assignable to T reach the action, in input order; abstract
            // classes and interfaces are skipped.
            var matches = from t in types
                          where typeof(T).IsAssignableFrom(t)
                          && !t.IsAbstract
                          && !t.IsInterface
                          select t;

            foreach (var match in matches)
                action(match);
        }
    }
}

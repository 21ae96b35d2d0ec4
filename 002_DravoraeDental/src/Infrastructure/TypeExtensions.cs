/*
 * Tests whether a type is a non-abstract class derived from T.
 */
using System;

namespace Dravora.eDental.Infrastructure
{
	public static class TypeExtensions
	{
		public static bool IsConcreteSubclassOf<T>(this Type type) where T : class
		{
			var parent = typeof(T);

			// IsSubclassOf is false for T itself and for interface parents.
			return !type.IsAbstract && type.IsSubclassOf(parent);
		}
	}
}

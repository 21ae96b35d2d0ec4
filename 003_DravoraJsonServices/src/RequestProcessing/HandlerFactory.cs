/*
 * Maps request names to handler types and resolves them from the dependency injection container
 * when asked. Types are registered one at a time or by scanning an assembly. Each name comes from
 * the subclass's GetHandlerNameFromType with its first letter lower-cased, and lookups ignore
 * case. Registration has to be done before GetHandler is called.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Dravora.JsonServices.Application;
using Dravora.JsonServices.Infrastructure.DependencyInjection;

namespace Dravora.JsonServices.RequestProcessing
{
	public abstract class HandlerFactory<T>
	{
		private readonly IDependencyInjectionContainer container;
		private readonly Dictionary<string, Type> handlers;

		protected HandlerFactory(IDependencyInjectionContainer container)
		{
			this.container = container;
			this.handlers = new Dictionary<string, Type>(StringComparer.InvariantCultureIgnoreCase);
		}

		protected abstract string GetHandlerNameFromType(Type type);

		public T GetHandler(string requestType)
		{
			if (requestType == null) throw new ArgumentNullException("requestType");
			if (string.IsNullOrWhiteSpace(requestType)) throw new ArgumentException("Handler cannot be registered with white space.", "requestType");

			Type handlerType;
			if (!handlers.TryGetValue(requestType, out handlerType))
				throw new InvalidOperationException(string.Format("No handler is registered for '{0}'.", requestType));

			// The map stores only the type; the container supplies the instance on each call.
			return (T)container.Get(handlerType);
		}

		private void Register(Type type)
		{
			if (!typeof(T).IsAssignableFrom(type))
				throw new ArgumentException(string.Format("{0} must be implement {1}.", type.FullName, nameof(T)));

			if (type.IsAbstract)
				throw new ArgumentException(string.Format("Can't register abstract type {0}.", type.FullName));
			
			var name = GetHandlerNameFromType(type);

			// Dictionary.Add throws if the name is already present, and because keys ignore case,
			// names that differ only in case count as the same.
			handlers.Add(ToCamelCase(name), type);
		}

		public void Register<THandler>() where THandler : T
		{
			Register(typeof(THandler));
		}

		public void RegisterAllHandlersIn(Assembly assembly)
		{
			HandlerIterator.ForEach<T>(assembly.GetTypes(), Register);
		}

		private static string ToCamelCase(string s)
		{
			if (s.Length == 0) return s;
			return char.ToLowerInvariant(s[0]) + s.Substring(1);
		}
	}
}

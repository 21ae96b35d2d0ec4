using System;
using System.Collections.Generic;

namespace Dravora.JsonServices.Infrastructure.DependencyInjection
{
    /// <summary>
    /// Maps service names to concrete types implementing T, ignoring case. Subclasses decide how a
    /// name is derived from a type.
    /// </summary>
    public abstract class ServiceRegistry<T> : IServiceRegistry<T>
    {
        private readonly Dictionary<string, Type> handlers;

        protected ServiceRegistry()
        {
            handlers = new Dictionary<string, Type>(StringComparer.InvariantCultureIgnoreCase);
        }

        public void Register(Type type)
        {
            if (!typeof(T).IsAssignableFrom(type))
                throw new ArgumentException(string.Format("{0} must be implement {1}.", type.FullName, "T"));

            if (type.IsAbstract)
                throw new ArgumentException(string.Format("Can't register abstract type {0}.", type.FullName));

            var name = GetHandlerNameFromType(type);

            // Dictionary.Add throws ArgumentException when two types produce the same name, even
            // if they differ only in case, so a duplicate fails instead of replacing the first.
            handlers.Add(name, type);
        }

        protected abstract string GetHandlerNameFromType(Type type);

        public Type GetServiceType(string serviceName)
        {
            if (serviceName == null)
                throw new ArgumentNullException("serviceName");

            if (string.IsNullOrWhiteSpace(serviceName))
                throw new ArgumentException("Handler cannot be registered with white space.", "serviceName");

            Type type;

            // An unknown name throws rather than returning null.
            if (!handlers.TryGetValue(serviceName, out type))
                throw new InvalidOperationException(string.Format("No handler is registered for service '{0}'.", serviceName));

            return type;
        }
    }
}

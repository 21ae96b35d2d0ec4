/*
 * Maps request-type names to handler types and resolves instances from a dependency injection
 * container. Types are registered one at a time or by scanning an assembly. Each type is checked,
 * named by the subclass's GetHandlerNameFromType, and stored under that name with its first letter
 * lowered. GetHandler later looks the name up and asks the container for an instance, so
 * registration must happen before any lookup.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Dravora.eDental.Infrastructure;

namespace Dravora.eDental.Application
{
    public abstract class HandlerFactory<T>
    {
        private readonly IDependencyInjectionContainer container;
        private readonly Dictionary<string, Type> handlers;

        protected HandlerFactory(IDependencyInjectionContainer container)
        {
            this.container = container;
            // Keys ignore case, so a handler stored as paymentHandler is also found by
            // PaymentHandler or PAYMENTHANDLER.
            handlers = new Dictionary<string, Type>(StringComparer.InvariantCultureIgnoreCase);
        }

        protected abstract string GetHandlerNameFromType(Type type);

        public T GetHandler(string requestType)
        {
            if (requestType == null)
                throw new ArgumentNullException("requestType");
            if (string.IsNullOrWhiteSpace(requestType))
                throw new ArgumentException("Handler cannot be registered with white space.", "requestType");

            Type handlerType;
            if (!handlers.TryGetValue(requestType, out handlerType))
                throw new InvalidOperationException(String.Format("No handler is registered for '{0}'.", requestType));

            return (T)container.Get(handlerType);
        }

        private void Register(Type type)
        {
            if (!typeof(T).IsAssignableFrom(type))
                throw new ArgumentException(string.Format("{0} must be implement {1}.", type.FullName, nameof(T)));
            if (type.IsAbstract)
                throw new ArgumentException(string.Format("Can't register abstract type {0}.", type.FullName));
            string name = GetHandlerNameFromType(type);
            // Dictionary.Add throws ArgumentException when a name is already present, including
            // names that differ only in case, so each name maps to exactly one type.
            handlers.Add(ToCamelCase(name), type);
        }

        public void Register<THandler>()
            where THandler : T
        {
            Register(typeof(THandler));
        }

        public void RegisterAllHandlersIn(Assembly assembly)
        {
            // HandlerIterator already drops abstract types and interfaces, so during a scan
            // Register's checks only matter for what it passes through; the generic Register path
            // relies on them fully.
            HandlerIterator.ForEach<T>(assembly.GetTypes(), Register);
        }

        private static string ToCamelCase(string s)
        {
            // An empty name is returned unchanged so s[0] is never read; PaymentHandler becomes
            // paymentHandler.
            if (s.Length == 0)
                return s;

            return char.ToLowerInvariant(s[0]) + s.Substring(1);
        }
    }
}

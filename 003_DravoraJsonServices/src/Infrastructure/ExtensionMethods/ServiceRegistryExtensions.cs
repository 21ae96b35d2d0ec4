/*
 * Adds registration shortcuts to a service registry: one by generic type argument, limited to
 * types assignable to T, and one handing an assembly's types to HandlerIterator.ForEach with
 * registry.Register as callback.
 */
using System.Reflection;
using Dravora.JsonServices.Application;
using Dravora.JsonServices.Infrastructure.DependencyInjection;

namespace Dravora.JsonServices.Infrastructure.ExtensionMethods
{
    public static class ServiceRegistryExtensions
    {
        public static void Register<T, THandler>(this IServiceRegistry<T> registry)
            where THandler : T
        {
            registry.Register(typeof(THandler));
        }

        public static void RegisterAllHandlersIn<T>(this IServiceRegistry<T> registry, Assembly assembly)
        {
            HandlerIterator.ForEach<T>(assembly.GetTypes(), registry.Register);
        }
    }
}

/*
 * Resolves a service by name in two steps: the registry maps the name to a concrete type, then the
 * container builds that type, and the result is cast to T.
 */
namespace Dravora.JsonServices.Infrastructure.DependencyInjection
{
    public abstract class ServiceFactory<T> : IServiceFactory<T>
    {
        private readonly IDependencyInjectionContainer container;
        private readonly IServiceRegistry<T> registry;

        protected ServiceFactory(IDependencyInjectionContainer container, IServiceRegistry<T> registry)
        {
            this.container = container;
            this.registry = registry;
        }

        public T GetService(string serviceName)
        {
            var type = registry.GetServiceType(serviceName);
            return (T)container.Get(type);
        }
    }
}

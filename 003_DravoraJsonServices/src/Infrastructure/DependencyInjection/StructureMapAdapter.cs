using System;
using StructureMap;

namespace Dravora.JsonServices.Infrastructure.DependencyInjection
{
    /// <summary>
    /// Thin wrapper, so callers depend on IDependencyInjectionContainer rather than on StructureMap
    /// directly.
    /// </summary>
    public class StructureMapAdapter : IDependencyInjectionContainer
    {
        private readonly IContainer container;

        public StructureMapAdapter(IContainer container)
        {
            this.container = container;
        }

        public object Get(Type type)
        {
            return container.GetInstance(type);
        }

        public T Get<T>()
        {
            return container.GetInstance<T>();
        }
    }
}

using System;

namespace Dravora.JsonServices.Infrastructure.DependencyInjection
{
    /// <summary>
    /// Resolves instances by runtime Type or by generic type argument; StructureMapAdapter
    /// implements it.
    /// </summary>
    public interface IDependencyInjectionContainer
    {
        object Get(Type type);
        T Get<T>();
    }
}

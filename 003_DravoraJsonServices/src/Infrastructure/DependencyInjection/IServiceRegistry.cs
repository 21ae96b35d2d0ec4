using System;

namespace Dravora.JsonServices.Infrastructure.DependencyInjection
{
    // ReSharper disable TypeParameterCanBeVariant
    public interface IServiceRegistry<T>
    {
        /// <summary>
        /// ServiceRegistry throws ArgumentException unless the type implements T and is concrete.
        /// </summary>
        void Register(Type type);
        Type GetServiceType(string serviceName);
    }
    // ReSharper restore TypeParameterCanBeVariant
}

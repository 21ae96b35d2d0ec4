/*
 * Resolves an object of a given type from the container.
 */
using System;

namespace Dravora.eDental.Infrastructure
{
    public interface IDependencyInjectionContainer
    {
        Object Get(Type type);
    }
}

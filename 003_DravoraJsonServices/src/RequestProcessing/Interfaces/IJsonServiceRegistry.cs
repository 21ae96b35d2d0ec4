using Dravora.JsonServices.Infrastructure.DependencyInjection;

namespace Dravora.JsonServices.RequestProcessing.Interfaces
{
    /// <summary>
    /// Maps JSON service names to the IJsonService types that handle them.
    /// </summary>
    public interface IJsonServiceRegistry : IServiceRegistry<IJsonService>
    {
    }
}

namespace Dravora.JsonServices.Infrastructure.DependencyInjection
{
    /// <summary>
    /// T is covariant, so a factory of a derived service can stand in where a base one is expected.
    /// </summary>
    public interface IServiceFactory<out T>
    {
        T GetService(string serviceName);
    }
}

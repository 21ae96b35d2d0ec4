namespace Dravora.JsonServices.RequestProcessing.Interfaces
{
    public interface IJsonServiceFactory
    {
        /// <summary>
        /// Resolves the handler for the service name given in a request.
        /// </summary>
        IJsonService GetService(string serviceName);
    }
}

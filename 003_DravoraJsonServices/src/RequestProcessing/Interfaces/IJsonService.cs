namespace Dravora.JsonServices.RequestProcessing.Interfaces
{
    public interface IJsonService
    {
        /// <summary>
        /// Each handler returns its response as a JSON string.
        /// </summary>
        string Execute(ServiceRequest request);
    }
}

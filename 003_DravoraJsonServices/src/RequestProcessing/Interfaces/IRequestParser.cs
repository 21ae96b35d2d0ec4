namespace Dravora.JsonServices.RequestProcessing.Interfaces
{
    public interface IRequestParser
    {
        /// <summary>
        /// Turns raw request JSON into a ServiceRequest.
        /// </summary>
        ServiceRequest Parse(string json);
    }
}

/*
 * Handles an XML response string received from the service.
 */
namespace Dravora.eDental.ResponseProcessing
{
    public interface IResponseProcessor
    {
        void HandleResponse(string xmlResponse);
    }
}

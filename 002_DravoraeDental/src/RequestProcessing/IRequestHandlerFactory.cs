/*
 * Picks the request handler for a request type name.
 */
namespace Dravora.eDental.RequestProcessing
{
    public interface IRequestHandlerFactory
    {
        IRequestHandler GetHandler(string requestType);
    }
}

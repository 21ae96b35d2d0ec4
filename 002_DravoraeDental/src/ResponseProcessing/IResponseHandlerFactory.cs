/*
 * Picks the response handler for an envelope name.
 */
namespace Dravora.eDental.ResponseProcessing
{
    public interface IResponseHandlerFactory
    {
        IResponseHandler GetHandler(string envelopeName);
    }
}

/*
 * Runs a parsed request and hands any result back through response.
 */
namespace Dravora.eDental.RequestProcessing
{
    public interface IRequestHandler
    {
        void Execute(JsonRequestResponse jsonRequest, ref object response);
    }
}

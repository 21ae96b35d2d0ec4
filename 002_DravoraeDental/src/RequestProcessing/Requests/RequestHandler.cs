/*
 * Base for handlers that take typed parameters: the params token is converted to T with ToObject,
 * and the typed Execute must assign response, replacing any value passed in.
 */
using Newtonsoft.Json.Linq;

namespace Dravora.eDental.RequestProcessing.Requests
{
    public abstract class RequestHandler<T> : IRequestHandler
    {
        protected abstract void Execute(JsonRequestResponse jsonRequest, T parameters, out object response);

        public void Execute(JsonRequestResponse jsonRequest, ref object response)
        {
            var parameters = jsonRequest.Parameters.ToObject<T>();

            Execute(jsonRequest, parameters, out response);
        }
    }
}

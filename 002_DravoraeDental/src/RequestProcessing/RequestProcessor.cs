/*
 * Runs one host request: it reads the type from the "request" property, picks the handler
 * registered for that type and returns whatever the handler put into response.
 */
namespace Dravora.eDental.RequestProcessing
{
    public class RequestProcessor
    {
        private readonly IJsonRequestResponseParser parser;
        private readonly IRequestHandlerFactory handlerFactory;

        public RequestProcessor(IJsonRequestResponseParser parser, IRequestHandlerFactory handlerFactory)
        {
            this.parser = parser;
            this.handlerFactory = handlerFactory;
        }

        public object Execute(string json)
        {
            var parameters = parser.Parse(json, "request");

            var handler = handlerFactory.GetHandler(parameters.Type);

            // Starts as null, and the XML-sending handlers leave it that way, so their results
            // reach the host later through the transport callback.
            object response = null;
            handler.Execute(parameters, ref response);

            return response;
        }
    }
}

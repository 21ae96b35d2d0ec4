/*
 * Runs one request end to end: it parses the JSON, looks up the service by name and returns that
 * service's serialized output. Errors from any step propagate to the caller.
 */
using Dravora.JsonServices.RequestProcessing.Interfaces;

namespace Dravora.JsonServices.RequestProcessing
{
	public class RequestProcessor : IRequestProcessor
	{
		private readonly IRequestParser requestParser;
		private readonly IJsonServiceFactory serviceFactory;

		public RequestProcessor(IRequestParser requestParser, IJsonServiceFactory serviceFactory)
		{
			this.requestParser = requestParser;
			this.serviceFactory = serviceFactory;
		}

		public string Execute(string json)
		{
			ServiceRequest serviceRequest = requestParser.Parse(json);
			IJsonService service = serviceFactory.GetService(serviceRequest.ServiceName);

			return service.Execute(serviceRequest);
		}
	}
}

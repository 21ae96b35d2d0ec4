/*
 * Base for services that take the service name and untyped JSON parameters; Execute's result is
 * wrapped into a response.
 */
using Newtonsoft.Json.Linq;

namespace Dravora.JsonServices.RequestProcessing
{
	public abstract class JsonService : JsonServiceBase
	{
		protected override JsonResponse GetResponse(ServiceRequest request)
		{
			return GetResponse(request.ServiceName, Execute(request.ServiceName, request.Parameters));
		}

		protected abstract object Execute(string serviceName, JToken parameters);
	}
}

/*
 * Immutable request record: the service name, the full original JSON text and the unbound
 * parameters token, which may be null.
 */
using Newtonsoft.Json.Linq;

namespace Dravora.JsonServices.RequestProcessing
{
	public class ServiceRequest
	{
		public string ServiceName { get; }

		public string Json { get; }

		public JToken Parameters { get; }

		public ServiceRequest(string serviceName, string json, JToken parameters)
		{
			ServiceName = serviceName;
			Json = json;
			Parameters = parameters;
		}
	}
}

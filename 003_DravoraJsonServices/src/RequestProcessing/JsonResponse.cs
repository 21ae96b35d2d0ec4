/*
 * Response envelope that serializes as "response", holding the service name, and "parameters",
 * holding the result.
 */
using Newtonsoft.Json;

namespace Dravora.JsonServices.RequestProcessing
{
	public class JsonResponse
	{
		[JsonProperty("response")]
		public string Response { get; }

		[JsonProperty("parameters")]
		public object Parameters { get; }
		
		public JsonResponse(string response, object parameters)
		{
			Response = response;
			Parameters = parameters;
		}
	}
}

/*
 * Serializes every service response with one shared settings object, which the static constructor
 * builds once; subclasses only build the JsonResponse.
 */
using Dravora.JsonServices.Infrastructure;
using Dravora.JsonServices.RequestProcessing.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Dravora.JsonServices.RequestProcessing
{
	public abstract class JsonServiceBase : IJsonService
	{
		private static readonly JsonSerializerSettings serializerSettings;

		static JsonServiceBase()
		{
			// Ignoring default values also drops zero numbers and false booleans from the output,
			// not just nulls.
			serializerSettings = new JsonSerializerSettings
			{
				ContractResolver = new DefaultContractResolver
				{
					NamingStrategy = new CamelCaseNamingStrategy()
				},
				DateFormatString = "yyyy-MM-dd",
				NullValueHandling = NullValueHandling.Ignore,
				DefaultValueHandling = DefaultValueHandling.Ignore,
				Formatting = Formatting.Indented
			};

			serializerSettings.Converters.Add(new FixedPlaceDecimalConverter());
		}

		public string Execute(ServiceRequest request)
		{
			JsonResponse response = GetResponse(request);

			return JsonConvert.SerializeObject(response, serializerSettings);
		}

		protected abstract JsonResponse GetResponse(ServiceRequest request);
		
		protected static JsonResponse GetResponse(string serviceName, object response)
		{
			// A result that is already a JsonResponse passes through unchanged; any other result
			// becomes its parameters.
			return response as JsonResponse ?? new JsonResponse(serviceName, response);
		}
	}
}

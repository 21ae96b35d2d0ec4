/*
 * Turns a request's JSON text into a ServiceRequest that holds the service name, the original text
 * and the raw parameters token. The "service" property is required and must be a non-blank string.
 * "parameters" is optional and is left unbound for the service to handle.
 */
using System;
using System.IO;
using Dravora.JsonServices.Infrastructure.ExtensionMethods;
using Dravora.JsonServices.RequestProcessing.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Dravora.JsonServices.RequestProcessing
{
	public class RequestParser : IRequestParser
	{
		public ServiceRequest Parse(string json)
		{
			if (json == null) throw new ArgumentNullException("json");
			if (string.IsNullOrWhiteSpace(json)) throw new ArgumentException("Json may not be white space or empty.", "json");

			var stringReader = new StringReader(json);

			using (var reader = new JsonTextReader(stringReader))
			{
				return Parse(reader, json);
			}
		}

		private static ServiceRequest Parse(JsonTextReader reader, string json)
		{
			var obj = reader.ReadNextObject();

			return new ServiceRequest(GetServiceName(obj), json, GetParameters(obj));
		}

		private static string GetServiceName(JObject obj)
		{
			JToken property = obj["service"];

			if (property == null)
				throw new ArgumentException(string.Format("JSON {0} property is missing.", "service"));

			// A JSON null or a number is rejected here rather than cast, so {"service": 5} and
			// {"service": null} both fail.
			if (property.Type != JTokenType.String)
				throw new ArgumentException(string.Format("JSON {0} property is not of type string.", "service"));

			var serviceName = (string)property;

			if (string.IsNullOrWhiteSpace(serviceName))
				throw new ArgumentException(string.Format("JSON {0} property cannot be white space.", "service"));

			return serviceName;
		}

		private static JToken GetParameters(JObject obj)
		{
			// Yields null when "parameters" is absent; JsonService<T> then throws, while
			// JsonService passes the null on to Execute.
			return obj["parameters"];
		}
	}
}

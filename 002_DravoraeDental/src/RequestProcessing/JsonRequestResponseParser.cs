/*
 * Turns raw request JSON into a JsonRequestResponse by reading its first object, taking the type
 * from a property named by the caller and the payload from params. Every malformed case throws:
 * null or blank input, a type property that is missing, not a string or blank, and a missing
 * params property.
 */
using System;
using System.IO;
using Dravora.eDental.Infrastructure.ExtensionMethods;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Dravora.eDental.RequestProcessing
{
    public class JsonRequestResponseParser : IJsonRequestResponseParser
    {
        public JsonRequestResponse Parse(string json, string typeName)
        {
            // Null and blank input are kept apart: null gets ArgumentNullException, while "" or "
            // " gets ArgumentException.
            if (null == json)
                throw new ArgumentNullException(nameof(json));
            if (string.IsNullOrWhiteSpace(json))
                throw new ArgumentException("JSON cannot be null or white space.", nameof(json));

            var stringReader = new StringReader(json);

            using (var reader = new JsonTextReader(stringReader))
            {
                return Parse(reader, typeName, json);
            }
        }

        private static JsonRequestResponse Parse(JsonTextReader reader, string typeName, string json)
        {
            var obj = reader.ReadNextObject();

            return new JsonRequestResponse(GetType(obj, typeName), json, GetParameters(obj));
        }

        private static string GetType(JObject obj, string typeName)
        {
            var result = obj[typeName];

            if (null == result)
                throw new ArgumentException($"JSON {typeName} property is missing.");

            // The type must be a JSON string, so {"request": 5} is rejected here rather than
            // converted to "5".
            if (result.Type != JTokenType.String)
                throw new ArgumentException($"JSON {typeName} property is not of type string.");

            string type = (string)result;

            if (string.IsNullOrWhiteSpace(type))
                throw new ArgumentException($"JSON {typeName} property cannot be white space.");

            return type;
        }

        private static JToken GetParameters(JObject obj)
        {
            var result = obj["params"];

            // Only an absent params property fails here; "params": null yields a token of type
            // Null, which XmlRequestHandler.ValidateParameters rejects separately.
            if (null == result)
                throw new ArgumentException("JSON params property is missing.");

            return result;
        }
    }
}

/*
 * Pulls JSON objects out of a token stream by skipping tokens until an object starts and then
 * loading that whole object. ReadNextObject returns the first such object or throws at the end of
 * input. AllObjects lazily yields each one in turn.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Dravora.eDental.Infrastructure.ExtensionMethods
{
    public static class JsonTextReaderExtensions
    {
        public static JObject ReadNextObject(this JsonTextReader reader)
        {
            while (reader.Read())
            {
                if (reader.TokenType != JsonToken.StartObject)
                    continue;

                // Load consumes the whole object, nested objects included, so the next Read
                // continues after it and nested objects are never returned on their own.
                return JObject.Load(reader);
            }

            throw new System.InvalidOperationException("No JSON object found before end of input.");
        }

        public static IEnumerable<JObject> AllObjects(this JsonTextReader reader)
        {
            while (reader.Read())
            {
                if (reader.TokenType != JsonToken.StartObject)
                    continue;

                var obj = JObject.Load(reader);
                if (obj != null) yield return obj;
            }
        }
    }
}

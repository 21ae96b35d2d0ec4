/*
 * Advances the reader past any tokens until the next StartObject, loads that whole object so the
 * reader ends on its closing token, and throws InvalidOperationException when input runs out
 * first.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using JsonException = Dravora.JsonServices.Exceptions.JsonException;

namespace Dravora.JsonServices.Infrastructure.ExtensionMethods
{
    public static class JsonTextReaderExtensions
    {
        public static JObject ReadNextObject(this JsonTextReader reader)
        {
            while (reader.Read())
            {
                switch (reader.TokenType)
                {
                    case JsonToken.StartObject:
                        return JObject.Load(reader);
                }
            }

            throw new InvalidOperationException("No JSON object found before end of input.");
        }
    }
}

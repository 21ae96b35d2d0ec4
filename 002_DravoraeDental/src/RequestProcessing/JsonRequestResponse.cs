/*
 * Holds one parsed request: its type string, the full raw JSON it came from and the token under
 * its params property, all set only in the constructor.
 */
using Newtonsoft.Json.Linq;

namespace Dravora.eDental.RequestProcessing
{
    public class JsonRequestResponse
    {
        public JsonRequestResponse(string type, string json, JToken parameters)
        {
            Type = type;
            Json = json;
            Parameters = parameters;
        }

        public string Type { get; private set; }

        public string Json { get; private set; }

        public JToken Parameters { get; private set; }
    }
}

using Newtonsoft.Json;

namespace Dravora.eDental.Interop
{
    public static class InteropHelper
    {
        /// <summary>
        /// The JSON sent to the host: { type, parameters }, indented, as the response handlers
        /// give it.
        /// </summary>
        public static string GetJsonResponse(string type, object parameters)
        {
            return JsonConvert.SerializeObject(new {type, parameters}, Formatting.Indented);
        }
    }
}

using Dravora.JsonServices.Application.InversionOfControl;
using Dravora.JsonServices.Interop;
using Dravora.JsonServices.RequestProcessing;
using StructureMap;

namespace Dravora.JsonServices.Application
{
    public static class EntryPoint
    {
        private static Container container;

        public static void Initialize(string jsonServiceSettings, IJsonServicesCallback callback)
        {
            // Runs once per process. Later calls return early, and their settings and callback are
            // ignored.
            if (container != null)
                return;

            callback.Callback("Creating JSON services container");
            var settings = ServiceSettings.Parse(jsonServiceSettings);
            container = Startup.GetContainer(settings, callback);
        }

        public static string ExecuteJsonRequest(string json)
        {
            if (container == null)
                throw new System.InvalidOperationException(string.Format("{0}.{1}() has not been called.", "EntryPoint", "Initialize"));

            // RequestProcessor is resolved from the container on every request, not kept between
            // calls.
            var processor = container.GetInstance<RequestProcessor>();
            return processor.Execute(json);
        }
    }
}

using Dravora.JsonServices.Interop;
using StructureMap;

namespace Dravora.JsonServices.Application.InversionOfControl
{
    public static class Startup
    {
        static Container container;
        
        public static Container GetContainer(ServiceSettings settings, IJsonServicesCallback callback)
        {
            // Built once and cached; later calls return the same container whatever arguments they
            // pass.
            return container ?? (container = new Container(new JsonServicesRegistry(settings, callback)));
        }
    }
}

using System;
using Dravora.eDental.DpdAdapter;
using Dravora.eDental.ResponseProcessing;
using Dravora.eDental.Infrastructure;
using StructureMap;
using Dravora.eDental.Interop;
using Dravora.eDental.Application.Interfaces;
using Dravora.eDental.RequestProcessing;
using Dravora.eDental.Application;

namespace Dravora.eDental
{
    public static class EDentalServices
    {
        private static Container container;

        /// <summary>
        /// Must run before HandleRequest; until then the container is null and every request fails
        /// with a NullReferenceException.
        /// </summary>
        public static void Initialize(string staticJson, IEDentalCallback callback)
        {
            Callback = callback;
            container = new Container(new EDentalRegistry(staticJson, callback));
            // The fee file check starts after a short delay, so Initialize returns at once.
            container.GetInstance<IFeeFilesService>().StartChecking(TimeSpan.FromSeconds(2));
        }

        /// <summary>
        /// The host's callback, for reporting a request that failed.
        /// </summary>
        public static IEDentalCallback Callback { get; private set; }

        public static object HandleRequest(string json)
        {
            // A processor is resolved from the container for each request, not kept between calls.
            var processor = container.GetInstance<RequestProcessor>();
            return processor.Execute(json);
        }
    }
}

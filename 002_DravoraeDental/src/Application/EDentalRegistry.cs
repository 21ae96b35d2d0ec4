/*
 * Builds the StructureMap registry for eDental. The calling assembly is scanned by default naming
 * conventions, and most shared services are kept as singletons. The JSON passed in is parsed once
 * into StaticData. Both handler factories are created lazily with the container adapter and then
 * filled with the handler types found in this assembly.
 */
using Dravora.eDental.DpdAdapter;
using Dravora.eDental.Infrastructure;
using Dravora.eDental.Interop;
using Dravora.eDental.RequestProcessing;
using Dravora.eDental.ResponseProcessing;
using StructureMap;
using System.Reflection;

namespace Dravora.eDental.Application
{
    public class EDentalRegistry : Registry
    {
        public EDentalRegistry(string staticJson, IEDentalCallback callback)
        {
            Scan(x => {
                x.TheCallingAssembly();
                x.WithDefaultConventions();
            });

            // This is a lambda with no Singleton, so each resolve gets a new EDentalXmlBuilder.
            For<XBuilder>().Use(() => new Xml.EDentalXmlBuilder());

            For<IDependencyInjectionContainer>().Use<StructureMapAdapter>().Singleton();
            // With a null callback, nothing is registered here for IEDentalCallback.
            if (callback != null) For<IEDentalCallback>().Use(callback).Singleton();
            // Only the lifetime is set here; the concrete type is left to the scan above.
            For<IEDentalTransport>().Singleton();
            For<RequestProcessor>().Singleton();
            // Parsing runs on the first resolve, and that result is reused afterwards.
            For<StaticData>().Use(() => StaticData.Parse(staticJson)).Singleton();
            For<IRequestHandlerFactory>().Use(context => RegisterHandlers<RequestHandlerFactory, IRequestHandler>(new RequestHandlerFactory(GetContainer(context)))).Singleton();
            For<IResponseHandlerFactory>().Use(context => RegisterHandlers<ResponseHandlerFactory, IResponseHandler>(new ResponseHandlerFactory(GetContainer(context)))).Singleton();

            For<Xml.IXmlSchemaValidator>().Singleton();

            For<Application.Interfaces.IFeeFilesService>().Singleton();
        }

        private static TFactory RegisterHandlers<TFactory, THandler>(TFactory factory)
            where TFactory : HandlerFactory<THandler>
        {
            factory.RegisterAllHandlersIn(Assembly.GetExecutingAssembly());
            return factory;
        }

        private static IDependencyInjectionContainer GetContainer(IContext context)
        {
            return context.GetInstance<IDependencyInjectionContainer>();
        }
    }
}

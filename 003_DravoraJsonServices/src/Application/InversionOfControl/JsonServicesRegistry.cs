using System.Reflection;
using System.Linq.Expressions;
using Dravora.JsonServices.Infrastructure.DependencyInjection;
using Dravora.JsonServices.Infrastructure.ExtensionMethods;
using Dravora.JsonServices.Interop;
using Dravora.JsonServices.Nhs.FeeCalculation;
using Dravora.JsonServices.Nhs.FeeCalculation.Interfaces;
using Dravora.JsonServices.Nhs.FeeFiles;
using Dravora.JsonServices.Nhs.FeeFiles.Interfaces;
using Dravora.JsonServices.Nhs.FeeFiles.Serialization;
using Dravora.JsonServices.Nhs.FeeScales;
using Dravora.JsonServices.Nhs.FeeScales.Interfaces;
using Dravora.JsonServices.Nhs.FeeScales.Serialization;
using Dravora.JsonServices.RequestProcessing;
using Dravora.JsonServices.RequestProcessing.Interfaces;
using StructureMap;

namespace Dravora.JsonServices.Application.InversionOfControl
{
    public class JsonServicesRegistry : Registry
    {
        public JsonServicesRegistry(ServiceSettings settings, IJsonServicesCallback callback)
        {
            // Creates the folders while the registry is built, before any service is resolved.
            settings.ForceDirectories();

            Scan(x =>
                     {
                         x.TheCallingAssembly();
                         // Default conventions bind IFoo to Foo within this assembly. The explicit
                         // For registrations below take precedence over them.
                         x.WithDefaultConventions();
                     });

            For<ServiceSettings>().Use(settings).Singleton();
            For<IJsonServicesCallback>().Use(callback).Singleton();
            For<IDependencyInjectionContainer>().Use<StructureMapAdapter>().Singleton();
            // Because this is a Singleton, the lambda runs once, and that one run reflects over
            // the executing assembly to fill the handler registry.
            For<IJsonServiceRegistry>().Use(() => RegisterHandlers<JsonServiceRegistry, IJsonService>(new JsonServiceRegistry())).Singleton();
            
            // fee calculation:
            For<IRuleDictionary>().Use<NhsRules>();

            // old fee scales:

            For<IReader<IFeeScale>>().Use<FeeScaleReader>();
            // Scanners and repositories are singletons, so every consumer shares the same instance
            // and whatever it holds. Readers and NhsRules have no Singleton and follow the
            // container's default lifecycle.
            For<IRepositoryScanner<FeeScaleRepositoryParameters>>().Use<RepositoryScanner<FeeScaleRepositoryParameters>>().Singleton();
            For<IRepository<IFeeScale>>().Use<Repository<IFeeScale, FeeScaleRepositoryParameters>>().Singleton();

            // fee information:

            For<IReader<IFeeInformation>>().Use<FeeInformationReader>();
            For<IRepositoryScanner<FeeInformationRepositoryParameters>>().Use<RepositoryScanner<FeeInformationRepositoryParameters>>().Singleton();
            For<IRepository<IFeeInformation>>().Use<Repository<IFeeInformation, FeeInformationRepositoryParameters>>().Singleton();
        }

        private static TRegistry RegisterHandlers<TRegistry, THandler>(TRegistry registry)
            where TRegistry : ServiceRegistry<THandler>
        {
            // Only the assembly containing this code is searched, so handlers defined in other
            // assemblies are never registered.
            Assembly assembly = Assembly.GetExecutingAssembly();
            registry.RegisterAllHandlersIn(assembly);

            return registry;
        }
    }
}

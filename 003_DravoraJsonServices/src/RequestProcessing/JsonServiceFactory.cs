/*
 * Service factory for JSON services, built from the container and the JSON service registry; all
 * of its behaviour is inherited from ServiceFactory.
 */
using Dravora.JsonServices.Infrastructure.DependencyInjection;
using Dravora.JsonServices.RequestProcessing.Interfaces;

namespace Dravora.JsonServices.RequestProcessing
{
	public class JsonServiceFactory : ServiceFactory<IJsonService>, IJsonServiceFactory
	{
		public JsonServiceFactory(IDependencyInjectionContainer container, IJsonServiceRegistry registry)
			: base(container, registry)
		{
		}
	}
}

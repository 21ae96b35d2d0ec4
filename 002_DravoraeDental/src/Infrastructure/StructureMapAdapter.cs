/*
 * Lets the program's container interface resolve types through a StructureMap container, passing
 * each request straight to it.
 */
using StructureMap;

namespace Dravora.eDental.Infrastructure
{
	public class StructureMapAdapter : IDependencyInjectionContainer
	{
		private readonly IContainer container;

		public StructureMapAdapter(IContainer container)
		{
			this.container = container;
		}

		public object Get(System.Type type)
		{
			return container.GetInstance(type);
		}
	}
}

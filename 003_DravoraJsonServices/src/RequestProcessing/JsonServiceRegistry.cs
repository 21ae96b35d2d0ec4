/*
 * Names each JSON service by passing its type name through RemoveSuffix("Service") and then
 * ToCamelCase, so registration keys come from class names.
 */
using System;
using Dravora.JsonServices.Infrastructure.DependencyInjection;
using Dravora.JsonServices.Infrastructure.ExtensionMethods;
using Dravora.JsonServices.RequestProcessing.Interfaces;

namespace Dravora.JsonServices.RequestProcessing
{
	public class JsonServiceRegistry : ServiceRegistry<IJsonService>, IJsonServiceRegistry
	{
		protected override string GetHandlerNameFromType(Type type)
		{
			return type.Name.RemoveSuffix("Service").ToCamelCase();
		}
	}
}

/*
 * Returns a fixed greeting string directly, bypassing the JSON response envelope and serializer.
 */
using Dravora.JsonServices.RequestProcessing.Interfaces;

namespace Dravora.JsonServices.RequestProcessing.Services
{
	public class TestService : IJsonService
	{
		public string Execute(ServiceRequest request)
		{
			return "Hello world from test service!";
		}
	}
}

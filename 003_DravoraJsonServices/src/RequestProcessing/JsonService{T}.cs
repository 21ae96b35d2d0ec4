using System;
using Newtonsoft.Json.Linq;

namespace Dravora.JsonServices.RequestProcessing
{
	public abstract class JsonService<T> : JsonServiceBase
	{
		protected override JsonResponse GetResponse(ServiceRequest request)
		{
			// A missing "parameters" fails here instead of handing a null T to Execute.
			if (request.Parameters == null)
				throw new InvalidOperationException(string.Format("Request parameters missing for JSON service {0}.", request.ServiceName));

			// ToObject uses Json.NET's default serializer, not the camelCase output settings of
			// JsonServiceBase.
			return GetResponse(request.ServiceName, Execute(request.Parameters.ToObject<T>()));
		}

		protected abstract object Execute(T parameters);
	}
}

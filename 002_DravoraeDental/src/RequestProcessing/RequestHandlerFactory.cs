/*
 * Registers request handlers under a key made from each class name by passing "Request" to
 * RemoveSuffix. RequestProcessor looks handlers up with the type string parsed from the request
 * JSON.
 */
using Dravora.eDental.RequestProcessing.Requests;
using System;
using Dravora.eDental.Application;
using Dravora.eDental.Infrastructure;
using Dravora.eDental.Infrastructure.ExtensionMethods;

namespace Dravora.eDental.RequestProcessing
{
    public class RequestHandlerFactory : HandlerFactory<IRequestHandler>, IRequestHandlerFactory
    {
        public RequestHandlerFactory(IDependencyInjectionContainer container) : base(container)
        {
        }

        protected override string GetHandlerNameFromType(Type type)
        {
            return type.Name.RemoveSuffix("Request");
        }
    }
}

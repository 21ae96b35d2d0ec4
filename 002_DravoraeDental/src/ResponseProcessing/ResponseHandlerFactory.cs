/*
 * Registers response handlers under the envelope name from their ResponseHandler attribute, which
 * ResponseProcessor matches against the root element's local name. Inherited attributes are
 * ignored, so a subclass of a handler needs its own attribute or naming it throws.
 */
using System;
using System.Reflection;
using Dravora.eDental.Application;
using Dravora.eDental.Infrastructure;

namespace Dravora.eDental.ResponseProcessing
{

    public class ResponseHandlerFactory : HandlerFactory<IResponseHandler>, IResponseHandlerFactory
    {
        public ResponseHandlerFactory(IDependencyInjectionContainer container) : base(container)
        {
        }

        protected override string GetHandlerNameFromType(Type type)
        {
            var attr = (ResponseHandlerAttribute)type.GetCustomAttribute(typeof(ResponseHandlerAttribute), false);
            if (attr == null)
            {
                throw new InvalidOperationException($"Can't register {type.FullName} as a response handler as it doesn't have ResponseHandler attribute.");
            }
            return attr.EnvelopeName;
        }
    }
}

/*
 * Builds a transparent proxy of interface T that routes each method call to Invoke, which hands
 * only the method name to the given function. The function's result becomes the call's return
 * value, and any exception it throws is rethrown to the caller.
 */
using System;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace AdapterSuite.ClientApi.Tests
{
    /// <summary>A channel of type T whose every call is answered by the given function.</summary>
    public class ChannelDouble<T> : RealProxy
    {
        private readonly Func<string, object> call;

        public ChannelDouble(Func<string, object> call) : base(typeof(T))
        {
            this.call = call;
        }

        public T Channel => (T)GetTransparentProxy();

        public override IMessage Invoke(IMessage message)
        {
            var methodCall = (IMethodCallMessage)message;
            try
            {
                return new ReturnMessage(call(methodCall.MethodName), null, 0, methodCall.LogicalCallContext, methodCall);
            }
            catch (Exception ex)
            {
                return new ReturnMessage(ex, methodCall);
            }
        }
    }
}

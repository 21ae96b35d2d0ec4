using Dravora.JsonServices.Application.Interfaces;
using Dravora.JsonServices.Interop;

namespace Dravora.JsonServices.Application
{
    /// <summary>
    /// Passes log messages straight to the host program's callback, with nothing buffered here.
    /// </summary>
    public class DravoraLogger : IDravoraLogger
    {
        private readonly IJsonServicesCallback callback;

        public DravoraLogger(IJsonServicesCallback callback)
        {
            this.callback = callback;
        }

        public void Log(string message)
        {
            callback.Callback(message);
        }
    }
}

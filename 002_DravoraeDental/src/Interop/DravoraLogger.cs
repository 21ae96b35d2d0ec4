namespace Dravora.eDental.Interop
{
    /// <summary>
    /// Passes each log message to the host's callback as a "log" message.
    /// </summary>
    public class DravoraLogger : IDravoraLogger
    {
        private readonly IEDentalCallback callback;

        public DravoraLogger(IEDentalCallback callback)
        {
            this.callback = callback;
        }

        public void Log(string message)
        {
            callback.Callback(InteropHelper.GetJsonResponse("log", message));
        }
    }
}

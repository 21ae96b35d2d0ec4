namespace Dravora.JsonServices.Interop
{
    /// <summary>
    /// The host's channel for messages, used for startup progress and by DravoraLogger.
    /// </summary>
    public interface IJsonServicesCallback
    {
        void Callback(string message);
    }
}

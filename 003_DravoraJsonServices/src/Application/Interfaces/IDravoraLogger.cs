namespace Dravora.JsonServices.Application.Interfaces
{
    /// <summary>
    /// Logging abstraction; DravoraLogger forwards each message to the host callback.
    /// </summary>
    public interface IDravoraLogger
    {
        void Log(string message);
    }
}

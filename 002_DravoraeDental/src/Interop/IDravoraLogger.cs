/*
 * Writes a message to the application log.
 */
namespace Dravora.eDental.Interop
{
    public interface IDravoraLogger
    {
        void Log(string message);
    }
}

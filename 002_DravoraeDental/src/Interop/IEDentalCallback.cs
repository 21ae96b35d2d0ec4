/*
 * Passes a JSON message back to the host application.
 */
namespace Dravora.eDental.Interop
{
    public interface IEDentalCallback
    {
        void Callback(string json);
    }
}

/*
 * COM interface for the host. Initialize takes static JSON plus a callback pointer and user data
 * as ints, and Execute and Func each take a JSON request.
 */
using System.Runtime.InteropServices;

namespace Dravora.eDental.Interop
{
    [ComVisible(true)]
    [Guid("10635A64-62B7-413D-A122-C6C7ED9BCB32")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEDentalInterop
    {
        void Initialize(string staticJson, int callbackPointer, int userData);
        int Execute(string json);
        string Func(string json);
    }
}

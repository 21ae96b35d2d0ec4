using System.Runtime.InteropServices;

namespace Dravora.JsonServices.Interop
{
    /// <summary>
    /// The host binds by this GUID and by member order. Changing either breaks existing COM
    /// clients.
    /// </summary>
    [ComVisible(true)]
    [Guid("8DC61633-2963-42D6-8DDB-105EFBA208C3")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IJsonInterop
    {
        string Initialize(string jsonServiceSettings, int callbackPointer, int userData);
        string Execute(string json);
    }
}

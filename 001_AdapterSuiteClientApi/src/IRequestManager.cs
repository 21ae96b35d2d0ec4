// ----------------------------------------------------------------------------
// Filename        : IRequestManager.cs
// Interface       : IRequestManager
//
// Description     : An interface to the RequestManager
// ----------------------------------------------------------------------------
using System.Runtime.InteropServices;

/// <summary>
/// Declared outside any namespace, with a fixed GUID so COM clients can bind to it by id.
/// </summary>
[InterfaceType(ComInterfaceType.InterfaceIsDual)]
[Guid("64f3e1c5-e3bb-4e24-9a80-b159b57de76c")]
[ComVisible(true)]
public interface IRequestManager
{
    bool Activated { get; }
    bool Activate(out int errorNumber, out string errorDescription);
    /// <summary>
    /// Same pattern as IAdminManager: a success flag, with the error number and description as
    /// outputs.
    /// </summary>
    bool SendRequest(string request, out int errorNumber, out string errorDescription);

    /// <summary>
    /// The response text comes back through an out parameter because the bool takes the return
    /// slot.
    /// </summary>
    bool GetResponse(out string response, out int errorNumber, out string errorDescription);
}

// ----------------------------------------------------------------------------
// Filename        : IAdminManager.cs
// Namespace       : AdapterSuite.ClientApi
// Interface       : IAdminManager
// ----------------------------------------------------------------------------
using System;
using System.Runtime.InteropServices;

namespace AdapterSuite.ClientApi
{
    /// <summary>
    /// Shares epAdminManager.InterfaceId, so the class and interface registrations use one
    /// constant. Dual lets COM callers bind early or through IDispatch.
    /// </summary>
    [Guid(epAdminManager.InterfaceId)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IAdminManager
    {
        /// <summary>
        /// epAdminManager returns the service's string on success, or an empty string with the
        /// error outputs filled on failure.
        /// </summary>
        string BackupDatabase(string filename, bool overWrite, out int errorNumber, out string errorDescription);
        /// <summary>
        /// True on success; on false, errorNumber and errorDescription describe the failure.
        /// </summary>
        bool CleardownAuditTrail(out int errorNumber, out string errorDescription);
        bool ExportAuditTrail(string filepath, out int errorNumber, out string errorDescription);
        bool RestoreDatabase(string filename, out int errorNumber, out string errorDescription);
    }
}

/*
 * Types for choosing where an audit copy of a request or response is written, by message type and
 * file format.
 */
namespace Dravora.eDental.Application.Interfaces
{
    public enum AuditType
    {
        Request,
        Response
    }

    public enum FileType
    {
        Json,
        Xml
    }

    public interface IAuditorHelper
    {
        string GetAuditPath(AuditType type, string messageType, FileType fileType);
    }
}

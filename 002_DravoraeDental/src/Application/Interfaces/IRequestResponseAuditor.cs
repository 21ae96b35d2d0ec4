/*
 * Records a request or response message in both JSON and XML form for auditing.
 */
namespace Dravora.eDental.Application.Interfaces
{
    public interface IRequestResponseAuditor
    {
        void Audit(AuditType type, string messageType, string messageId, string json, string xml);
    }
}

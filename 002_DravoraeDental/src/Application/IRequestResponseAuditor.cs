/*
 * Records one request or response message by id in JSON and XML forms.
 */
namespace Dravora.eDental.Application {
	public interface IRequestResponseAuditor
	{
		void Audit(AuditType type, string messageType, string messageId, string json, string xml);
	}
}

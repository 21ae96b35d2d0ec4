/*
 * Request/response and JSON/XML enums that, with a message type, select an audit path.
 */
namespace Dravora.eDental.Application {
	public enum AuditType {
		Request,
		Response
	}
	public enum FileType {
		Json,
		Xml
	}
	public interface IAuditorHelper
	{
		string GetAuditPath(AuditType type, string messageType, FileType fileType);
	}
}

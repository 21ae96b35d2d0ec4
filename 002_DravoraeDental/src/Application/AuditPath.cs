/*
 * Pairs an audit direction with a file path and derives a variant of that path whose file name
 * carries a " req" or " rsp" suffix before the extension. GetPathWithAuditType reuses the
 * file-name method and puts the result back in the original directory.
 */
using Dravora.eDental.Application.Interfaces;

namespace Dravora.eDental.Application
{
    public class AuditPath
    {
        public AuditType AuditType { get; }
        public string Path { get; }

        public AuditPath(AuditType auditType, string path)
        {
            AuditType = auditType;
            Path = path;
        }

        public string GetPathWithAuditType()
        {
            string path = System.IO.Path.GetDirectoryName(Path) ?? string.Empty;
            string fileName = GetOnlyFileNameWithAuditType();
            
            return System.IO.Path.Combine(path, fileName);
        }

        public string GetOnlyFileNameWithAuditType()
        {
            string fileNameWithoutExtension = System.IO.Path.GetFileNameWithoutExtension(Path);
            string extension = System.IO.Path.GetExtension(Path);
            // Any value other than Request gets " rsp"; for example logs\msg.json with Request
            // gives msg req.json.
            string auditTypeNameSuffix = (AuditType == AuditType.Request ? " req" : " rsp");

            return fileNameWithoutExtension + auditTypeNameSuffix + extension;
        }
    }
}

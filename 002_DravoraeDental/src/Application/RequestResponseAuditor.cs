/*
 * Writes one audited message as two files, JSON and XML, into folders chosen by the auditor
 * helper. Audit builds a shared base name from the message ID and the current clock time. A
 * private AuditWriter then carries the direction, the message type and that name, so each Write
 * only supplies the content and the file type. The helper creates the target folder before the
 * file writer is called.
 */
using System.IO;
using Dravora.eDental.Application.Interfaces;
using Dravora.eDental.Infrastructure;

namespace Dravora.eDental.Application
{
    public class RequestResponseAuditor : IRequestResponseAuditor
    {
        private readonly IFileWriter fileWriter;
        private readonly IAuditorHelper helper;

        public RequestResponseAuditor(IFileWriter fileWriter, IAuditorHelper helper)
        {
            this.fileWriter = fileWriter;
            this.helper = helper;
        }

        public void Audit(AuditType type, string messageType, string messageId, string json, string xml)
        {
            // The format is day, abbreviated month name and four-digit year, then hours, minutes
            // and seconds joined by dots, since colons are not allowed in Windows file names.
            string baseFileName = string.Format("{0} {1:dd-MMM-yyyy HH.mm.ss}", messageId, Clock.Now);
            var writer = new AuditWriter(type, messageType, baseFileName, helper, fileWriter);

            // The clock is read once, so both files get the same base name, but they land in
            // separate json and xml folders.
            writer.Write(json, FileType.Json);
            writer.Write(xml, FileType.Xml);
        }

        private class AuditWriter
        {
            private readonly AuditType auditType;
            private readonly string messageType;
            private readonly IAuditorHelper helper;
            private readonly IFileWriter fileWriter;
            private readonly string baseFileName;

            public AuditWriter(AuditType auditType, string messageType, string baseFileName, IAuditorHelper helper, IFileWriter fileWriter)
            {
                this.auditType = auditType;
                this.messageType = messageType;
                this.baseFileName = baseFileName;
                this.helper = helper;
                this.fileWriter = fileWriter;
            }

            public void Write(string content, FileType fileType)
            {
                string directory = helper.GetAuditPath(auditType, messageType, fileType);
                string extension = fileType.ToString().ToLowerInvariant();
                // The file name is the base name, a dot and the lower-cased enum name, for example
                // "ABC <timestamp>.json" for message ID ABC.
                fileWriter.Write(Path.Combine(directory, string.Format("{0}.{1}", baseFileName, extension)), content);
            }
        }
    }
}

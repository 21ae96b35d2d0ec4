/*
 * Builds and creates the folder where an audited message file is stored, using the user's
 * documents folder from the injected environment. The path is split by direction, by message type
 * and by file type.
 */
using System.IO;
using Dravora.eDental.Application.Interfaces;
using Dravora.eDental.Infrastructure;

namespace Dravora.eDental.Application
{
    public class AuditorHelper : IAuditorHelper
    {
        private readonly IEnvironment environment;

        public AuditorHelper(IEnvironment environment)
        {
            this.environment = environment;
        }

        /// <summary>
        /// Builds a path such as Documents\Dravora\eDental\Messages\sent\&lt;messageType&gt;\json
        /// and creates it on every call. CreateDirectory does nothing if the folder already exists.
        /// </summary>
        public string GetAuditPath(AuditType type, string messageType, FileType fileType)
        {
            string myDocuments = environment.GetMyDocumentsFolder();
            string folder = GetRequestResponseFolder(type);
            // The folder name is the enum name lower-cased, so FileType.Json becomes json and
            // FileType.Xml becomes xml.
            string extension = fileType.ToString().ToLowerInvariant();

            string path = Path.Combine(myDocuments, "Dravora", "eDental", "Messages", folder, messageType, extension);
            Directory.CreateDirectory(path);
            return path;
        }

        private static string GetRequestResponseFolder(AuditType type)
        {
            // Anything that is not Request goes to received.
            return type == AuditType.Request ? "sent" : "received";
        }
    }
}

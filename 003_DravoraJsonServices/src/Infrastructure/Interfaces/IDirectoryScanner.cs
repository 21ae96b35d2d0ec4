using System.Collections.Generic;

namespace Dravora.JsonServices.Infrastructure.Interfaces
{
    public interface IDirectoryScanner
    {
        /// <summary>
        /// Returns files under path that match searchPattern, in sorted order.
        /// </summary>
        List<string> GetSortedFiles(string path, string searchPattern);
    }
}

/*
 * Lists the files in a folder that match a search pattern, in sorted order.
 */
using System.Collections.Generic;

namespace Dravora.eDental.Infrastructure
{
    public interface IDirectoryScanner
    {
        IList<string> GetSortedFiles(string path, string searchPattern);
    }
}

/*
 * Lists the names, without folder paths, of the files in one folder that match a search pattern,
 * sorted by name ignoring case under invariant culture rules.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Dravora.eDental.Infrastructure
{
    public class DirectoryScanner : IDirectoryScanner
    {
        public IList<string> GetSortedFiles(string path, string searchPattern)
        {
            return Directory.EnumerateFiles(path, searchPattern)
                            .Select(Path.GetFileName)
                            .OrderBy(x => x, StringComparer.InvariantCultureIgnoreCase)
                            .ToList();
        }
    }
}

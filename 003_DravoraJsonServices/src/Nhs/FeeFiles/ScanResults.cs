/*
 * Records the dates added and removed for one directory. Both lists are created in the
 * constructor, so they are never null, and Clear empties them without replacing them.
 */
using System;
using System.Collections.Generic;

namespace Dravora.JsonServices.Nhs.FeeFiles
{
    public class ScanResults
    {
        public ScanResults(string directory)
        {
            Directory = directory;
            Added = new List<DateTime>();
            Removed = new List<DateTime>();
        }

        public ScanResults(string directory, IEnumerable<DateTime> added, IEnumerable<DateTime> removed)
            : this(directory)
        {
            Added.AddRange(added);
            Removed.AddRange(removed);
        }

        public string Directory { get; }
        public List<DateTime> Added { get; }
        public List<DateTime> Removed { get; }
        public void Clear()
        {
            Added.Clear();
            Removed.Clear();
        }

        /// <summary>
        /// True only when neither list has entries.
        /// </summary>
        public bool IsEmpty => Added.Count == 0 && Removed.Count == 0;
    }
}

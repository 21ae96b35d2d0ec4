/*
 * Tracks which dated fee files exist in the configured directory and reports changes to listeners.
 * Scan turns matching file names into dates and compares them with the previous set. Only when
 * something was added or removed does it replace the stored dates and raise OnChanged with both
 * differences.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dravora.JsonServices.Infrastructure.Interfaces;
using Dravora.JsonServices.Nhs.FeeFiles;
using Dravora.JsonServices.Nhs.FeeFiles.Interfaces;

namespace Dravora.JsonServices.Nhs.FeeScales
{
    /// <summary>The fee scale file scanner.</summary>
    public class RepositoryScanner<T> : IRepositoryScanner<T> where T : RepositoryParameters
    {
        /// <summary>The constructor.</summary>
        /// <param name="directoryScanner">The directory scanner.</param>
        /// <param name="parameters">The repository parameters.</param>
        public RepositoryScanner(IDirectoryScanner directoryScanner, T parameters)
        {
            this.directoryScanner = directoryScanner;
            this.parameters = parameters;
            dates = new List<DateTime>();
        }

        /// <summary>Gets the dates.</summary>
        public IList<DateTime> GetDates()
        {
            // Returns the live internal list, so callers see the dates that later scans put in
            // place.
            return dates;
        }

        /// <summary>Scans the directory for files.</summary>
        public IEnumerable<DateTime> Scan()
        {
            var newList = directoryScanner.GetSortedFiles(parameters.Directory, "*" + parameters.FileExtension)
                                          .Select(x => GetDateFromFileName(Path.GetFileNameWithoutExtension(x)))
                                          .Where(x => x != DateTime.MinValue)
                                          .ToList();
            var results = GetUpdatedResults(parameters.Directory, newList);
            // An unchanged file set leaves the dates alone and raises no event.
            if (!results.IsEmpty)
            {
                dates.Clear();
                dates.AddRange(newList);
                Changed(results);
            }
            return dates;
        }

        private static DateTime GetDateFromFileName(string fileName)
        {
            DateTime fileNameDate;
            // Parses with the current culture, so a name like "2020-04-01" parses, while a name
            // that is not a date yields MinValue.
            return DateTime.TryParse(fileName, out fileNameDate) ? fileNameDate : DateTime.MinValue;
        }

        private ScanResults GetUpdatedResults(string feeScalesDirectory, IList<DateTime> newList)
        {
            // Old {2019-04-01, 2020-04-01} against new {2020-04-01, 2021-04-01} gives added
            // 2021-04-01 and removed 2019-04-01.
            var removed = dates.Except(newList);
            var added = newList.Except(dates);
            return new ScanResults(feeScalesDirectory, added, removed);
        }

        private void Changed(ScanResults results)
        {
            OnChanged?.Invoke(this, results);
        }

        /// <summary>Raised when a change is detected in the fee scale file set.</summary>
        public event EventHandler<ScanResults> OnChanged;

        private readonly IDirectoryScanner directoryScanner;
        private readonly T parameters;
        private readonly List<DateTime> dates;
    }
}

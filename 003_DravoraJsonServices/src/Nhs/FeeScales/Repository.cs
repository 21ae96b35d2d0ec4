/*
 * Keeps an in-memory, newest-first list of fee scales keyed by the dates in their file names,
 * loading each one from disk only when it is first requested. The scanner supplies the set of
 * dates, and its OnChanged event drives Update, which drops removed dates, adds new ones as
 * unloaded entries and re-sorts. Get then picks the latest scale dated on or before a course's
 * acceptance date and reads its file through the reader on first use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dravora.JsonServices.Application;
using Dravora.JsonServices.Application.Interfaces;
using Dravora.JsonServices.Nhs.FeeFiles;
using Dravora.JsonServices.Nhs.FeeFiles.Interfaces;

namespace Dravora.JsonServices.Nhs.FeeScales
{
    /// <summary>The fee scale repository abstraction.</summary>
    public class Repository<TItem, TParameters> : IRepository<TItem> where TParameters : RepositoryParameters
    {
        /// <summary>The constructor.</summary>
        /// <param name="scanner">The fee scale file scanner.</param>
        /// <param name="reader">The fee scale file reader.</param>
        /// <param name="parameters">Repository parameters.</param>
        /// <param name="logger">Logger.</param>
        public Repository(IRepositoryScanner<TParameters> scanner, IReader<TItem> reader, TParameters parameters, IDravoraLogger logger)
        {
            this.scanner = scanner;
            this.reader = reader;
            this.parameters = parameters;
            this.logger = logger;
            items = new List<DatedLazy>();
            // Seeds the cache from whatever dates the scanner already holds; these entries are
            // added without a sort.
            Add(scanner.GetDates());
            // Subscribing before the Scan below lets the initial scan's additions reach Update,
            // where they are sorted.
            scanner.OnChanged += (sender, results) => Update(results);
            Scan();
        }

        private void Update(ScanResults results)
        {
            if (String.IsNullOrWhiteSpace(results.Directory))
                throw new InvalidOperationException("Fee files directory cannot be null or white space.");
            Remove(results.Removed);
            Add(results.Added);
            // Sorting after every change keeps the newest-first order that Get depends on.
            Sort();
        }

        private void Remove(IEnumerable<DateTime> dates)
        {
            foreach (var date in dates)
                Remove(date);
        }

        private void Remove(DateTime date)
        {
            items.RemoveAll(x => x.Date == date);
        }

        private void Add(ICollection<DateTime> dates)
        {
            if (dates.Count > 0)
                logger.Log($"Adding to {parameters.FileDescription} repository cache: " + dates.Select(x => x.ToString("dd-MMM-yyyy")).ToDebugString());
            Remove(dates); //done to stop lazy instances from initializing
            foreach (var date in dates)
                Add(date);
        }

        private void Add(DateTime date)
        {
            // Lazy defers the file read until Get first reads Value; with the default Lazy mode, a
            // read exception is cached and rethrown on later Gets for this date until the entry is
            // replaced.
            items.Add(new DatedLazy(() => Load(date), date));
        }

        private void Sort()
        {
            items.Sort(CompareByDate);
        }

        private TItem Load(DateTime date)
        {
            return reader.Read(GetPath(date));
        }

        private string GetPath(DateTime date)
        {
            // For 1 April 2020 and extension ".txt" this yields "2020-04-01.txt", the same name
            // form the scanner turns back into a date.
            string fileName = date.ToString("yyyy-MM-dd") + parameters.FileExtension;
            return Path.Combine(parameters.Directory, fileName);
        }

        private static int CompareByDate(DatedLazy left, DatedLazy right)
        {
            // Returns a positive value when right is later, so later dates sort first; for
            // example, left 2020-04-01 and right 2021-04-01 give 365, placing 2021 ahead.
            return (right.Date - left.Date).Days;
        }

        /// <summary>Scans the directory for files.</summary>
        public void Scan()
        {
            scanner.Scan();
        }

        /// <summary>Gets the dates of all available fee scales.</summary>
        /// <returns>The dates.</returns>
        public IList<DateTime> GetDates()
        {
            // Returns a new list in the cache's current order.
            return items.Select(x => x.Date).ToList();
        }

        /// <summary>Gets the fee scale that applies to a course of treatment with the given acceptance date.</summary>
        /// <param name="forAcceptanceDate">The course acceptance date.</param>
        /// <returns>The fee scale.</returns>
        public TItem Get(DateTime forAcceptanceDate)
        {
            // In newest-first order the first match is the latest scale not after the acceptance
            // date: given 2021-04-01 and 2020-04-01, an acceptance date of 2020-10-15 selects
            // 2020-04-01.
            var datedLazy = items.FirstOrDefault(x => x.Date <= forAcceptanceDate);
            if (datedLazy != null)
            {
                var message = $"Retrieved {parameters.FileDescription} with date {datedLazy.Date:d} for course with date {forAcceptanceDate:d}";
                logger.Log(message);
                Console.WriteLine(message);
                // Reading Value loads and parses the file only on first access.
                return datedLazy.Value;
            }
            // Reached when no scale is dated on or before the acceptance date, including when the
            // cache is empty; the listed dates show what is available.
            var available = String.Join(", ", items.Select(x => x.Date.ToShortDateString()));
            throw new ArgumentOutOfRangeException(nameof(forAcceptanceDate),
                $"There is no {parameters.FileDescription} that can apply to a course of treatment with an acceptance date of {forAcceptanceDate.ToShortDateString()}.\r\n"
              + $"Have fee {parameters.FileDescription}s dated: {available}");
        }

        private class DatedLazy : Lazy<TItem>
        {
            public DatedLazy(Func<TItem> valueFactory, DateTime date) : base(valueFactory)
            {
                Date = date;
            }

            public DateTime Date { get; }

            #region Overrides of Object
            public override string ToString()
            {
                return Date.ToShortDateString();
            }
            #endregion
        }

        private readonly IReader<TItem> reader;
        private readonly TParameters parameters;
        private readonly IDravoraLogger logger;
        private readonly IRepositoryScanner<TParameters> scanner;
        private readonly List<DatedLazy> items;
    }
}

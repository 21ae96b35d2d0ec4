using System;
using System.Collections.Generic;
using Dravora.JsonServices.Nhs.FeeScales;

namespace Dravora.JsonServices.Nhs.FeeFiles.Interfaces
{
    public interface IRepositoryScanner<T> where T : RepositoryParameters
    {
        IEnumerable<DateTime> Scan();

        /// <summary>
        /// OnChanged carries ScanResults; T ties the scanner to one parameters type.
        /// </summary>
        event EventHandler<ScanResults> OnChanged;

        IList<DateTime> GetDates();
    }
}

using System;
using System.Collections.Generic;

namespace Dravora.JsonServices.Nhs.FeeFiles.Interfaces
{
    public interface IRepository<out T>
    {
        /// <summary>
        /// Keyed by acceptance date. The registered Repository instances are singletons.
        /// </summary>
        T Get(DateTime forAcceptanceDate);
        void Scan();
        IList<DateTime> GetDates();
    }
}

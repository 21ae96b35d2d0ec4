using System;
using System.Collections.Generic;

namespace Dravora.JsonServices.Nhs.FeeScales.Interfaces
{
    public interface IFeeCode : IEnumerable<FeeItem>
    {
        string Code { get; }
        /// <summary>
        /// Items are looked up per count. IsValid checks a count without fetching an item.
        /// </summary>
        FeeItem TryGetFeeItem(int count, Action<string> logError);
        string Serialize();
        void IteratePrices(Action<FeeUnitPrice> action);
        bool IsValid(int count);
    }
}

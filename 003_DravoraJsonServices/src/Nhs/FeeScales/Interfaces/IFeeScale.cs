using System;
using System.Collections.Generic;

namespace Dravora.JsonServices.Nhs.FeeScales.Interfaces
{
    public interface IFeeScale : IEnumerable<FeeItem>
    {
        FeeScaleParameters Parameters { get; }

        FeeItem GetFeeItem(string code, int count);
        /// <summary>
        /// TryGetFeeItem reports problems through errorAction, and FeeScaleExtensions.TryGetFee
        /// turns a null item into a null Fee.
        /// </summary>
        FeeItem TryGetFeeItem(string code, int count, Action<string> errorAction);
        IEnumerable<IFeeCode> FeeCodes { get; }
        FeeCodeInformation TryGetInformation(string code, int count);
        void IteratePrices(Action<FeeUnitPrice> action);
        bool Contains(string fourDigitCode, int count);
    }
}

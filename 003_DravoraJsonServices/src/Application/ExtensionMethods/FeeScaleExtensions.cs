using System;
using Dravora.JsonServices.Nhs.FeeCalculation;
using Dravora.JsonServices.Nhs.FeeScales.Interfaces;

namespace Dravora.JsonServices.Application.ExtensionMethods
{
    public static class FeeScaleExtensions
    {
        public static Fee? TryGetFee(this IFeeScale feeScale, string code, int count, Action<string> errorAction)
        {
            var feeItem = feeScale.TryGetFeeItem(code, count, errorAction);
            // A missing item gives null. Any reason is reported only through errorAction.
            return feeItem == null ? (Fee?)null : feeItem.Fee;
        }
    }
}

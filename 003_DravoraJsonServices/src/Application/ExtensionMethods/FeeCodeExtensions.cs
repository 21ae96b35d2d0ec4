using System;
using Dravora.JsonServices.Nhs.FeeScales;
using Dravora.JsonServices.Nhs.FeeScales.Interfaces;

namespace Dravora.JsonServices.Application.ExtensionMethods
{
    public static class FeeCodeExtensions
    {
        public static FeeItem GetFeeItem(this IFeeCode feeCode, int count)
        {
            // Passing ThrowError means any error reported through the callback becomes an
            // ArgumentException.
            return feeCode.TryGetFeeItem(count, ThrowError);
        }

        static void ThrowError(string message)
        {
            throw new ArgumentException(message);
        }
    }
}

/*
 * Builds the error messages shared by the chart and fee builders.
 */
using System;

namespace Dravora.JsonServices.Nhs.FeeCalculation
{
    public static class NhsErrors
    {
        public static string ToothRequired(string feeCode)
        {
            return RequiredFor("Tooth", feeCode);
        }

        public static string SurfacesRequired(string feeCode, int tooth = 0)
        {
            return RequiredFor("Surfaces", feeCode, tooth);
        }

        private static string RequiredFor(string what, string feeCode, int tooth = 0)
        {
            // The tooth part appears only for a positive tooth: SurfacesRequired("1234", 16) gives
            // "Surfaces required for fee code 1234 on tooth UR6 (16)".
            var toothComment = tooth > 0 ? $" on tooth {DentalHelper.ToothToString(tooth)} ({tooth:00})" : string.Empty;
            return $"{what} required for fee code {feeCode}{toothComment}";
        }

        public static string FeeCodeNotFound(string code, DateTime feeScaleDate)
        {
            // The month is abbreviated using the current culture.
            return $"Fee code {code} does not exist in fee scale dated {feeScaleDate:dd-MMM-yyyy}";
        }

        public static string CountNotValidForFeeCode(string code, int count)
        {
            // Code 1234 with count 3 ends with "(123403)".
            return $"Count of {count} is not valid for fee code {code} ({code}{count:00})";
        }
    }
}

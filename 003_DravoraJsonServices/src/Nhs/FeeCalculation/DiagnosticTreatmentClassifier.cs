using Dravora.JsonServices.Nhs.FeeCalculation.Interfaces;

namespace Dravora.JsonServices.Nhs.FeeCalculation
{
    public class DiagnosticTreatmentClassifier : IDiagnosticTreatmentClassifier
    {
        /// <summary>
        /// Fee codes:
        ///     0Xnn where X = 1, 2, or 3, are diagnostic treatments.
        ///     
        /// Additional codes (no prior approval limit):
        ///     3501
        ///     3502
        ///     3503
        /// </summary>
        /// <param name="feeCode">Fee code.</param>
        /// <returns>True if the fee code is diagnostic.</returns>
        public bool IsDiagnosticTreatment(string feeCode)
        {
            // Only four-character codes qualify, so "012" and "01234" are never diagnostic.
            if (feeCode.Length != 4)
                return false;

            // A leading '0' decides the answer here: "0123" is diagnostic and "0456" is not.
            if (feeCode[0] == '0')
                switch (feeCode[1])
                {
                    case '1':
                    case '2':
                    case '3':
                        return true;

                    default:
                        return false;
                }

            return feeCode == "3501" || feeCode == "3502" || feeCode == "3503";
        }
    }
}

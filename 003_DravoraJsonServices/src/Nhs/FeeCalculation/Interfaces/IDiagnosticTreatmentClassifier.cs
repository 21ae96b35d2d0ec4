namespace Dravora.JsonServices.Nhs.FeeCalculation.Interfaces
{
    public interface IDiagnosticTreatmentClassifier
    {
        /// <summary>
        /// Decides from the fee code alone; tooth, surfaces and count play no part.
        /// </summary>
        bool IsDiagnosticTreatment(string feeCode);
    }
}

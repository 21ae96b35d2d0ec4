using Dravora.JsonServices.Nhs.FeeCalculation;

namespace Dravora.JsonServices.Nhs.FeeFiles.Interfaces
{
    public interface IFeeInformation
    {
        FeeFlags GetFlags(string feeCode);
        /// <summary>
        /// The count overload lets flags for the same code differ by quantity.
        /// </summary>
        FeeFlags GetFlags(string feeCode, int count);
    }
}

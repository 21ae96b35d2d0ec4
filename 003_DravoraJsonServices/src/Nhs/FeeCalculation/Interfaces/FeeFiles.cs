/*
 * Pairs a fee scale with its fee information in one object; both are set once in the constructor
 * and exposed read-only.
 */
using Dravora.JsonServices.Nhs.FeeFiles.Interfaces;
using Dravora.JsonServices.Nhs.FeeScales.Interfaces;

namespace Dravora.JsonServices.Nhs.FeeCalculation.Interfaces
{
    public class FeeFiles
    {
        public FeeFiles(IFeeScale feeScale, IFeeInformation feeInformation)
        {
            FeeScale       = feeScale;
            FeeInformation = feeInformation;
        }

        public IFeeScale FeeScale { get; }
        public IFeeInformation FeeInformation { get; }
    }
}

using System.Collections.Generic;
using Dravora.JsonServices.Nhs.FeeScales.Interfaces;

namespace Dravora.JsonServices.Nhs.FeeCalculation.Interfaces
{
    public interface INhsRule
    {
        /// <summary>
        /// Takes and returns a sequence, so a rule may add, drop or rewrite treatments.
        /// </summary>
        IEnumerable<Treatment> ProcessTreatments(IEnumerable<Treatment> treatments, IFeeScale feeScale);
    }
}

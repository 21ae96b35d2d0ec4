/*
 * The fallback rule for codes without a specific rule: it returns the same sequence it was given,
 * with no grouping or repricing.
 */
using System.Collections.Generic;
using Dravora.JsonServices.Nhs.FeeCalculation.Interfaces;
using Dravora.JsonServices.Nhs.FeeScales;
using Dravora.JsonServices.Nhs.FeeScales.Interfaces;

namespace Dravora.JsonServices.Nhs.FeeCalculation.Rules
{
    public class NullRule : AbstractRule
    {
        public override IEnumerable<Treatment> ProcessTreatments(IEnumerable<Treatment> treatments, IFeeScale feeScale)
        {
            return treatments;
        }
    }
}

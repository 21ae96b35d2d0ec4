/*
 * Extends the pricing summary with the individual NHS treatment lines and chart items that make up
 * the result.
 */
using System.Collections.Generic;
using Dravora.JsonServices.Exceptions;
using Dravora.JsonServices.Nhs.FeeCalculation.Interfaces;
using Dravora.JsonServices.Nhs.FeeScales;
using Dravora.JsonServices.Nhs.FeeScales.Interfaces;

namespace Dravora.JsonServices.Nhs.FeeCalculation
{
    public class NhsPricing : NhsPricingTotal
    {
        public IList<NhsTreatment> Treatments { get; set; }
        public IList<NhsChartItem> Chart { get; set; }
    }
}

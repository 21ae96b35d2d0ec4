using System;
using System.Collections.Generic;

namespace Dravora.JsonServices.Nhs.FeeCalculation.Interfaces
{
    public interface IFeeCalculator
    {
        /// <summary>
        /// Options default to None, meaning no descriptions and charting left on.
        /// </summary>
        NhsPricing GetPricing(DateTime acceptanceDate, IList<Treatment> treatments, PricingOptions options = PricingOptions.None);
    }
}

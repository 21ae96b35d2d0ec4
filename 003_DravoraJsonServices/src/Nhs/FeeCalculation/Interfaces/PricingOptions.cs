using System;

namespace Dravora.JsonServices.Nhs.FeeCalculation.Interfaces
{
    [Flags]
    public enum PricingOptions
    {
        /// <summary>
        /// Flags, so IncludeDescriptions and NoCharting can be combined.
        /// </summary>
        None = 0,
        IncludeDescriptions = 1 << 0,
        NoCharting = 1 << 1
    }
}

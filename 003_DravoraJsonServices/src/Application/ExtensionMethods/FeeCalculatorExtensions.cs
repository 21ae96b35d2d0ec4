using System;
using System.Collections.Generic;
using Dravora.JsonServices.Nhs.FeeCalculation;
using Dravora.JsonServices.Nhs.FeeCalculation.Interfaces;

namespace Dravora.JsonServices.Application.ExtensionMethods
{
    public static class FeeCalculatorExtensions
    {
        // Get pricing information from a calculator, for the purpose of showing a quick total.
        public static NhsPricingTotal CalculateTotal(this IFeeCalculator calculator, DateTime acceptanceDate, IList<Treatment> treatments)
        {
            // Calls with default options, so no descriptions are requested.
            var pricing = calculator.GetPricing(acceptanceDate, treatments);

            // Only the approval flag, total and errors are copied. TotalOnly marks that no other
            // pricing detail was carried over.
            return new NhsPricingTotal
            {
                TotalOnly = true,
                RequiresApproval = pricing.RequiresApproval,
                Total = pricing.Total,
                Errors = pricing.Errors
            };
        }
    }
}

/*
 * Prices a list of treatments at an acceptance date through the fee calculator. It returns either
 * just the total or the full pricing breakdown, as TotalOnly selects.
 */
using Dravora.JsonServices.Application.ExtensionMethods;
using Dravora.JsonServices.Nhs.FeeCalculation.Interfaces;
using Dravora.JsonServices.RequestProcessing.Services.Parameters;

namespace Dravora.JsonServices.RequestProcessing.Services
{
	public class PricingService : JsonService<PricingParameters>
	{
		private readonly IFeeCalculator calculator;

		public PricingService(IFeeCalculator calculator)
		{
			this.calculator = calculator;
		}

		protected override object Execute(PricingParameters parameters)
		{
			return parameters.TotalOnly ? GetTotal(parameters) : GetFullBreakdown(parameters);
		}

		private object GetFullBreakdown(PricingParameters parameters)
		{
			return calculator.GetPricing(parameters.AcceptanceDate, parameters.Treatments, parameters.Options);
		}

		private object GetTotal(PricingParameters parameters)
		{
			// Options are not passed here, so they cannot change the total.
			return calculator.CalculateTotal(parameters.AcceptanceDate, parameters.Treatments);
		}
	}
}

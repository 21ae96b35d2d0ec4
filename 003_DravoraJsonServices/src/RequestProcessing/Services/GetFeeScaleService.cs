/*
 * Returns the unit prices of the fee scale for the requested date under a "feeScale" property.
 */
using System.Collections.Generic;
using Dravora.JsonServices.Nhs.FeeFiles.Interfaces;
using Dravora.JsonServices.Nhs.FeeScales;
using Dravora.JsonServices.Nhs.FeeScales.Interfaces;
using Dravora.JsonServices.RequestProcessing.Services.Parameters;

namespace Dravora.JsonServices.RequestProcessing.Services
{
	public class GetFeeScaleService : JsonService<GetFeeScaleServiceParameters>
	{
		private readonly IRepository<IFeeScale> feeScaleRepository;

		public GetFeeScaleService(IRepository<IFeeScale> feeScaleRepository)
		{
			this.feeScaleRepository = feeScaleRepository;
		}

		protected override object Execute(GetFeeScaleServiceParameters parameters)
		{
			IFeeScale scale = feeScaleRepository.Get(parameters.Date);

			var result = new List<FeeUnitPrice>();

			// IteratePrices hands each price to the callback. Collecting them into a list makes
			// them serialize as a JSON array.
			scale.IteratePrices(x => result.Add(x));

			return new
			{
				feeScale = result
			};
		}
	}
}

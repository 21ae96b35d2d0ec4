/*
 * Finds the fee scale for the acceptance date and returns its information for the requested code.
 */
using Dravora.JsonServices.Nhs.FeeFiles.Interfaces;
using Dravora.JsonServices.Nhs.FeeScales.Interfaces;
using Dravora.JsonServices.RequestProcessing.Services.Parameters;

namespace Dravora.JsonServices.RequestProcessing.Services
{
	public class LookupFeeCodeService : JsonService<LookupFeeCodeParameters>
	{
		private readonly IRepository<IFeeScale> feeScaleRepository;

		public LookupFeeCodeService(IRepository<IFeeScale> feeScaleRepository)
		{
			this.feeScaleRepository = feeScaleRepository;
		}

		protected override object Execute(LookupFeeCodeParameters parameters)
		{
			IFeeScale feeScale = feeScaleRepository.Get(parameters.AcceptanceDate);

			// The count is fixed at 1. A null result leaves "parameters" out of the output,
			// because nulls are ignored when serializing.
			return feeScale.TryGetInformation(parameters.Code, 1);
		}
	}
}

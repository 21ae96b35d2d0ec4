/*
 * Rescans either the fee scale repository or the fee information repository, as the request's
 * cache type selects, and returns an empty object.
 */
using Dravora.JsonServices.Nhs.FeeFiles.Interfaces;
using Dravora.JsonServices.Nhs.FeeScales.Interfaces;
using Dravora.JsonServices.RequestProcessing.Services.Parameters;

namespace Dravora.JsonServices.RequestProcessing.Services
{
	public class UpdateCacheService : JsonService<UpdateCacheParameters>
	{
		private readonly IRepository<IFeeScale> feeScaleRepository;
		private readonly IRepository<IFeeInformation> feeInformationRepository;

		public UpdateCacheService(IRepository<IFeeScale> feeScaleRepository, IRepository<IFeeInformation> feeInformationRepository)
		{
			this.feeScaleRepository = feeScaleRepository;
			this.feeInformationRepository = feeInformationRepository;
		}

		protected override object Execute(UpdateCacheParameters parameters)
		{
			// Any other cache type value matches no case, so nothing is scanned and the empty
			// object is still returned.
			switch (parameters.CacheType)
			{
				case CacheType.FeeScale :
					feeScaleRepository.Scan();
					break;

				case CacheType.FeeInformation :
					feeInformationRepository.Scan();
					break;
			}

			// The empty object serializes as {} under "parameters".
			return new {};
		}
	}
}

/*
 * Lists the fee scale repository's dates, each converted with ToDelphiDate, under a "dates"
 * property; request parameters are ignored.
 */
using System.Linq;
using Dravora.JsonServices.Infrastructure.ExtensionMethods;
using Dravora.JsonServices.Nhs.FeeFiles.Interfaces;
using Dravora.JsonServices.Nhs.FeeScales.Interfaces;
using Newtonsoft.Json.Linq;

namespace Dravora.JsonServices.RequestProcessing.Services
{
	public class FeeScaleDatesService : JsonService
	{
		private readonly IRepository<IFeeScale> feeScaleRepository;

		public FeeScaleDatesService(IRepository<IFeeScale> feeScaleRepository)
		{
			this.feeScaleRepository = feeScaleRepository;
		}

		protected override object Execute(string serviceName, JToken parameters)
		{
			// ToList evaluates the sequence once, here, before serialization.
			return new
			{
				dates = feeScaleRepository.GetDates().Select(x => x.ToDelphiDate()).ToList()
			};
		}
	}
}

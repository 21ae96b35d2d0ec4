/*
 * Gives the base repository parameters the fee scales directory, the fee scale extension and the
 * text "fee scale".
 */
using Dravora.JsonServices.Application.InversionOfControl;

namespace Dravora.JsonServices.Nhs.FeeScales
{
	public class FeeScaleRepositoryParameters : RepositoryParameters
	{
		public FeeScaleRepositoryParameters(ServiceSettings settings)
			: base(settings.GetFeeScalesDirectory(), FeeScaleConstants.FeeScaleFileExtension, "fee scale")
		{
		}
	}
}

/*
 * Repository settings for fee information files: the configured directory, the fee information
 * file extension and a description, all passed to the base class.
 */
using Dravora.JsonServices.Application.InversionOfControl;
using Dravora.JsonServices.Nhs.FeeScales;

namespace Dravora.JsonServices.Nhs.FeeFiles
{
    public class FeeInformationRepositoryParameters : RepositoryParameters
    {
        public FeeInformationRepositoryParameters(ServiceSettings settings)
            : base(settings.GetFeeInformationDirectory(), FeeScaleConstants.FeeInformationFileExtension, "fee information file")
        {
        }
    }
}

using Dravora.JsonServices.Nhs.FeeCalculation;
using Dravora.JsonServices.Nhs.FeeFiles.Interfaces;

namespace Dravora.JsonServices.Application.ExtensionMethods
{
    public static class FeeInformationExtensions
    {
        public static bool RequiresSurfaces(this IFeeInformation feeInformation, string code)
        {
            // Tests only the SurfacesRequired bit, using the overload that takes no count.
            return (feeInformation.GetFlags(code) & FeeFlags.SurfacesRequired) != 0;
        }
    }
}

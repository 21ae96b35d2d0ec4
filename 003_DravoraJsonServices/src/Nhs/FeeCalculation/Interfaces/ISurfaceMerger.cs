using System.Collections.Generic;
using Dravora.JsonServices.Nhs.FeeFiles.Interfaces;

namespace Dravora.JsonServices.Nhs.FeeCalculation.Interfaces
{
    public interface ISurfaceMerger
    {
        /// <summary>
        /// Takes any sequence and returns a list, with flags from feeInformation available for each
        /// code.
        /// </summary>
        IList<Treatment> MergeSurfaces(IEnumerable<Treatment> treatments, IFeeInformation feeInformation);
    }
}

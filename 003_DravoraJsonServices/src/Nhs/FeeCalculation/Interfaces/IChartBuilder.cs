using System.Collections.Generic;
using Dravora.JsonServices.Nhs.FeeFiles.Interfaces;

namespace Dravora.JsonServices.Nhs.FeeCalculation.Interfaces
{
    public interface IChartBuilder
    {
        /// <summary>
        /// Builds chart items from treatments using feeInformation, and passes messages to
        /// logError.
        /// </summary>
        IList<NhsChartItem> BuildChart(IEnumerable<Treatment> treatments, IFeeInformation feeInformation, System.Action<string> logError);
    }
}

using System;

namespace Dravora.JsonServices.Nhs.FeeCalculation.Interfaces
{
    public interface IFeeFilesService
    {
        /// <summary>
        /// Fee files are selected by the acceptance date of the course.
        /// </summary>
        FeeFiles Get(DateTime forAcceptanceDate);
    }
}

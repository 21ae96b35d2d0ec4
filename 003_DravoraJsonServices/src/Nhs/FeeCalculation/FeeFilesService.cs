/*
 * Loads the fee scale and the fee information for one acceptance date from their repositories and
 * pairs them. The pairing type is the FeeFiles aliased below from the Interfaces namespace, not
 * the FeeFiles class in the FeeFiles namespace.
 */
using System;
using Dravora.JsonServices.Nhs.FeeCalculation.Interfaces;
using Dravora.JsonServices.Nhs.FeeFiles.Interfaces;
using Dravora.JsonServices.Nhs.FeeScales.Interfaces;

namespace Dravora.JsonServices.Nhs.FeeCalculation
{
    using FeeFiles = Dravora.JsonServices.Nhs.FeeCalculation.Interfaces.FeeFiles;

    public class FeeFilesService : IFeeFilesService
    {
        private readonly IRepository<IFeeScale> feeScaleRepository;
        private readonly IRepository<IFeeInformation> feeInformationRepository;

        public FeeFilesService(
            IRepository<IFeeScale> feeScaleRepository,
            IRepository<IFeeInformation> feeInformationRepository
            )
        {
            this.feeScaleRepository = feeScaleRepository;
            this.feeInformationRepository = feeInformationRepository;
        }

        public FeeFiles Get(DateTime forAcceptanceDate)
        {
           return new FeeFiles(feeScaleRepository.Get(forAcceptanceDate), feeInformationRepository.Get(forAcceptanceDate));
        }
    }
}

/*
 * Compares the fee files the caller reports as available with those already on disk, and returns
 * the difference. Existing files are found by scanning the fee scales and fee information
 * directories by extension. The subtraction uses the FeeFiles operator, and all three sets are
 * logged.
 */
using Dravora.JsonServices.Application.InversionOfControl;
using Dravora.JsonServices.Application.Interfaces;
using Dravora.JsonServices.Infrastructure.Interfaces;
using Dravora.JsonServices.Nhs.FeeFiles;
using Dravora.JsonServices.Nhs.FeeScales;

namespace Dravora.JsonServices.RequestProcessing.Services
{
	public class ListMissingFeeFilesService : JsonService<Nhs.FeeFiles.FeeFiles>
	{
		private readonly IDirectoryScanner scanner;
		private readonly ServiceSettings settings;
		private readonly IDravoraLogger logger;

		public ListMissingFeeFilesService(IDirectoryScanner scanner, ServiceSettings settings, IDravoraLogger logger)
		{
			this.scanner = scanner;
			this.settings = settings;
			this.logger = logger;
		}

		protected override object Execute(Nhs.FeeFiles.FeeFiles availableFiles)
		{
			Nhs.FeeFiles.FeeFiles existingFiles = GetExistingFiles();

			Nhs.FeeFiles.FeeFiles missingFiles = availableFiles - existingFiles;

			logger.Log("Available fee files: " + availableFiles);
			logger.Log("Existing fee files: " + existingFiles);
			logger.Log("Missing fee files: " + missingFiles);

			// The FeeFiles value is returned as is and becomes the response's "parameters" value.
			return missingFiles;
		}
		
		private Nhs.FeeFiles.FeeFiles GetExistingFiles()
		{
			// Each pattern is "*" plus the extension, so "*.nhfx" for fee scales and "*.mfix" for
			// fee information.
			return new Nhs.FeeFiles.FeeFiles
			{
				FeeScales = scanner.GetSortedFiles(settings.GetFeeScalesDirectory(), "*" + FeeScaleConstants.FeeScaleFileExtension),
				FeeInformation = scanner.GetSortedFiles(settings.GetFeeInformationDirectory(), "*" + FeeScaleConstants.FeeInformationFileExtension)
			};
		}
	}
}

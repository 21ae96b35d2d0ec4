/*
 * Reads which fee files are already on disk and works out which of the server's files are missing.
 * GetExistingFiles scans FeeScales for .nhfx files and FeeScales/FeeInformation for .mfix files
 * under the common app data path. GetMissingFiles subtracts that set from the available one and
 * logs all three sets.
 */
using System.Collections.Generic;
using System.IO;
using Dravora.eDental.Application.Interfaces;
using Dravora.eDental.Infrastructure;
using Dravora.eDental.Interop;

namespace Dravora.eDental.Application.FeeFiles
{
    public class LocalFeeFiles : ILocalFeeFiles
    {
        private readonly IDirectoryScanner scanner;
        private readonly StaticData staticData;
        private readonly IDravoraLogger logger;

        public LocalFeeFiles(IDirectoryScanner scanner, StaticData staticData, IDravoraLogger logger)
        {
            this.scanner = scanner;
            this.staticData = staticData;
            this.logger = logger;
        }

        public FeeFiles GetExistingFiles() => new FeeFiles
        {
            FeeScales = GetExistingFiles("FeeScales", "*.nhfx"),
            FeeInformation = GetExistingFiles(Path.Combine("FeeScales", "FeeInformation"), "*.mfix")
        };

        private IList<string> GetExistingFiles(string subDirectory, string searchPattern)
        {
            var localPath = Path.Combine(staticData.DravoraCommonAppDataPath, subDirectory);
            // Creating the folder first means a first run scans an empty folder rather than a
            // missing one. The call does nothing if the folder already exists.
            Directory.CreateDirectory(localPath);
            return scanner.GetSortedFiles(localPath, searchPattern);
        }

        public FeeFiles GetMissingFiles(FeeFiles availableFiles)
        {
            var existingFiles = GetExistingFiles();
            // The subtraction compares the names exactly as the scanner returns them,
            // case-sensitively.
            var missingFiles = availableFiles - existingFiles;

            logger.Log("Available fee files: " + availableFiles);
            logger.Log("Existing fee files: " + existingFiles);
            logger.Log("Missing fee files: " + missingFiles);

            return missingFiles;
        }
    }
}

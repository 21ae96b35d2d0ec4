/*
 * Reports which fee files are on disk and which of an available set are missing locally.
 */
using Dravora.eDental.Application.FeeFiles;

namespace Dravora.eDental.Application.Interfaces
{
    public interface ILocalFeeFiles
    {
        FeeFiles.FeeFiles GetExistingFiles();
        FeeFiles.FeeFiles GetMissingFiles(FeeFiles.FeeFiles availableFiles);
    }
}

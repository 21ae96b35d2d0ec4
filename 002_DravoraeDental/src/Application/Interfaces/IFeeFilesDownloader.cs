/*
 * Lists the fee files available on the server and downloads a given set.
 */
using Dravora.eDental.Application.FeeFiles;

namespace Dravora.eDental.Application.Interfaces
{
    public interface IFeeFilesDownloader
    {
        FeeFiles.FeeFiles GetFeeDownloads();
        void DownloadFiles(FeeFiles.FeeFiles files);
    }
}

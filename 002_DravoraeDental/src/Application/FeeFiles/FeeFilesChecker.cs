/*
 * Fetches the server's list of fee files, downloads those not yet on disk and reports the
 * resulting local set through a callback.
 */
using System;
using Dravora.eDental.Application.Interfaces;

namespace Dravora.eDental.Application.FeeFiles
{
    public class FeeFilesChecker : IFeeFilesChecker
    {
        private readonly IFeeFilesDownloader downloader;
        private readonly ILocalFeeFiles localFeeFiles;

        public FeeFilesChecker(IFeeFilesDownloader downloader, ILocalFeeFiles localFeeFiles)
        {
            this.downloader = downloader;
            this.localFeeFiles = localFeeFiles;
        }

        /// <summary>
        /// Order matters here. Files are downloaded before NotifyUpdate rescans the disk, so the
        /// callback receives folder contents that include the new downloads.
        /// </summary>
        public void DownloadMissingFiles(Action<FeeFiles> updateAction)
        {
            var availableFiles = downloader.GetFeeDownloads();
            var missingFiles = localFeeFiles.GetMissingFiles(availableFiles);
            downloader.DownloadFiles(missingFiles);

            NotifyUpdate(missingFiles, updateAction);
        }

        /// <summary>
        /// The callback fires only when something was found missing, and it receives all existing
        /// files, not just the missing ones.
        /// </summary>
        private void NotifyUpdate(FeeFiles missingFiles, Action<FeeFiles> missingAction)
        {
            if (!missingFiles.IsEmpty())
                missingAction(localFeeFiles.GetExistingFiles());
        }
    }
}

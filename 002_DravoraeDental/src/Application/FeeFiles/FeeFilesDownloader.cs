/*
 * Talks to the fee server. GetFeeDownloads reads the JSON list of available fee scale and fee
 * information names, and DownloadFiles fetches each named file into a matching folder under the
 * common app data path. Fee scales go to FeeScales and fee information to
 * FeeScales/FeeInformation, each from its own URL controller. Each target path is checked to stay
 * inside its folder before the download is started.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dravora.eDental.Application.Interfaces;
using Dravora.eDental.Infrastructure;
using Dravora.eDental.Interop;
using Newtonsoft.Json;

namespace Dravora.eDental.Application.FeeFiles
{
    public class FeeFilesDownloader : IFeeFilesDownloader
    {
        private readonly StaticData staticData;
        private readonly IConstants constants;
        private readonly IWebDownloader webDownloader;
        private readonly IDravoraLogger logger;

        public FeeFilesDownloader(StaticData staticData, IConstants constants, IWebDownloader webDownloader, IDravoraLogger logger)
        {
            this.staticData = staticData;
            this.constants = constants;
            this.webDownloader = webDownloader;
            this.logger = logger;
        }

        public FeeFiles GetFeeDownloads()
        {
            var url = $"{constants.SelriRioRootUrl}/FeeDownloads";
            logger.Log("Retrieving list of fee downloads from " + url);
            var json = webDownloader.Get(url);
            logger.Log("...retrieved list of fee downloads: " + json);
            // A list missing from the JSON stays null on the result.
            return JsonConvert.DeserializeObject<FeeFiles>(json);
        }

        public void DownloadFiles(FeeFiles files)
        {
            // Returns early only when both lists are empty or null.
            if (files.IsEmpty()) return;
            DownloadFiles(files.FeeScales, "FeeScales", "FeeScales");
            DownloadFiles(files.FeeInformation, "FeeInformation", Path.Combine("FeeScales", "FeeInformation"));
        }

        private void DownloadFiles(IEnumerable<string> fileNames, string urlController, string subDirectory)
        {
            foreach (var fileName in fileNames)
                DownloadFile(urlController, subDirectory, fileName);
        }

        private void DownloadFile(string urlController, string subDirectory, string fileName)
        {
            var url = GetFullUrl(urlController, fileName);
            var destinationPath = GetFullFilePath(subDirectory, fileName);

            // A name with .. segments, or a rooted name that Path.Combine takes in place of the
            // base, can resolve outside the folder. Such entries are logged and skipped, and the
            // remaining files still download.
            if (!IsInsideDirectory(destinationPath, subDirectory))
            {
                logger.Log($"Skipping fee file {fileName}: it does not resolve to a file inside {subDirectory}");
                return;
            }

            logger.Log($"Downloading {url} to {destinationPath}");
            webDownloader.DownloadFile(url, destinationPath);
        }

        /// <summary>
        /// The file name is appended to the URL unchanged.
        /// </summary>
        private string GetFullUrl(string controller, string fileName) => $"{constants.SelriRioRootUrl}/{controller}/{fileName}";

        private string GetFullFilePath(string subDirectory, string fileName) =>
            Path.Combine(staticData.DravoraCommonAppDataPath, subDirectory, fileName);

        private bool IsInsideDirectory(string path, string subDirectory)
        {
            // The trailing separator stops a sibling folder such as FeeScalesOld from matching the
            // FeeScales prefix. The comparison ignores case.
            var directory = Path.GetFullPath(Path.Combine(staticData.DravoraCommonAppDataPath, subDirectory))
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(directory, StringComparison.OrdinalIgnoreCase);
        }
    }
}

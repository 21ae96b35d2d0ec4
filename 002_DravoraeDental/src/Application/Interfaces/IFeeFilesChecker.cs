/*
 * Downloads missing fee files and reports the current set through a callback.
 */
using System;
using Dravora.eDental.Application.FeeFiles;

namespace Dravora.eDental.Application.Interfaces
{
    public interface IFeeFilesChecker
    {
        void DownloadMissingFiles(Action<FeeFiles.FeeFiles> updateAction);
    }
}

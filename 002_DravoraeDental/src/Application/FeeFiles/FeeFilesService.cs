/*
 * Runs the fee file check from a timer. Each update is logged and then passed to the host as a
 * feeUpdate JSON message through the callback.
 */
using System;
using Dravora.eDental.Application.Interfaces;
using Dravora.eDental.Infrastructure;
using Dravora.eDental.Interop;

namespace Dravora.eDental.Application.FeeFiles
{
    public class FeeFilesService : IFeeFilesService
    {
        private readonly ITimer timer;
        private readonly IEDentalCallback callback;
        private readonly IDravoraLogger logger;
        private readonly IFeeFilesChecker checker;

        public FeeFilesService(
            IFeeFilesChecker checker,
            ITimer timer,
            IEDentalCallback callback,
            IDravoraLogger logger)
        {
            this.checker = checker;
            this.timer = timer;
            this.callback = callback;
            this.logger = logger;
        }

        public void StartChecking(TimeSpan interval)
        {
            // The interval is handed to the timer as its delay, and Check runs whenever the timer
            // invokes it.
            timer.Start(interval, Check);
        }

        private void Check()
        {
            // The checker calls this lambda only when it found missing files.
            checker.DownloadMissingFiles(currentFiles =>
                {
                    logger.Log("Notifying current fee files: " + currentFiles);
                    callback.Callback(InteropHelper.GetJsonResponse("feeUpdate", currentFiles));
                }
            );
        }
    }
}

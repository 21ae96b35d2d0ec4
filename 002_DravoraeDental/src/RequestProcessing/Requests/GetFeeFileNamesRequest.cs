/*
 * Answers straight from local fee files: the result of GetExistingFiles becomes the return value
 * of EDentalServices.HandleRequest. No XML or transport is involved, and the request JSON is
 * ignored.
 */
using Dravora.eDental.Application.Interfaces;
using Dravora.eDental.Infrastructure.ExtensionMethods;
using Dravora.eDental.Interop;
using Newtonsoft.Json;

namespace Dravora.eDental.RequestProcessing.Requests
{
    public class GetFeeFileNamesRequest : IRequestHandler
    {
        private readonly ILocalFeeFiles localFeeFiles;

        public GetFeeFileNamesRequest(ILocalFeeFiles localFeeFiles)
        {
            this.localFeeFiles = localFeeFiles;
        }

        public void Execute(JsonRequestResponse jsonRequest, ref object response)
        {
            response = localFeeFiles.GetExistingFiles();
        }
    }
}

// ----------------------------------------------------------------------------
// Filename        : ErrorHandler.cs
// Namespace       : AdapterSuite.ClientApi.Exceptions
//
// Description     : Static class (helper) to handle errors
// ----------------------------------------------------------------------------
using AdapterSuite.ClientApi.AdapterService;
using AdapterSuite.ClientApi.Exceptions;
using System;
using System.ServiceModel;

namespace AdapterSuite.ClientApi.Exceptions
{
    /// <summary>
    /// Turns exceptions into the error number and text pairs that the COM methods return.
    /// </summary>
    static class ErrorHandler
    {
        private const int UNKNOWN_ERROR_NUMBER = 799999;

        /// <summary>
        /// The description always starts as ex.Message, and the number is 799999 unless ex is a
        /// ClientApiExceptionBase.
        /// </summary>
        public static void HandleError(Exception ex, IEventLogger eventLog,
            out int errorNumber, out string errorDescription)
        {
            errorDescription = ex.Message;
            errorNumber = UNKNOWN_ERROR_NUMBER;

            // Determine error number and publish exception details
            try
            {
                // Only Client API exceptions carry a known code; any other exception keeps 799999.
                if (ex is ClientApiExceptionBase)
                {
                    ClientApiExceptionBase cex = (ClientApiExceptionBase)ex;
                    errorNumber = cex.Code;
                }

                // Initialise the eventlog if it wasn't passed in
                if (eventLog == null)
                {
                    // Creating an EventLogger can throw if the log or source is missing, and that
                    // failure is caught below like any other logging failure.
                    eventLog = new EventLogger();
                }

                eventLog.LogException(ex, errorNumber);
            }
            catch (Exception exx)
            {
                // Logging failures are never rethrown; they are appended to the description so the
                // caller still gets the original number, for example "X (Event Logging failed -
                // 'Y')".
                errorDescription = string.Format("{0} (Event Logging failed - '{1}')",
                    errorDescription, exx.Message);
            }
        }

        // The assumption is that any "expected" errors, such as Adapter URL invalid, are raised as
        // FaultExceptions, which have the error number as the code
        public static void HandleFaultException(FaultException fex,
            out int errorNumber, out string errorDescription)
        {
            // Convert the error number
            if (!int.TryParse(fex.Code.Name.ToString(), out errorNumber))
            {
                // This is NOT a valid number so we use the unknown error number and raise an exception
                // that we can view in the event log
                errorNumber = UNKNOWN_ERROR_NUMBER;

                // The fault text is built from fex.ToString(), so it includes the stack trace, and
                // this path never writes to the event log.
                errorDescription = string.Format("A FaultException was detected but the error code could not be converted to a number. The fault code was '{0}' and the fault description was '{1}'.",
                    fex.Code.Name.ToString(), fex.ToString());
            }
            else
            {
                // This IS a valid error number so it is a managed error and we can send the reason back
                errorDescription = fex.Reason.ToString();
            }
        }
    }
}

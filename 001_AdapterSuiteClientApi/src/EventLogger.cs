// ----------------------------------------------------------------------------
// Filename        : EventLogger.cs
// Namespace       : AdapterSuite.ClientApi
// Class           : EventLogger
//
// Description     : This class handle the eventlog viewer's messages.       
// ----------------------------------------------------------------------------
using System;
using System.Diagnostics;
using AdapterSuite.ClientApi.Exceptions;


namespace AdapterSuite.ClientApi
{
    /// <summary>
    /// Writes Client API errors as Error entries to the "AdapterSuite" log under the "ClientApi"
    /// source.
    /// </summary>
    class EventLogger : IEventLogger
    {
        public const string EVENT_LOG = "AdapterSuite";
        public const string EVENT_SOURCE = "ClientApi";

        /// <summary>
        /// The constructor throws 700005 or 700004 rather than creating the source or log, and the
        /// source is checked first.
        /// </summary>
        public EventLogger()
        {
            // Check that the log and event source exist (should have been already created by the adapter service)
            if (!EventLog.SourceExists(EVENT_SOURCE))
            {
                throw new EventSourceDoesNotExistException(EVENT_SOURCE);
            }

            if (!EventLog.Exists(EVENT_LOG))
            {
                throw new EventLogDoesNotExistException(EVENT_LOG);
            }
        }

        #region IEventLogger Members

        // Log the exception that was thrown
        public void LogException(Exception Ex, int ErrorNumber)
        {
            using (EventLog el = new EventLog(EVENT_LOG))
            {
                el.Source = EVENT_SOURCE;

                // Create the error message
                string msg = string.Format("({0}) - {1} \r\n\r\nDetails:\r\n\r\n", ErrorNumber.ToString(), Ex.Message);
                // The full ToString output is appended after the header, so the entry also
                // includes inner exceptions and stack traces.
                msg += Ex.ToString();

                el.WriteEntry(msg, EventLogEntryType.Error);
            }
        }

        #endregion
    }
}

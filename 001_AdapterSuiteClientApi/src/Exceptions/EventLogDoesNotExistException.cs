// ----------------------------------------------------------------------------
// Filename        : EventLogDoesNotExistException.cs
// Namespace       : AdapterSuite.ClientApi.Exceptions
// Class Name      : EventLogDoesNotExistException
//
// Description     :
//                   This is an exception to throw when an event log cannot be found.
// ----------------------------------------------------------------------------

namespace AdapterSuite.ClientApi.Exceptions
{
    /// <summary>
    /// Error 700004 is thrown by the EventLogger constructor when the log is missing, after the
    /// source check has passed.
    /// </summary>
    class EventLogDoesNotExistException : ClientApiExceptionBase
    {

        private string _eventLog;
        public EventLogDoesNotExistException(string EventLog)
        {
            _eventLog = EventLog;
        }
        public override int Code
        {
            get { return 700004; }
        }

        public override string Message
        {
            get
            {
                // Names the log that was looked up, for example "AdapterSuite".
                return string.Format("Event log '{0}' does not exist.", _eventLog);
            }
        }
    }
}

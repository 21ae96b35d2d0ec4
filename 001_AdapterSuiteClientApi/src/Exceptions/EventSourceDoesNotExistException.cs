// ----------------------------------------------------------------------------
// Filename        : EventSourceDoesNotExistException.cs
// Namespace       : AdapterSuite.ClientApi.Exceptions
// Class Name      : EventSourceDoesNotExistException
// ----------------------------------------------------------------------------

namespace AdapterSuite.ClientApi.Exceptions
{
    /// <summary>
    /// Thrown by the EventLogger constructor when the "ClientApi" source is missing. When
    /// HandleError builds its own EventLogger, it catches this and appends the message to
    /// errorDescription.
    /// </summary>
    class EventSourceDoesNotExistException : ClientApiExceptionBase
    {

        private string _eventSource;
        public EventSourceDoesNotExistException(string EventSource)
        {
            // Source name kept only so the message can name it.
            _eventSource = EventSource;
        }
        public override int Code
        {
            get { return 700005; }
        }

        public override string Message
        {
            get
            {
                return string.Format("Event source '{0}' does not exist.", _eventSource);
            }
        }
    }
}

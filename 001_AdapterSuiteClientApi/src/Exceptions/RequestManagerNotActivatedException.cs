// ----------------------------------------------------------------------------
// Filename        : RequestManagerNotActivatedException.cs
// Namespace       : AdapterSuite.ClientApi.Exceptions
// Class Name      : RequestManagerNotActivatedException
// ----------------------------------------------------------------------------

namespace AdapterSuite.ClientApi.Exceptions
{
    /// <summary>
    /// Holds only a fixed code and message; no inner exception or state is captured.
    /// </summary>
    class RequestManagerNotActivatedException : ClientApiExceptionBase
    {

        public override int Code
        {
            // Passed out by ErrorHandler.HandleError as errorNumber, replacing the 799999 default.
            get { return 700007; }
        }

        public override string Message
        {
            get { return "The RequestManager is not activated."; }
        }

        public RequestManagerNotActivatedException() { }
    }
}

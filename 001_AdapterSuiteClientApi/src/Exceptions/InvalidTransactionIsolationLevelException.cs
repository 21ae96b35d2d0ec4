// ----------------------------------------------------------------------------
// Filename        : InvalidTransactionIsolationLevelException.cs
// Namespace       : AdapterSuite.ClientApi.Exceptions
// Class Name      : InvalidTransactionIsolationLevelException
// ----------------------------------------------------------------------------

namespace AdapterSuite.ClientApi.Exceptions
{
    /// <summary>
    /// Takes no arguments; the required isolation level appears only in the fixed message.
    /// </summary>
    class InvalidTransactionIsolationLevelException : ClientApiExceptionBase
    {
        public override int Code
        {
            // HandleError reports this as errorNumber in place of its 799999 default.
            get { return 700001; }
        }

        public override string Message
        {
            // Fixed text; nothing about the actual transaction or level is captured.
            get { return "A transaction was in scope but an isolation level of READ COMITTED was not specified."; }
        }

        public InvalidTransactionIsolationLevelException() { }
    }
}

// ----------------------------------------------------------------------------
// Filename        : ChannelFaultedException.cs
// Namespace       : AdapterSuite.ClientApi.Exceptions
// Class Name      : ChannelFaultedException
// ----------------------------------------------------------------------------

namespace AdapterSuite.ClientApi.Exceptions
{
    /// <summary>
    /// Carries no inner exception or other data; only the fixed code and message identify it.
    /// </summary>
    class ChannelFaultedException : ClientApiExceptionBase
    {
        public override int Code
        {
            // Reported as errorNumber when this exception reaches ErrorHandler.HandleError.
            get { return 700008; }
        }

        public override string Message
        {
            get { return "The channel to the Adapter Service faulted."; }
        }

        public ChannelFaultedException() { }
    }
}

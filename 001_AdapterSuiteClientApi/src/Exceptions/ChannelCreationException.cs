// ----------------------------------------------------------------------------
// Filename        : ChannelCreationException.cs
// Namespace       : AdapterSuite.ClientApi.Exceptions
// Class Name      : ChannelCreationException
// ----------------------------------------------------------------------------
using System;

namespace AdapterSuite.ClientApi.Exceptions
{
    /// <summary>
    /// Carries the underlying failure as its inner exception. The base constructor passes an empty
    /// message, so the Message override below supplies the text.
    /// </summary>
    class ChannelCreationException : ClientApiExceptionBase
    {
        public ChannelCreationException(Exception InnerException) :
            base(InnerException)
        {
        }

        public override int Code
        {
            // ErrorHandler.HandleError copies this value into the caller's errorNumber, replacing
            // its unknown-error default.
            get { return 700006; }
        }

        public override string Message
        {
            get
            {
                // The text is fixed. The event log entry follows it with the full exception text,
                // which holds the inner exception's details.
                return "An error occurred while creating a channel to the Adapter Service. Check the inner exception for details.";
            }
        }
    }
}

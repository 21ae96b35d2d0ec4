// ----------------------------------------------------------------------------
// Filename        : ClientApiExceptionBase.cs
// Namespace       : AdapterSuite.ClientApi.Exceptions
// Class Name      : ClientApiExceptionBase
//
// Description     : Base class for all ClientAPI exceptions
// ----------------------------------------------------------------------------
using System;

namespace AdapterSuite.ClientApi.Exceptions
{
    /// <summary>
    /// Every Client API exception carries a numeric Code that ErrorHandler reports as the error
    /// number instead of the unknown number.
    /// </summary>
    abstract class ClientApiExceptionBase : Exception
    {
        public abstract int Code { get; }

        public ClientApiExceptionBase() { }

        /// <summary>
        /// The message passed to the base is empty because each subclass overrides Message.
        /// </summary>
        public ClientApiExceptionBase(Exception InnerException)
            : base(string.Empty, InnerException)
        { }
    }
}

// ----------------------------------------------------------------------------
// Filename        : IRequestManagerEventHandlers.cs
// Namespace       : AdapterSuite.ClientApi
// Interface       : IRequestManagerEventHandlers
//
// Description     : This is an interface that acts as a type-safe list of events
//                   that can be subscribed to.
// ----------------------------------------------------------------------------
namespace AdapterSuite.ClientApi
{
    /// <summary>
    /// These events are the managed side of IRequestManagerEvents and use the same names.
    /// </summary>
    interface IRequestManagerEventHandlers
    {
        /// <summary>
        /// The names must match the event interface's methods for COM event binding.
        /// </summary>
        event EventHandler Responded;
        event EventHandler Outstanding;
    }
}

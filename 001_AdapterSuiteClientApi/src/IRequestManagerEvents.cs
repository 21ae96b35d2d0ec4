// ----------------------------------------------------------------------------
// Filename        : IRequestManagerEvents.cs
// Interface       : IRequestManagerEvents
//
// Description     : This is an interface that acts as a set of events published by the
//                   RequestManager.
// ----------------------------------------------------------------------------
using System.Runtime.InteropServices;

namespace AdapterSuite.ClientApi
{
    /// <summary>
    /// A parameterless delegate that matches the COM event methods below.
    /// </summary>
    public delegate void EventHandler();
}

/// <summary>
/// An IDispatch source interface, so COM clients receive events by DispId and not by name.
/// </summary>
[ComVisible(true)]
[Guid("10730ea3-a35d-46c4-97a2-5b150beebb57")]
[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
public interface IRequestManagerEvents
{
    /// <summary>
    /// DispIds are fixed so that existing COM sinks keep binding after a reorder.
    /// </summary>
    [DispId(1)]
    void Responded();

    [DispId(2)]
    void Outstanding();
}

/*
 * Message priority, written in lowercase into the transaction header.
 */
namespace Dravora.eDental.Application.Xml
{
    public enum MsgPriority
    {
        Normal,
        Immediate
    }
}

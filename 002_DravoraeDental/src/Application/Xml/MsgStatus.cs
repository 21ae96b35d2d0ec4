/*
 * Live or test status, written in lowercase into the transaction header.
 */
namespace Dravora.eDental.Application.Xml
{
    public enum MsgStatus
    {
        Live,
        Test
    }
}

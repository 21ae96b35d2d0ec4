/*
 * Builds the transaction header element that describes a given message body.
 */
using System.Xml.Linq;

namespace Dravora.eDental.Application.Xml
{
    public interface ITransactionHeaderBuilder
    {
        XElement Build(TransactionHeader header, XElement body);
    }
}

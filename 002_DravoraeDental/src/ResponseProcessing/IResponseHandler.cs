/*
 * Turns the root element of a response's XML into a Message.
 */
using System.Xml.Linq;
using Dravora.eDental.Application;

namespace Dravora.eDental.ResponseProcessing
{
    public interface IResponseHandler
    {
        Message GetJsonResponse(XElement root);
    }
}

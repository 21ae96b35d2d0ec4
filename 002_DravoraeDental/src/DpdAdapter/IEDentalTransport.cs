/*
 * Sends an XML request message over the eDental transport.
 */
using System;

namespace Dravora.eDental.DpdAdapter
{
    public interface IEDentalTransport
    {
        void SendRequest(String xmlMessage);
    }
}

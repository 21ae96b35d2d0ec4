/*
 * An XBuilder constructed with the eDental namespace constant and nothing more.
 */
using Dravora.eDental.Infrastructure;

namespace Dravora.eDental.Application.Xml
{
    public class EDentalXmlBuilder : XBuilder
    {
        public EDentalXmlBuilder() : base(EDentalConstants.Namespace)
        {
        }
    }
}

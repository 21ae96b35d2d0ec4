/*
 * Holds the namespace URI passed to the eDental XML builder.
 */
namespace Dravora.eDental.Application.Xml
{
    public static class EDentalConstants
    {
        public const string Namespace = "http://www.eps.nds.scot.nhs.uk";
    }
}

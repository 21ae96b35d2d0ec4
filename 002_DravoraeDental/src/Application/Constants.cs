/*
 * Supplies a fixed root URL through the IConstants interface.
 */
using Dravora.eDental.Application.Interfaces;

namespace Dravora.eDental.Application
{
    public class Constants : IConstants
    {
        public string SelriRioRootUrl => "http://vendor.example";
    }
}

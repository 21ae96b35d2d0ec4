/*
 * Supplies the root URL from which fee list and fee file requests are built.
 */
namespace Dravora.eDental.Application.Interfaces
{
    public interface IConstants
    {
        string SelriRioRootUrl { get; }
    }
}

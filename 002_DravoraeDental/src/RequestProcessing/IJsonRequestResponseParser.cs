/*
 * Parses JSON into a request or response of the named type.
 */
namespace Dravora.eDental.RequestProcessing
{
    public interface IJsonRequestResponseParser
    {
        JsonRequestResponse Parse(string json, string typeName);
    }
}

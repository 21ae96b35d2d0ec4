/*
 * Checks an XML string against a named XSD schema.
 */
namespace Dravora.eDental.Application.Xml
{
    public interface IXmlSchemaValidator
    {
        void Validate(string xml, string schemaName);
    }
}

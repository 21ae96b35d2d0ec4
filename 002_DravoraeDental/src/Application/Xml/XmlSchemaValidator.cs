/*
 * Validates XML strings against XSD files in an eDental/XmlSchemas folder found relative to the
 * working directory. Each Validate call adds the named schema to this instance's schema set,
 * parses the XML and validates it against the whole set.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;

namespace Dravora.eDental.Application.Xml
{
    public class XmlSchemaValidator : IXmlSchemaValidator
    {
        private readonly XmlSchemaSet schemas;

        public XmlSchemaValidator()
        {
            schemas = new XmlSchemaSet();
        }

        public void Validate(string xml, string schemaName)
        {
            LoadSchemaFile(schemaName);
            var doc = XDocument.Load(new StringReader(xml));
            // With no handler given, the first validation error throws an
            // XmlSchemaValidationException.
            doc.Validate(schemas, null);
        }

        private void LoadSchemaFile(string xsdPath)
        {
            try
            {
                GetSchemaDirectory();
                xsdPath = Path.Combine(schemaDirectory, xsdPath);
                schemas.Add(null, xsdPath);
            }
            catch (Exception ex)
            {
                // Any failure, including a missing schema folder, is rethrown as an
                // InvalidOperationException carrying the file path.
                throw new InvalidOperationException($"Error loading XSD file {xsdPath}.", ex);
            }
        }

        private static string schemaDirectory;

        private static void GetSchemaDirectory()
        {
            // The folder is looked up on every load, first under the working directory and then
            // one level up. The result is kept in a static field shared by all instances.
            schemaDirectory = Path.Combine("eDental", "XmlSchemas");
            if (Directory.Exists(schemaDirectory))
                return;

            schemaDirectory = Path.Combine("..", schemaDirectory);
            if (!Directory.Exists(schemaDirectory))
            {
                var firstGuess = Path.GetFullPath(Path.Combine("eDental", "XmlSchemas"));
                var secondGuess = Path.GetFullPath(schemaDirectory);
                throw new DirectoryNotFoundException($"eDental XML schema directory (either {firstGuess} or {secondGuess}) not found.");
            }
        }
    }
}

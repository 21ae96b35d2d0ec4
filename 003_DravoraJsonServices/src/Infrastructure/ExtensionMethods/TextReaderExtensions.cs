/*
 * Returns the next non-empty line; whitespace-only lines count as non-empty, and null is returned
 * at end of input because null differs from string.Empty.
 */
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using JsonException = Dravora.JsonServices.Exceptions.JsonException;

namespace Dravora.JsonServices.Infrastructure.ExtensionMethods
{
    public static class TextReaderExtensions
    {
        public static string ReadNonEmptyLine(this TextReader reader)
        {
            string line;
            while((line = reader.ReadLine()) == string.Empty)
            {
            }
            return line;
        }
    }
}

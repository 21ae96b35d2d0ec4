/*
 * Builds Address elements from either a newline-separated string or a sequence of lines.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Dravora.eDental.Infrastructure;
using Dravora.eDental.Infrastructure.ExtensionMethods;
using StringSplitOptions = Dravora.eDental.Infrastructure.ExtensionMethods.StringSplitOptions;

namespace Dravora.eDental.Application.Xml
{
    public static class XBuilderExtensions
    {
        public static XElement Address(this XBuilder x, string addressLines, string postcode)
        {
            // Splits the string with the RemoveEmptyLines option and passes the lines to the
            // sequence overload.
            return Address(x, addressLines.SplitIntoLines(StringSplitOptions.RemoveEmptyLines), postcode);
        }

        public static XElement Address(this XBuilder x, IEnumerable<string> addressLines, string postcode)
        {
            var addressLineElements = addressLines
                .Select(s => x.Element("AddressLine", s))
                .Cast<object>()
                .ToArray();

            // The AddressLines element is left out when there are no lines, while PostCode is
            // always passed in.
            return x.Element("Address",
                addressLineElements.Length == 0 ? null : x.Element("AddressLines", addressLineElements),
                x.Element("PostCode", postcode));
        }
    }
}

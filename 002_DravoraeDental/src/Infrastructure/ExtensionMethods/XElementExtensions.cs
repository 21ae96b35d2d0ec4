/*
 * Reads typed values from XML elements and attributes. The null-tolerant helpers return an empty
 * string, DateTime.MinValue or 0 for a missing element, while AsBool, AsInteger and AsDouble
 * expect a non-null element. The Delphi variants parse the element text as a date, optionally
 * convert it to local time, and pass it to the day-count conversions in DateTimeExtensions.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace Dravora.eDental.Infrastructure.ExtensionMethods
{
    public static class XElementExtensions
    {
        public static XAttribute RequiredAttribute(this XElement xElement, XName name)
        {
            var a = xElement.Attribute(name);
            if (a == null)
                throw new ArgumentException(string.Format("Required attribute {0} is missing.", name.LocalName));

            return a;
        }

        public static XElement Descendant(this XElement xElement, XName name)
        {
            // Single throws if there are no matches or several at any depth. SingleOrDefault below
            // returns null when there are none but still throws when there are several.
            return xElement.Descendants(name).Single();
        }

        public static XElement DescendantOrDefault(this XElement xElement, XName name)
        {
            return xElement.Descendants(name).SingleOrDefault();
        }

        public static string ValueOrDefault(this XElement xElement)
        {
            return xElement == null ? string.Empty : xElement.Value;
        }

        public static DateTime AsDateTime(this XElement xElement)
        {
            if (xElement == null)
                return DateTime.MinValue;

            return DateTime.Parse(xElement.Value);
        }

        public static DateTime AsLocalDateTime(this XElement xElement)
        {
            // ToLocalTime treats a parse result of unspecified kind as UTC.
            return xElement == null ? DateTime.MinValue : xElement.AsDateTime().ToLocalTime();
        }

        public static double AsDelphiDateTime(this XElement xElement)
        {
            // The 0 returned for a missing element is the same day count as zeroDate itself.
            return xElement == null ? 0 : xElement.AsDateTime().ToDelphiDateTime();
        }

        public static int AsDelphiDate(this XElement xElement)
        {
            return xElement == null ? 0 : xElement.AsDateTime().ToDelphiDate();
        }

        public static double AsDelphiLocalDateTime(this XElement xElement)
        {
            return xElement == null ? 0 : xElement.AsLocalDateTime().ToDelphiDateTime();
        }

        public static int AsDelphiLocalDate(this XElement xElement)
        {
            return xElement == null ? 0 : xElement.AsLocalDateTime().ToDelphiDate();
        }

        public static bool AsBool(this XElement xElement)
        {
            // Only text equal to "True", in any letter case, gives true; "1", blank text or
            // anything else gives false.
            return string.Equals(xElement.Value, bool.TrueString,
                StringComparison.InvariantCultureIgnoreCase);
        }

        public static int AsInteger(this XElement xElement)
        {
            // int.Parse and double.Parse use the current culture and throw on blank or malformed
            // text.
            return int.Parse(xElement.Value);
        }

        public static double AsDouble(this XElement xElement)
        {
            return double.Parse(xElement.Value);
        }
    }
}

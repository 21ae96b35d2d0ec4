/*
 * Reads a named property from a JSON object as a string and converts it to a date, a
 * case-insensitive enum value or a Guid.
 */
using System;
using Newtonsoft.Json.Linq;

namespace Dravora.eDental.Infrastructure.ExtensionMethods
{
    public static class JObjectExtensions
    {
        public static string GetString(this JObject obj, string propertyName)
        {
            // A missing property or a JSON null gives null, and the helpers below then throw when
            // they parse it.
            return (string)obj[propertyName];
        }

        public static DateTime GetDateTime(this JObject obj, string propertyName)
        {
            string s = obj.GetString(propertyName);
            // DateTime.Parse uses the current culture and throws on text it cannot read.
            return DateTime.Parse(s);
        }

        public static T GetEnum<T>(this JObject obj, string propertyName)
            where T : struct
        {
            string s = obj.GetString(propertyName);
            return (T)Enum.Parse(typeof(T), s, true);
        }

        public static Guid GetGuid(this JObject obj, string propertyName)
        {
            string s = obj.GetString(propertyName);
            return new Guid(s);
        }
    }
}

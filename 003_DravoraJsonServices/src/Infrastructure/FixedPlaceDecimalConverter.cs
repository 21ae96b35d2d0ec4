/*
 * Serializes decimals as raw JSON numbers with exactly two places in invariant culture, so 12.5m
 * is written 12.50, and reads them back by turning the token value into invariant text and parsing
 * that.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace Dravora.JsonServices.Infrastructure
{
    public class FixedPlaceDecimalConverter : JsonConverter<decimal>
    {
        public override void WriteJson(JsonWriter writer, decimal value, JsonSerializer serializer)
        {
            writer.WriteRawValue(value.ToString("0.00", CultureInfo.InvariantCulture));
        }

        public override decimal ReadJson(JsonReader reader, Type objectType, decimal existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            return decimal.Parse(Convert.ToString(reader.Value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
        }
    }
}

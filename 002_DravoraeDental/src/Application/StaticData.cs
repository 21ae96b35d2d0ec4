/*
 * Holds site details read from a JSON string and checks that key fields are present. Parse
 * deserializes with unknown JSON members treated as errors, so every property in the input must
 * match one defined here. Setting Address splits it into trimmed, non-blank lines, takes the last
 * line as Postcode and keeps the rest as AddressLines. Validate then requires SiteId, PracticeName
 * and that derived Postcode.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Dravora.eDental.Application
{
    public class StaticData
    {
        private string address;
        private readonly List<string> addressLines;

        public StaticData()
        {
            addressLines = new List<string>();
        }

        public static StaticData Parse(string staticJson)
        {
            return JsonConvert.DeserializeObject<StaticData>(staticJson, new JsonSerializerSettings
            {
                MissingMemberHandling = MissingMemberHandling.Error
            });
        }

        public string SiteId { get; set; }
        public string PracticeName { get; set; }

        public string DravoraCommonAppDataPath { get; set; }

        public string Address
        {
            get { return address; }
            // The setter stores the raw text and rebuilds the lines and postcode, while the getter
            // returns the original text, not the lines.
            set { SplitAddress(value); }
        }

        public IEnumerable<string> AddressLines
        {
            get { return addressLines; }
        }

        private void SplitAddress(string value)
        {
            address = value;

            // Clearing first makes a second assignment replace the earlier lines instead of adding
            // to them.
            addressLines.Clear();

            // A null value makes the StringReader constructor throw ArgumentNullException.
            using (var sr = new System.IO.StringReader(value))
            {
                string line;

                while ((line = sr.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line.Length > 0) addressLines.Add(line);
                }
            }

            // Example: "Clinic\n Line A \n\nPC1" gives the lines Clinic and Line A and the
            // postcode PC1. A one-line address leaves no lines, only a postcode. All-blank input
            // leaves Postcode as it was.
            if (addressLines.Count > 0)
            {
                int postcodeIndex = addressLines.Count - 1;
                Postcode = addressLines[postcodeIndex];
                addressLines.RemoveAt(postcodeIndex);
            }
        }

        public string Postcode { get; private set; }
        public string TelephoneNumber { get; set; }

        public override string ToString()
        {
            return string.Format("Site {0}, {1}, {2}, {3}",
                                 SiteId, PracticeName, Address, TelephoneNumber);
        }

        public void Validate()
        {
            ValidateString(SiteId, "Site ID");
            ValidateString(PracticeName, "Practice name");
            // In this class Postcode is set only by the Address setter, so a missing or blank
            // Address fails here.
            ValidateString(Postcode, "Postcode");
        }

        private static void ValidateString(string s, string fieldName)
        {
            if (string.IsNullOrWhiteSpace(s))
                throw new System.InvalidOperationException(fieldName + " is missing.");
        }
    }
}

using System.IO;
using Newtonsoft.Json;

namespace Dravora.JsonServices.Application.InversionOfControl
{
    public class ServiceSettings
    {
        public string AppDataPath { get; set; }

        public string GetFeeScalesDirectory()
        {
            // With AppDataPath "C:\Data", this gives "C:\Data\FeeScales" and the fee information
            // folder "C:\Data\FeeScales\FeeInformation".
            return Path.Combine(AppDataPath, "FeeScales");
        }

        public string GetFeeInformationDirectory()
        {
            return Path.Combine(GetFeeScalesDirectory(), "FeeInformation");
        }

        /// <summary>
        /// CreateDirectory also creates missing parent folders and does nothing if the folder
        /// already exists.
        /// </summary>
        public void ForceDirectories()
        {
            // Force the FeeScales and FeeInformation directories.
            Directory.CreateDirectory(GetFeeInformationDirectory());
        }

        public static ServiceSettings Parse(string jsonServiceSettings)
        {
            // Unknown properties in the settings JSON throw instead of being ignored.
            var settings = new JsonSerializerSettings {MissingMemberHandling = MissingMemberHandling.Error};
            return JsonConvert.DeserializeObject<ServiceSettings>(jsonServiceSettings, settings);
        }
    }
}

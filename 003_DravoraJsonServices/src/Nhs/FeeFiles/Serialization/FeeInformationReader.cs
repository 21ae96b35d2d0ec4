/*
 * Reads fee information from text by constructing FeeInformation, which parses the whole input
 * before returning.
 */
using System.IO;
using Dravora.JsonServices.Nhs.FeeCalculation;
using Dravora.JsonServices.Nhs.FeeFiles.Interfaces;

namespace Dravora.JsonServices.Nhs.FeeFiles.Serialization
{
    public class FeeInformationReader : Reader<IFeeInformation>
    {
        public override IFeeInformation Read(TextReader reader)
        {
            return new FeeInformation(reader);
        }
    }
}

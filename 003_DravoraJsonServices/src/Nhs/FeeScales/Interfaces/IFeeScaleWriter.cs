using System.IO;

namespace Dravora.JsonServices.Nhs.FeeScales.Interfaces
{
    public interface IFeeScaleWriter
    {
        /// <summary>
        /// Writes a scale to a TextWriter supplied by the caller.
        /// </summary>
        void Write(TextWriter writer, IFeeScale feeScale);
    }
}

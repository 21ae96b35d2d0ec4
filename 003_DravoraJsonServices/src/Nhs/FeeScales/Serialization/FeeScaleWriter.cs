/*
 * Writes a fee scale in the text form that FeeScaleReader parses: the parameters line first, then
 * one line per fee code, made of a type letter, a colon and the code's own serialization.
 */
using System.Collections.Generic;
using System.IO;
using Dravora.JsonServices.Nhs.FeeScales.Interfaces;

namespace Dravora.JsonServices.Nhs.FeeScales.Serialization
{
    /// <summary>Writes fee scales to a serialized form.</summary>
    public class FeeScaleWriter : IFeeScaleWriter
    {
        #region Implements IFeeScaleWriter

        /// <summary>Writes a single instance of <see cref="IFeeScale" />.</summary>
        /// <param name="writer">The text writer.</param>
        /// <param name="feeScale">The fee scale.</param>
        public void Write(TextWriter writer, IFeeScale feeScale)
        {
            writer.WriteLine(feeScale.Parameters.ToString());
            Write(writer, feeScale.FeeCodes);
        }

        private static void Write(TextWriter writer, IEnumerable<IFeeCode> feeCodes)
        {
            foreach (var feeCode in feeCodes)
                Write(writer, feeCode);
        }

        private static void Write(TextWriter writer, IFeeCode feeCode)
        {
            writer.Write(GetFeeCodeType(feeCode));
            writer.Write(':');
            writer.WriteLine(feeCode.Serialize());
        }

        private static char GetFeeCodeType(IFeeCode feeCode)
        {
            return feeCode.GetType().Name[0];
        }
        #endregion
    }
}

/*
 * Parses a fee scale from text. The first non-empty line holds the scale parameters, and each
 * later line is one fee code, until the reader returns a null line. Each code line starts with a
 * type letter and a colon, which together choose the fee code class that parses the rest.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dravora.JsonServices.Infrastructure.ExtensionMethods;
using Dravora.JsonServices.Nhs.FeeFiles.Serialization;
using Dravora.JsonServices.Nhs.FeeScales.Interfaces;

namespace Dravora.JsonServices.Nhs.FeeScales.Serialization
{
    /// <summary>Fee scale reader.</summary>
    public class FeeScaleReader : Reader<IFeeScale>
    {
        #region Implements Reader<T>

        /// <summary>
        /// Reads a single instance of <see cref="IFeeScale" /> from the given <see cref="TextReader" />.
        /// </summary>
        public override IFeeScale Read(TextReader reader)
        {
            var parameters = ReadParameters(reader);
            var list = new List<IFeeCode>();
            for (;;)
            {
                var line = reader.ReadNonEmptyLine();
                if (line == null)
                    break;
                list.Add(ReadFeeCode(line));
            }
            return new FeeScale(parameters, list);
        }

        #endregion

        #region Private helpers

        private static FeeScaleParameters ReadParameters(TextReader reader)
        {
            var line = reader.ReadNonEmptyLine();
            return FeeScaleParameters.Parse(line);
        }

        private static IFeeCode ReadFeeCode(string line)
        {
            if (line.Length < 2)
                throw new ArgumentException($"Line '{line}' must contain at least 2 characters but has {line.Length}.");
            // For example, "m:..." passes this check, and the letter is upper-cased below, so it
            // selects MultiplierFeeCode.
            if (line[1] != ':')
                throw new ArgumentException($"Expected ':' in second position of line '{line}'.");
            // The remainder leaves out the type letter and colon, so each code class sees only its
            // own fields.
            var remainder = line.Substring(2);
            var typeChar = Char.ToUpperInvariant(line[0]);
            switch (typeChar)
            {
                case 'M':
                    return new MultiplierFeeCode(remainder);
                case 'S':
                    return new SteppedFeeCode(remainder);
                case 'I':
                    return new IrregularFeeCode(remainder);
                default:
                    // A letter other than M, S or I, in either case, aborts the whole read.
                    throw new ArgumentException($"Unknown fee code type '{typeChar}'.");
            }
        }
        #endregion
    }
}

/*
 * Holds the flag word for each fee code and answers lookups by exact code, with fallbacks. The
 * flags are read from text lines of the form code,hex-flags. Codes are matched case-insensitively
 * and are left-padded with zeros to four characters on loading. Both GetFlags overloads throw if
 * nothing was loaded, and return None when no key matches.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Dravora.JsonServices.Nhs.FeeFiles.Interfaces;

namespace Dravora.JsonServices.Nhs.FeeCalculation
{
    public class FeeInformation : IFeeInformation
    {
        private readonly Dictionary<string, FeeFlags> flags;

        public FeeInformation(TextReader input)
        {
            flags = new Dictionary<string, FeeFlags>(StringComparer.InvariantCultureIgnoreCase);
            Load(input);
        }

        public FeeFlags GetFlags(string feeCode)
        {
            Validate();
            // Falls back to the first four characters of a longer code, so 123456 is looked up as
            // 1234. Codes of four characters or fewer get None.
            return TryGetExactCode(feeCode, out var x) ? x : TryGetFourDigitCodeFromLongerCode(feeCode);
        }

        private FeeFlags TryGetFourDigitCodeFromLongerCode(string feeCode)
        {
            const int minimumCodeLength = 4;
            if (feeCode.Length <= minimumCodeLength)
                return FeeFlags.None;
            feeCode = feeCode.Substring(0, 4);
            return TryGetExactCode(feeCode);
        }

        private FeeFlags TryGetExactCode(string feeCode)
        {
            return TryGetExactCode(feeCode, out var x) ? x : FeeFlags.None;
        }

        public FeeFlags GetFlags(string feeCode, int count)
        {
            Validate();
            // This overload's fallback appends the count as two digits instead, so 1234 with count
            // 3 tries 123403.
            return TryGetExactCode(feeCode, out var x)
                ? x
                : TryGetCodePlusCount(feeCode, count, out x) ? x : FeeFlags.None;
        }

        private bool TryGetExactCode(string feeCode, out FeeFlags f)
        {
            return flags.TryGetValue(feeCode, out f);
        }

        private bool TryGetCodePlusCount(string feeCode, int count, out FeeFlags f)
        {
            var codeWithCount = $"{feeCode}{count:00}";
            return flags.TryGetValue(codeWithCount, out f);
        }

        private void Validate()
        {
            if (flags.Count == 0)
                throw new InvalidOperationException("Fee flags have not been loaded.");
        }

        private void Load(TextReader input)
        {
            flags.Clear();

            string line;
            int lineNumber = 0;
            while ((line = input.ReadLine()) != null)
            {
                lineNumber++;
                var parts = line.Split(new[] { ',' });
                if (parts.Length != 2)
                    throw new InvalidDataException($"Fee information invalid at line {lineNumber}. \"{line}\" is should have two fields but has {parts.Length}.");
                var key = parts[0].Trim().PadLeft(4, '0');
                // HexNumber allows surrounding whitespace but no 0x prefix; a field that is not
                // hex throws FormatException.
                var value = int.Parse(parts[1], NumberStyles.HexNumber);
                // A duplicate key, including one that differs only in case or padding, makes Add
                // throw ArgumentException.
                flags.Add(key, (FeeFlags)(short)value);
            }
        }
    }
}

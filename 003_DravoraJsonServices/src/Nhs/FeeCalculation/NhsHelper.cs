/*
 * Splits a six-digit discretionary code into a four-digit code and a count taken from its last two
 * digits.
 */
using System;
using Dravora.JsonServices.Exceptions;
using Dravora.JsonServices.Infrastructure.ExtensionMethods;
using Dravora.JsonServices.Nhs.FeeCalculation.Interfaces;
using Dravora.JsonServices.Nhs.FeeCalculation.Rules;
using Dravora.JsonServices.Nhs.FeeFiles;
using Dravora.JsonServices.Nhs.FeeScales;
using Dravora.JsonServices.Nhs.FeeScales.Interfaces;

namespace Dravora.JsonServices.Nhs.FeeCalculation
{
    public static class NhsHelper
    {
        public static void CheckDiscretionaryCodeAndCount(ref string code, ref int count, Action<string> errorAction)
        {
            if (errorAction == null) throw new ArgumentNullException(nameof(errorAction));

            // Codes not made of exactly six digits are left untouched.
            if (code.Length != 6 || !code.IsOnlyDigits()) return;

            if (count != 1) errorAction($"A count of {count} with 6-digit discretionary code {code} is invalid. Only a count of 1 is valid");
            // The count is overwritten even after an error: 142103 with count 2 reports an error,
            // then becomes code 1421, count 3.
            count = int.Parse(code.Substring(4, 2));
            code = code.Substring(0, 4);
        }
    }
}

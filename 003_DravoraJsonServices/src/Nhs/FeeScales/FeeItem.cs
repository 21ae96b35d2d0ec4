/*
 * Holds one NHS fee-scale entry as an immutable value: a four-digit code, a count, a description
 * and the dentist and patient amounts. It can be built directly, or from a six-digit code whose
 * last two digits give the count. That six-digit code is checked and split before the main
 * constructor stores anything. Equality and hashing use all five values, so entries with the same
 * data match as keys.
 */
using System;
using Dravora.JsonServices.Infrastructure.ExtensionMethods;
using Dravora.JsonServices.Nhs.FeeCalculation;

namespace Dravora.JsonServices.Nhs.FeeScales
{
    public class FeeItem : IEquatable<FeeItem>
    {
        public FeeItem(string fourDigitCode, int count, string description, decimal dentist, decimal patient)
        {
            FourDigitCode = fourDigitCode;
            Count = count;
            Description = description;
            Dentist = dentist;
            Patient = patient;
        }

        /// <summary>
        /// The six-digit string splits into four code digits and a two-digit count, so "012302"
        /// gives code "0123" and count 2.
        /// </summary>
        public FeeItem(string sixDigitCode, string description, decimal dentist, decimal patient)
            : this(ExtractCode(sixDigitCode), ExtractCount(sixDigitCode), description, dentist, patient)
        {
        }

        private static string ExtractCode(string sixDigitCode)
        {
            ValidateSixDigitCode(sixDigitCode);
            return sixDigitCode.Substring(0, 4);
        }

        /// <summary>
        /// Throws ArgumentNullException both for blank input and for input that is not exactly six
        /// digits.
        /// </summary>
        private static void ValidateSixDigitCode(string sixDigitCode)
        {
            if (string.IsNullOrWhiteSpace(sixDigitCode))
                throw new ArgumentNullException("sixDigitCode", "Six digit fee code must be supplied.");

            if (sixDigitCode.Length != 6 || !sixDigitCode.IsOnlyDigits())
                throw new ArgumentNullException("sixDigitCode", "Full NHS fee code must be exactly 6 numeric digits.");
        }

        private static int ExtractCount(string sixDigitCode)
        {
            ValidateSixDigitCode(sixDigitCode);
            return int.Parse(sixDigitCode.Substring(4, 2));
        }

        public override string ToString()
        {
            return $"{FourDigitCode}, {Count}, {Description}, {Dentist:C}, {Patient:C}";
        }

        public bool Equals(FeeItem other)
        {
            if (ReferenceEquals(null, other)) return false;
            return string.Equals(FourDigitCode, other.FourDigitCode) && Count == other.Count &&
                string.Equals(Description, other.Description) && Dentist == other.Dentist && Patient == other.Patient;
        }

        /// <summary>
        /// Needs the exact same runtime type, so a subclass instance never equals a base FeeItem
        /// holding the same values.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            return obj.GetType() == GetType() && Equals((FeeItem)obj);
        }

        /// <summary>
        /// Mixes the same five values that Equals compares, so equal items get equal hashes;
        /// unchecked lets the multiplication wrap instead of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked {
                var hashCode = FourDigitCode?.GetHashCode() ?? 0;
                hashCode = (hashCode * 397) ^ Count;
                hashCode = (hashCode * 397) ^ (Description?.GetHashCode() ?? 0);
                hashCode = (hashCode * 397) ^ Dentist.GetHashCode();
                hashCode = (hashCode * 397) ^ Patient.GetHashCode();
                return hashCode;
            }
        }

        public string FourDigitCode { get; }

        public int Count { get; }

        public string Description { get; }

        public decimal Dentist { get; }

        public decimal Patient { get; }

        /// <summary>
        /// Builds a new Fee from the two stored amounts on each read.
        /// </summary>
        public Fee Fee => new Fee(Dentist, Patient);
    }
}

using System;
using System.Globalization;
using System.Linq;

namespace Dravora.JsonServices.Nhs.FeeScales.Interfaces
{
    /// <summary>Fee scale information from a file header.</summary>
    public class FeeScaleParameters : IEquatable<FeeScaleParameters>
    {
        /// <summary>Constructor.</summary>
        /// <param name="date">The fee scale date.</param>
        /// <param name="maximumPatientCharge">The maximum patient charge.</param>
        /// <param name="priorApprovalLimit">The prior approval limit.</param>
        public FeeScaleParameters(DateTime date, decimal maximumPatientCharge, decimal priorApprovalLimit)
        {
            Date = date;
            MaximumPatientCharge = maximumPatientCharge;
            PriorApprovalLimit = priorApprovalLimit;
        }

        /// <summary>Parses a string.</summary>
        /// <param name="s">The string.</param>
        public static FeeScaleParameters Parse(string s)
        {
            // Fields are trimmed, so spaces after commas are accepted.
            var fields = s.Split(',').Select(x => x.Trim()).ToArray();
            if (fields.Length != 3)
                throw new ArgumentException($"Fee scale requires 3 fields in its parameter line but has {fields.Length}.");
            // Parsed with the invariant culture; the written form uses yyyy-MM-dd and fixed decimals.
            return new FeeScaleParameters(DateTime.Parse(fields[0], CultureInfo.InvariantCulture), decimal.Parse(fields[1], CultureInfo.InvariantCulture), decimal.Parse(fields[2], CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The date that applies to the fee scale.
        /// The scale used for a course with a given acceptance date is the fee scale bearing the latest
        /// date that is not after the course's acceptance date.
        /// </summary>
        public DateTime Date { get; }

        /// <summary>
        /// The maximum patient charge.
        /// </summary>
        public decimal MaximumPatientCharge { get; }

        /// <summary>
        /// The prior approval limit.
        /// </summary>
        public decimal PriorApprovalLimit { get; }

        #region Equality members

        /// <summary>Determines whether the specified object is equal to the current object.</summary>
        public bool Equals(FeeScaleParameters other)
        {
            // Date equality includes time of day.
            return other != null && (Date.Equals(other.Date) && MaximumPatientCharge == other.MaximumPatientCharge && PriorApprovalLimit == other.PriorApprovalLimit); 
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Exact type comparison keeps equality symmetric with subclasses.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((FeeScaleParameters) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = Date.GetHashCode();
                // Multiplying by an odd prime before xor reduces collisions; unchecked lets it
                // overflow.
                hashCode = (hashCode*397) ^ MaximumPatientCharge.GetHashCode();
                hashCode = (hashCode*397) ^ PriorApprovalLimit.GetHashCode();
                return hashCode;
            }
        }
        #endregion

        /// <summary>Returns a string that represents the current object.</summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // Writes the three header fields in the order Parse reads them.
            return FormattableString.Invariant($"{Date:yyyy-MM-dd},{MaximumPatientCharge:0.00},{PriorApprovalLimit:0.00}");
        }

    }
}

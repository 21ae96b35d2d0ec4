using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Dravora.JsonServices.Nhs.FeeScales.Interfaces;

namespace Dravora.JsonServices.Nhs.FeeScales
{
    /// <summary>A fee code where several instances are permitted but the fee increases for each separate performance.</summary>
    public class MultiplierFeeCode : FeeCode, IFeeCode
    {
        /// <summary>Constructor</summary>
        /// <param name="code">The fee code</param>
        /// <param name="maxCount">The maximum number of times the code can be claimed per course maintained.</param>
        /// <param name="description">The description.</param>
        /// <param name="dentist">The fee incurred by the dentist for a single instance based on patient age.</param>
        /// <param name="patient">The fee incurred by the patient for a single instance based on patient age.</param>
        public MultiplierFeeCode(string code, int maxCount, string description, decimal dentist, decimal patient) : base(code, maxCount, description)
        {
            // The per-instance fees; the fee for n claims is n times these, so 3 claims at 10.00
            // gives 30.00.
            this.dentist = dentist;
            this.patient = patient;
        }

        /// <summary>Constructor</summary>
        /// <param name="code">The fee code</param>
        /// <param name="feeItems">The fee items</param>
        public MultiplierFeeCode(string code, IList<FeeItem> feeItems) : this(code, feeItems.Count, feeItems[0])
        {
        }

        /// <summary>
        /// Takes count and prices from the first item only, so later items are assumed to follow
        /// the multiplier rule; an empty list throws when indexing the first item.
        /// </summary>
        private MultiplierFeeCode(string code, int count, FeeItem first) : this(code, count, first.Description, first.Dentist, first.Patient)
        {
        }

        /// <summary>Reads and initializes a fee code from a serialized string.</summary>
        /// <param name="serialized">The serialized fee code.</param>
        public MultiplierFeeCode(string serialized)
        {
            string[] fields;
            string description;
            SplitIntoFieldsAndDescription(serialized, out fields, out description);
            Code = CodeFromString(fields[0]);
            // The code field is read before the field count is checked, so a wrong count still
            // fails with the code already parsed.
            if (fields.Length != NumberFieldsInSerializedLine)
                throw new ArgumentException($"Serialization input should have {NumberFieldsInSerializedLine} comma-separated fields but has {fields.Length}.");
            // Parsing uses the invariant culture, matching the 0.## format used by Serialize.
            MaxCount = Int32.Parse(fields[1]);
            dentist = Decimal.Parse(fields[2], CultureInfo.InvariantCulture);
            patient = Decimal.Parse(fields[3], CultureInfo.InvariantCulture);
            Description = description;
        }

        private const int NumberFieldsInSerializedLine = 4;
        private readonly decimal dentist;
        private readonly decimal patient;

        #region Implements FeeCode

        /// <summary>Returns an enumerator that iterates through the collection.</summary>
        /// <returns>An enumerator that can be used to iterate through the collection.</returns>
        public override IEnumerator<FeeItem> GetEnumerator()
        {
            // Running totals give cumulative fees: with 5.00 per instance the items are 5.00,
            // 10.00, 15.00 up to MaxCount.
            var nextDentist = dentist;
            var nextPatient = patient;
            for (var count = 1; count <= MaxCount; count++)
            {
                yield return new FeeItem(Code, count, Description, nextDentist, nextPatient);
                nextDentist += dentist;
                nextPatient += patient;
            }
        }

        /// <summary>Attempts to get a fee item from this code.</summary>
        /// <param name="count">The number of instances claimed.</param>
        /// <param name="errorAction">The action to call if validation fails.</param>
        /// <returns>The fee items or null if the count is invalid.</returns>
        public FeeItem TryGetFeeItem(int count, Action<string> errorAction)
        {
            // Fees scale linearly with count, giving the same totals the enumerator yields for
            // that position.
            return ValidateCount(count, errorAction) ? new FeeItem(Code, count, Description, dentist * count, patient * count) : null;
        }

        /// <summary>Serializes the code.</summary>
        /// <returns>The code serialized as a string.</returns>
        public string Serialize()
        {
            // The 0.## format drops trailing zeros, so 12.50 is written as 12.5; the description
            // follows the pipe so it may contain commas.
            return FormattableString.Invariant($"{Code},{MaxCount},{dentist:0.##},{patient:0.##}|{Description}");
        }

        /// <summary>Iterates each price in the code passing it as a parameter to the given action.</summary>
        /// <param name="action">The action.</param>
        public void IteratePrices(Action<FeeUnitPrice> action)
        {
            // Only the single-instance price is reported, not the multiplied totals.
            action(new FeeUnitPrice { Code = Code, Description = Description, Dentist = dentist, Patient = patient });
        }

        #endregion

        #region Overrides of FeeCode

        /// <summary>Returns a string that represents the current object.</summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            return $"{Code}, {MaxCount}, {dentist:C}, {patient:C}, {Description}";
        }

        #endregion
    }
}

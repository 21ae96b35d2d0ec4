using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Dravora.JsonServices.Nhs.FeeScales.Interfaces;

namespace Dravora.JsonServices.Nhs.FeeScales
{
    /// <summary>A fee code where several instances are permitted and the fee increases in discrete steps after a certain instance is exceeded.</summary>
    /// <seealso cref="FeeCode" />
    public class SteppedFeeCode : FeeCode, IFeeCode
    {
        /// <summary>Constructor</summary>
        /// <param name="code">The fee code</param>
        /// <param name="description">The description</param>
        /// <param name="steps">The steps that define the fee code claimable and the fee structure.</param>
        public SteppedFeeCode(string code, string description, params Step[] steps) : base(code, CountCodes(steps), description)
        {
            // Step order defines which claim positions each price covers.
            this.steps = steps;
        }

        private SteppedFeeCode(Deserializer deserializer) : this(deserializer.Code, deserializer.Description, deserializer.Steps)
        {
        }

        /// <summary>Constructor</summary>
        /// <param name="code">The fee code.</param>
        /// <param name="feeItems">The fee items built up from serialization.</param>
        public SteppedFeeCode(string code, IList<FeeItem> feeItems) : this(code, feeItems[0].Description, GetSteps(feeItems))
        {
        }

        /// <summary>Reads and initializes a fee code from a serialized string.</summary>
        /// <param name="serialized">The serialized fee code.</param>
        public SteppedFeeCode(string serialized) : this(new Deserializer(serialized))
        {
        }

        private readonly Step[] steps;

        private static int CountCodes(IEnumerable<Step> steps)
        {
            // The maximum claim count is the total of all step counts, e.g. steps of 2 and 3 allow
            // 5 claims.
            return steps.Sum(x => x.Count);
        }

        #region Implements FeeCode

        /// <summary>Returns an enumerator that iterates through the collection.</summary>
        /// <returns>An enumerator that can be used to iterate through the collection.</returns>
        public override IEnumerator<FeeItem> GetEnumerator()
        {
            // Claim positions are numbered from 1 across all steps.
            var count = 1;
            foreach (var step in steps)
            {
                for (var i = 0; i < step.Count; i++)
                    yield return new FeeItem(Code, count++, Description, step.Dentist, step.Patient);
            }
        }

        /// <summary>Attempts to get a fee item from this code.</summary>
        /// <param name="count">The number of instances claimed.</param>
        /// <param name="errorAction">The action to call if validation fails.</param>
        /// <returns>The fee items or null if the count is invalid.</returns>
        public FeeItem TryGetFeeItem(int count, Action<string> errorAction)
        {
            var step = GetStep(count, errorAction);
            return step == null ? null : new FeeItem(Code, count, Description, step.Dentist, step.Patient);
        }

        /// <summary>Serializes the code.</summary>
        /// <returns>The code serialized as a string.</returns>
        public string Serialize()
        {
            var stringBuilder = new StringBuilder();
            // The step count is written so the reader can check the field total.
            stringBuilder.Append($"{Code},{steps.Length}");
            foreach (var step in steps)
                stringBuilder.Append(FormattableString.Invariant($",{step.Count},{step.Dentist:0.##},{step.Patient:0.##}"));
            stringBuilder.Append('|');
            stringBuilder.Append(Description);
            return stringBuilder.ToString();
        }

        /// <summary>Iterates each price in the code passing it as a parameter to the given action.</summary>
        /// <param name="action">The action.</param>
        public void IteratePrices(Action<FeeUnitPrice> action)
        {
            var position = 1;
            foreach (var step in steps)
            {
                action(new FeeUnitPrice { Code = $"{Code} ({GetStepRange(position, step)})", Description = Description, Dentist = step.Dentist, Patient = step.Patient });
                // Advances to the first position of the next step, e.g. steps of 2 then 3 give
                // ranges 1-2 and 3-5.
                position += step.Count;
            }
        }

        private static string GetStepRange(int n, Step step)
        {
            // A single-position step shows just its number, otherwise an inclusive range.
            return step.Count == 1 ? n.ToString() : $"{n}-{n + step.Count - 1}";
        }

        private static Step[] GetSteps(IEnumerable<FeeItem> feeItems)
        {
            // Each run of consecutive items with the same dentist and patient fees is one step, so
            // the steps keep their order and their own fees.
            var steps = new List<Step>();
            foreach (var item in feeItems)
            {
                var last = steps.LastOrDefault();
                if (last != null && last.Dentist == item.Dentist && last.Patient == item.Patient)
                    steps[steps.Count - 1] = new Step(last.Count + 1, last.Dentist, last.Patient);
                else
                    steps.Add(new Step(1, item.Dentist, item.Patient));
            }
            return steps.ToArray();
        }

        #endregion

        #region Validation

        private Step GetStep(int count, Action<string> errorAction)
        {
            if (!ValidateCount(count, errorAction))
                return null;
            // Skips the walk for zero or negative counts, which fall through to the error.
            if (count > 0)
            {
                foreach (var step in steps)
                {
                    if (count <= step.Count)
                        return step;
                    // Subtracts each step's size until the count falls inside a step; count 4 with
                    // steps of 2 and 3 lands in the second step.
                    count -= step.Count;
                }
            }
            // The reported count has already been reduced by the walk when earlier steps were
            // passed.
            errorAction($"Count validation failed for count of {count} for fee code {Code}");
            return null;
        }

        #endregion

        #region Overrides of FeeCode

        /// <summary>Returns a string that represents the current object.</summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            var pieces = new List<string>(3 + steps.Length) {Code, Description, steps.Length.ToString() };
            pieces.AddRange(steps.Select(step => step.ToString()));
            return String.Join(", ", pieces);
        }

        #endregion

        #region Nested type: Deserializer

        private class Deserializer
        {
            public string Code { get; }
            public string Description { get; }
            public Step[] Steps { get; }

            public Deserializer(string serialized)
            {
                string description;
                string[] fields;
                SplitIntoFieldsAndDescription(serialized, out fields, out description);
                Code = CodeFromString(fields[0]);
                Description = description;
                Steps = GetSteps(fields);
            }

            private static Step[] GetSteps(IReadOnlyList<string> fields)
            {
                var count = int.Parse(fields[1]);
                // Two leading fields then three per step, so 2 steps need 8 fields.
                var expected = 2 + count * 3;
                if (fields.Count != expected)
                    throw new ArgumentException($"Serialization input should have {expected} comma-separated fields but has {fields.Count}.");
                return GetSteps(fields, count);
            }

            private static Step[] GetSteps(IReadOnlyList<string> fields, int count)
            {
                var result = new Step[count];
                for (var n = 0; n < count; n ++)
                    result[n] = ReadStep(fields, n);
                return result;
            }

            private static Step ReadStep(IReadOnlyList<string> values, int index)
            {
                // Step index 1 starts at field 5, after code, step count and the first step's
                // three fields.
                var offset = 2 + index * 3;
                var n = int.Parse(values[offset]);
                var dentist = decimal.Parse(values[offset + 1], CultureInfo.InvariantCulture);
                var patient = decimal.Parse(values[offset + 2], CultureInfo.InvariantCulture);
                return new Step(n, dentist, patient);
            }
        }

        #endregion

        #region Nested type: Step

        /// <summary>Define a step in the fee structure</summary>
        public sealed class Step
        {
            /// <summary>Constructor</summary>
            /// <param name="count">The number claimable for the specified fee.</param>
            /// <param name="dentist">The dentist portion of the fee.</param>
            /// <param name="patient">The patient's portion of the fee.</param>
            public Step(int count, decimal dentist, decimal patient)
            {
                // Rejects zero-size steps and negative fees, so any deserialized scale satisfies
                // these bounds.
                if (count < 1)
                    throw new ArgumentOutOfRangeException(nameof(count), count, "Value must be greater than zero.");
                if (dentist < 0.00m)
                    throw new ArgumentOutOfRangeException(nameof(dentist), dentist, "Value cannot be negative.");
                if (patient < 0.00m)
                    throw new ArgumentOutOfRangeException(nameof(patient), patient, "Value cannot be negative.");
                Count = count;
                Dentist = dentist;
                Patient = patient;
            }

            /// <summary>The number claimable for the specified fee.</summary>
            public int Count { get; }
            /// <summary>The dentist portion of the fee.</summary>
            public decimal Dentist { get; }
            /// <summary>The patient's portion of the fee.</summary>
            public decimal Patient { get; }

            #region Overrides of Object

            /// <summary>Returns a string that represents the current object.</summary>
            /// <returns>A string that represents the current object.</returns>
            public override string ToString()
            {
                return $"{Count}, {Dentist:C}, {Patient:C}";
            }

            #endregion
        }

        #endregion
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Dravora.JsonServices.Infrastructure.ExtensionMethods;
using Dravora.JsonServices.Nhs.FeeCalculation;
using Dravora.JsonServices.Nhs.FeeScales.Interfaces;

namespace Dravora.JsonServices.Nhs.FeeScales
{
    /// <summary>
    ///     A class to hold an irregular fee scale code and the fees payable for one or more visits.
    /// </summary>
    /// <remarks>
    /// <para>
    ///     Irregular codes are made up of 4 parts:
    ///     1) A 2-letter prefix.
    ///     2) A 2-digit number indicating the number of visits covered by the fee.
    ///     3) A letter indicating whether the fee code is made up of even or variable units (i.e. whether the procedures 
    ///         covered are fee-efficient by themselves).
    ///     4) A 2-letter suffix
    /// </para>
    /// <para>
    ///     Note that the 2-digit number part is stored as the dictionary key for this class and so does not need to be 
    ///     stored as a property.
    /// </para>
    ///</remarks>
    public class IrregularFeeCode : IFeeCode, IEnumerable<FeeItem>
    {
        #region Constructors
        private readonly Dictionary<int, FeeItem> items;

        private IrregularFeeCode()
        {
            items = new Dictionary<int, FeeItem>();
        }

        /// <summary>
        /// Initialize the fee code.
        /// </summary>
        /// <param name="code">The 4-character fee code.</param>
        /// <param name="feeItems">The sequence of fee items that makes up the code.</param>
        public IrregularFeeCode(string code, IEnumerable<FeeItem> feeItems) : this()
        {
            Code = code;
            Add(feeItems);
        }

        /// <summary>
        ///     Initialize the fee code from a previously serialized version.
        /// </summary>
        /// <param name="serialized">The serialized version of the fee code.</param>
        public IrregularFeeCode(string serialized) : this()
        {
            var segments = SplitIntoSegments(serialized);
            int partCount;
            // This must run before any item is parsed, because each FeeItem takes Code from this
            // instance. The header has the form "BOBO,2".
            GetCodeAndCountFromFirstSegment(segments[0], out partCount);
            // Reads exactly partCount item segments after the header. Extra segments are ignored,
            // and too few throw IndexOutOfRangeException.
            for (var index = 1; index <= partCount; Add(segments[index++])) ;
        }

        private void Add(string serializedFeeItem)
        {
            // Must split out the description SEPARATELY because it is escaped and may contain characters like commas that otherwise would blow parsing up.
            string descriptionString;
            string[] parts;
            FeeCode.SplitIntoFieldsAndDescription(serializedFeeItem, 3, out parts, out descriptionString);
            var feeItem = FeeItemFromSegment(parts, descriptionString.UnescapeString());
            Add(feeItem);
        }

        private FeeItem FeeItemFromSegment(IReadOnlyList<string> parts, string description)
        {
            var count = int.Parse(parts[0]);
            // decimal.Parse uses the invariant culture, as does the formatting in Serialize.
            var dentist = decimal.Parse(parts[1], CultureInfo.InvariantCulture);
            var patient = decimal.Parse(parts[2], CultureInfo.InvariantCulture);
            // Code must already be set here. Both constructors assign it before adding items.
            return new FeeItem(Code, count, description, dentist, patient);
        }

        private static string[] SplitIntoFields(string segment, int expectedCount)
        {
            var parts = segment.Split(',');
            if (parts.Length != expectedCount) throw new ArgumentException(
                string.Format("Serialized fee code segment '{0}' should have {1} comma-separated fields but has {2}.",
                              segment, expectedCount, parts.Length));
            return parts;
        }

        private static string[] SplitIntoSegments(string serialized)
        {
            var segments = serialized.Split('~');
            if (segments.Length < 1)
                throw new ArgumentException(string.Format("Serialized fee '{0}'code must have at least one segment.", serialized), "serialized");
            return segments;
        }

        private void GetCodeAndCountFromFirstSegment(string segment, out int partCount)
        {
            var parts = SplitIntoFields(segment, 2);
            Code = FeeCode.CodeFromString(parts[0]);
            partCount = GetCountOfParts(parts[1]);
        }

        private static int GetCountOfParts(string countString)
        {
            // A non-numeric count throws FormatException from int.Parse before the range check.
            var partCount = int.Parse(countString);
            if (partCount < 1) throw new InvalidOperationException("Serialized fee code must have at least one segment.");
            return partCount;
        }

        private void Add(IEnumerable<FeeItem> feeItems)
        {
            foreach (var feeItem in feeItems)
                Add(feeItem);
        }

        private void Add(FeeItem item)
        {
            // Keys are the visit counts. A duplicate count throws ArgumentException, so a code
            // cannot hold two fees for the same count.
            items.Add(item.Count, item);
        }

        private IEnumerable<FeeItem> FeeItems
        {
            get { return items.Values; }
        }

        #endregion Constructors

        public IEnumerator<FeeItem> GetEnumerator()
        {
            return items.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        ///     Gets the fee code as a string that can be displayed to the user.
        /// </summary>
        /// <value>The 4-character Irregular fee code, e.g. "BBBD"</value>
        public string Code { get; private set; }

        /// <summary>
        ///     Try to retrieve a fee item within this fee code for the count of fees provided in the event that the fee code
        ///     scale structure contains gaps.
        /// </summary>
        /// <param name="count">The 1-based count, from 1 to 99.</param>
        /// <param name="logError">A method to log an error message if no fee exists.</param>
        /// <returns>A valid FeeItem that is also a member of this collection, or null if none found.</returns>
        public FeeItem TryGetFeeItem(int count, Action<string> logError)
        {
            // Counts outside 1 to 99 are logged without a lookup. logError is always called when
            // null is returned, so it must not be null.
            if (1 <= count && count <= 99)
            {
                FeeItem feeItem;
                if (items.TryGetValue(count, out feeItem))
                    return feeItem;
            }

            logError(NhsErrors.CountNotValidForFeeCode(Code, count));
            return null;
        }

        /// <summary>
        ///     Serialize this fee code to a backwards compatible string where each fee item code block is separated by a tilda and
        ///     individual parts of fee item codes are separated by a comma, eg. "BOBO,2~1,51.45,22.81~2,50,15"
        /// </summary>
        /// <returns>A serialized string that can be reconstituted with the constructor that takes a single string argument.</returns>
        public string Serialize()
        {
            var sb = new StringBuilder();
            // Item count goes in the header, and the string constructor reads exactly that many
            // segments.
            sb.Append(string.Format("{0},{1}", Code, items.Count));
            foreach (var feeItem in items.Values)
                sb.Append(string.Format(CultureInfo.InvariantCulture, "~{0},{1:0.##},{2:0.##}|{3}",
                                feeItem.Count, feeItem.Dentist, feeItem.Patient, feeItem.Description.EscapeString()));
            return sb.ToString();
        }

        public void IteratePrices(Action<FeeUnitPrice> action)
        {
            foreach (var item in items.Values)
                action(new FeeUnitPrice
                {
                    Code = string.Format("{0}{1:00}", item.FourDigitCode, item.Count),
                    Description = item.Description,
                    Dentist = item.Dentist,
                    Patient = item.Patient
                });
        }

        public bool IsValid(int count)
        {
            // Unlike TryGetFeeItem, this performs no range check and does no logging. It only
            // tests whether the count is a key.
            return items.ContainsKey(count);
        }

        public override string ToString()
        {
            // Capacity covers the code and count entries plus one entry per item.
            var list = new List<string>(2 + items.Count)
            {
                Code,
                items.Count.ToString(CultureInfo.InvariantCulture)
            };
            list.AddRange(items.Values.Select(item => item.ToString()));
            return string.Join(", ", list);
        }
    }
}

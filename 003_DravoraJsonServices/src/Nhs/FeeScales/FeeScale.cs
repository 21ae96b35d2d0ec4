/*
 * Holds the fee codes of one scale, keyed by code without regard to case, and answers lookups by
 * code and count. Each lookup first finds the IFeeCode for the code and then lets that code handle
 * the count. Depending on the method, a failed lookup throws, returns null and passes a message to
 * a callback, or answers false. TryGetInformation wraps a lookup in a result that carries the
 * scale date and does not throw for an unknown code. Enumerating the scale flattens every fee code
 * into its fee items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dravora.JsonServices.Application.ExtensionMethods;
using Dravora.JsonServices.Nhs.FeeCalculation;
using Dravora.JsonServices.Nhs.FeeScales.Interfaces;

namespace Dravora.JsonServices.Nhs.FeeScales
{
    public class FeeScale : IFeeScale, IEnumerable<FeeItem>
    {
        private readonly Dictionary<string, IFeeCode> items;

        public FeeScale(FeeScaleParameters parameters)
        {
            Parameters = parameters;
            items = new Dictionary<string, IFeeCode>(StringComparer.InvariantCultureIgnoreCase);
        }

        public FeeScale(FeeScaleParameters parameters, IEnumerable<IFeeCode> feeCodes) : this(parameters)
        {
            Add(feeCodes);
        }

        public FeeScaleParameters Parameters { get; }

        public FeeCodeInformation TryGetInformation(string code, int count)
        {
            // The helper below may rewrite both code and count by reference, so the caller's code
            // is kept for the result; the helper's messages are discarded.
            var original = code;

            NhsHelper.CheckDiscretionaryCodeAndCount(ref code, ref count, s => { });

            // When no item is found, the lookup's error text becomes the Description and Fee keeps
            // its default value.
            var error = string.Empty;
            var item = TryGetFeeItem(code, count, s => error = s);
            return new FeeCodeInformation
            {
                Found = item != null,
                FeeScaleDate = Parameters.Date,
                Code = original,
                Description = item == null ? error : item.Description,
                Fee = item?.Fee ?? default(Fee)
            };
        }

        public void IteratePrices(Action<FeeUnitPrice> action)
        {
            foreach (var code in items.Values) code.IteratePrices(action);
        }

        public bool Contains(string fourDigitCode, int count)
        {
            IFeeCode code;
            // False both for an unknown code and for a known code that rejects the count.
            return items.TryGetValue(fourDigitCode, out code) && code.IsValid(count);
        }

        public FeeItem GetFeeItem(string code, int count)
        {
            // The indexer throws ArgumentException when the code is absent.
            var feeCode = this[code];
            return feeCode.GetFeeItem(count);
        }

        public Fee? TryGetFee(string code, int count, Action<string> errorAction)
        {
            return TryGetFeeItem(code, count, errorAction)?.Fee;
        }

        public FeeItem TryGetFeeItem(string code, int count, Action<string> errorAction)
        {
            IFeeCode feeCode;
            var isFound = items.TryGetValue(code, out feeCode);


            // A known code receives the count and the callback, so count errors are reported by
            // that fee code rather than here.
            if (isFound) return feeCode.TryGetFeeItem(count, errorAction);

            errorAction(NhsErrors.FeeCodeNotFound(code, Parameters.Date));
            return null;
        }

        public IFeeCode this[string code]
        {
            get
            {
                var feeCode = TryGetFeeCode(code);

                if (feeCode == null)
                    throw new ArgumentException(NhsErrors.FeeCodeNotFound(code, Parameters.Date) + ".", nameof(code));

                return feeCode;
            }
        }

        public IEnumerator<FeeItem> GetEnumerator()
        {
            // Items come in the order of the dictionary's values, not sorted by code.
            return items.Values.SelectMany(x => x).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(IFeeCode feeCode)
        {
            // Dictionary.Add throws on a code matching an existing key ignoring case, so a scale
            // holds each code once.
            items.Add(feeCode.Code, feeCode);
        }

        public void Add(IEnumerable<IFeeCode> feeCodes)
        {
            foreach (var feeCode in feeCodes)
                Add(feeCode);
        }

        public IEnumerable<IFeeCode> FeeCodes => items.Values;

        private IFeeCode TryGetFeeCode(string code)
        {
            IFeeCode feeCode;
            items.TryGetValue(code, out feeCode);

            return feeCode;
        }
    }
}

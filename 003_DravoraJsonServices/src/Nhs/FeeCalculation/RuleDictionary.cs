/*
 * Maps fee codes to pricing rules, ignoring case with invariant culture; Lookup falls back to one
 * shared NullRule for unlisted codes, so callers never get null.
 */
using System;
using System.Collections.Generic;
using Dravora.JsonServices.Nhs.FeeCalculation.Interfaces;
using Dravora.JsonServices.Nhs.FeeCalculation.Rules;

namespace Dravora.JsonServices.Nhs.FeeCalculation
{
    public class RuleDictionary : IRuleDictionary
    {
        private readonly IDictionary<string, INhsRule> rules;
        private readonly INhsRule nullRule;

        public RuleDictionary()
        {
            rules = new Dictionary<string, INhsRule>(StringComparer.InvariantCultureIgnoreCase);
            nullRule = new NullRule();
        }

        public INhsRule Lookup(string code)
        {
            INhsRule value;
            return rules.TryGetValue(code, out value) ? value : nullRule;
        }

        public void Add(INhsRule rule, string feeCode)
        {
            // Dictionary.Add throws ArgumentException if the code is already mapped, even in a
            // different case.
            rules.Add(feeCode, rule);
        }

        public void Add(INhsRule rule, params string[] feeCodes)
        {
            // The cast picks the IEnumerable overload; without it this call would bind back to
            // itself.
            Add(rule, (IEnumerable<string>)feeCodes);
        }

        public void Add(INhsRule rule, IEnumerable<string> feeCodes)
        {
            foreach (var feeCode in feeCodes) Add(rule, feeCode);
        }
    }
}

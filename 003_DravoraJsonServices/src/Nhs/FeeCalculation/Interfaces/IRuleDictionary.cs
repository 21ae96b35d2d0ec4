using System.Collections.Generic;

namespace Dravora.JsonServices.Nhs.FeeCalculation.Interfaces
{
    public interface IRuleDictionary
    {
        /// <summary>
        /// Rules are keyed by fee code, and one rule may be added under several codes.
        /// </summary>
        INhsRule Lookup(string code);
        void Add(INhsRule rule, string feeCode);
        void Add(INhsRule rule, params string[] feeCodes);
        void Add(INhsRule rule, IEnumerable<string> feeCodes);
    }
}

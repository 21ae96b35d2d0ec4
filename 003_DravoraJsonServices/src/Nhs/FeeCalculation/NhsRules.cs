/*
 * Builds the rule table at construction, mapping each listed filling code to one shared
 * FillingRule instance.
 */
using System.Collections.Generic;
using System.Linq;
using Dravora.JsonServices.Nhs.FeeCalculation.Rules;

namespace Dravora.JsonServices.Nhs.FeeCalculation
{
    public class NhsRules : RuleDictionary
    {
        public NhsRules()
        {
            AddNhsRules();
        }

        private void AddNhsRules()
        {
            Add(new FillingRule(), SplitCodes(
                     "1401, 1402, 1403, 1404, " +
                     "1411, 1412, " +
                     "1420, 1421, 1422, 1423, 1424, 1425, 1426, 1427, 1431, " +
                     "1461, 1462, " +
                     "1481, 1482, 1483"));
        }

        private static IEnumerable<string> SplitCodes(string s)
        {
            // Trim removes the spaces after commas; without it " 1402" would be a different
            // dictionary key. Repeating a code would throw from Add.
            return s.Split(',').Select(x => x.Trim());
        }
    }
}

/*
 * Base for per-code pricing rules; GetNhsTreatment turns a group of same-code treatments into one
 * priced line, looking up the fee for that code at the group's size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dravora.JsonServices.Nhs.FeeCalculation.Interfaces;
using Dravora.JsonServices.Nhs.FeeScales;
using Dravora.JsonServices.Nhs.FeeScales.Interfaces;

namespace Dravora.JsonServices.Nhs.FeeCalculation.Rules
{
    public abstract class AbstractRule : INhsRule
    {
        public abstract IEnumerable<Treatment> ProcessTreatments(IEnumerable<Treatment> treatments, IFeeScale feeScale);

        protected static NhsTreatment GetNhsTreatment(IGrouping<string, Treatment> treatments, IFeeScale feeScale)
        {
            int count = treatments.Count();
            FeeItem feeItem = feeScale.GetFeeItem(treatments.Key, count);

            // Qualifier is the count padded to two digits, 3 giving "03"; every tooth is recorded
            // as not supernumerary and CurFlag is always false.
            return new NhsTreatment
                   {
                       Code       = treatments.Key,
                       Value      = feeItem.Dentist,
                       Patient    = feeItem.Patient,
                       Qualifier  = count.ToString("00"),
                       CurFlag    = false,
                       Teeth      = treatments.Select(x => new NhsTooth {Tooth = x.Tooth, Supernumerary = false}).ToList()
                   };
        }
    }
}

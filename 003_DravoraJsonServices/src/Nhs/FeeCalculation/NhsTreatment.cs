/*
 * One priced NHS treatment line: code, qualifier, dentist value and patient charge, with the teeth
 * it covers; GetFee wraps Value and Patient in a Fee, and ToString prints Value to two places.
 */
using System.Collections.Generic;

namespace Dravora.JsonServices.Nhs.FeeCalculation
{
    public class NhsTreatment
    {
        public string Code { get; set; }
        public string Description { get; set; }
        public string Qualifier { get; set; }
        public decimal Value { get; set; }
        public decimal Patient { get; set; }
        public bool CurFlag { get; set; }
        public List<NhsTooth> Teeth { get; set; }

        public Fee GetFee()
        {
            return new Fee(Value, Patient);
        }

        public override string ToString()
        {
            return $"{Code}, {Qualifier}, {Value:0.00}, {CurFlag}";
        }
    }
}

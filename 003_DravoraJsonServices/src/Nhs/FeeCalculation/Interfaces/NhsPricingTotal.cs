/*
 * Holds a pricing result summary: error messages, the approval flag, a TotalOnly flag and the
 * total fee.
 */
using System.Collections.Generic;

namespace Dravora.JsonServices.Nhs.FeeCalculation.Interfaces
{
    public class NhsPricingTotal
    {
        public bool TotalOnly { get; set; }
        public IList<string> Errors { get; set; }
        public bool RequiresApproval { get; set; }
        public Fee Total { get; set; }
    }
}

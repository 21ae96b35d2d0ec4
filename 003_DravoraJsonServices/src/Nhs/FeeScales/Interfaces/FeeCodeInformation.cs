using System;
using Dravora.JsonServices.Nhs.FeeCalculation;

namespace Dravora.JsonServices.Nhs.FeeScales.Interfaces
{
    /// <summary>Fee code information.</summary>
    public class FeeCodeInformation
    {
        /// <summary>Flag indicating the fee was found.</summary>
        public bool Found { get; set; }
        /// <summary>The matched fee scale date.</summary>
        public DateTime FeeScaleDate { get; set; }
        /// <summary>The fee code.</summary>
        public string Code { get; set; }
        /// <summary>The fee code description.</summary>
        public string Description { get; set; }
        /// <summary>The fee.</summary>
        public Fee Fee { get; set; }
    }
}

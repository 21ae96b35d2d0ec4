namespace Dravora.JsonServices.RequestProcessing.Services.Parameters
{
    public enum CacheType
    {
        /// <summary>
        /// Implicit values are 0 and 1. Reordering the members changes them wherever the enum is
        /// stored as a number.
        /// </summary>
        FeeScale,
        FeeInformation
    }
}

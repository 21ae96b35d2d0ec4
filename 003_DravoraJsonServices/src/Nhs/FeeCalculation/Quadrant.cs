namespace Dravora.JsonServices.Nhs.FeeCalculation
{
    /// <summary>
    /// Values run 1-4 with no zero member, so default(Quadrant) is not a named value.
    /// </summary>
    public enum Quadrant : byte
    {
        UpperRight = 1,
        UpperLeft = 2,
        LowerLeft = 3,
        LowerRight = 4
    }
}

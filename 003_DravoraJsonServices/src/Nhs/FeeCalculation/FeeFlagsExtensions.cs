/*
 * Maps fee flags onto chart annotation and material codes, using GlassFilling as the mask for the
 * filling bits.
 */
using System;

namespace Dravora.JsonServices.Nhs.FeeCalculation
{
    public static class FeeFlagsExtensions
    {
        public static NhsChartItem.AnnotationCode ToAnnotation(this FeeFlags flags)
        {
            var filling = flags & FeeFlags.GlassFilling;
            var inlay = flags & FeeFlags.Inlay;

            // Having both filling and inlay bits is rejected with an exception rather than mapped
            // to either annotation.
            if (filling != 0 && inlay != 0)
                throw new InvalidOperationException($"Invalid combination of filling with inlay flags ({(filling | inlay)}).");

            if (filling != 0)
                return NhsChartItem.AnnotationCode.Filling;

            return inlay != 0
                ? NhsChartItem.AnnotationCode.GoldInlay
                : NhsChartItem.AnnotationCode.None;
        }

        public static NhsChartItem.MaterialCode ToMaterial(this FeeFlags flags)
        {
            // The masked filling bits must equal one material value exactly; any other combination
            // gives None.
            switch (flags & FeeFlags.GlassFilling)
            {
                case FeeFlags.AmalgamFilling:
                    return NhsChartItem.MaterialCode.Amalgam;

                case FeeFlags.ResinFilling:
                    return NhsChartItem.MaterialCode.Resin;

                case FeeFlags.GlassFilling:
                    return NhsChartItem.MaterialCode.Glass;

                default:
                    return NhsChartItem.MaterialCode.None;
            }
        }

        public static bool HasFlag(this FeeFlags flags, FeeFlags mask)
        {
            // Boxes both values and calls Enum.HasFlag, which is true only when every bit of mask
            // is set in flags, and is true for a zero mask.
            Enum enumMask = mask;
            return ((Enum)flags).HasFlag(enumMask);
        }
    }
}

using System;

namespace Dravora.JsonServices.Nhs.FeeCalculation
{
    [Flags]
    public enum FeeFlags : short
    {
        None = 0,
        TeethRequired = 1,
        AnnotationRequired = 2,
        SurfacesRequired = 4,
        MaterialRequired = 8,
        Charting = 16,
        ObservationsRequired = 32,
        PriorApprovalObservationsRequired = 64,
        AmalgamFilling = 128,
        ResinFilling = 256,
        /// <summary>
        /// 384 is AmalgamFilling plus ResinFilling, so a glass filling also tests positive for
        /// either bit alone.
        /// </summary>
        GlassFilling = 384,
        Inlay = 512,
        UseCount = 1024,
        /// <summary>
        /// 1025 also sets the TeethRequired bit.
        /// </summary>
        QualifierIsCount = UseCount | TeethRequired,
        FullCharting = Charting | MaterialRequired | AnnotationRequired | TeethRequired | SurfacesRequired,
        FillingMask = AmalgamFilling | ResinFilling | GlassFilling,
        FillingInlayMask = FillingMask | Inlay
    }
}

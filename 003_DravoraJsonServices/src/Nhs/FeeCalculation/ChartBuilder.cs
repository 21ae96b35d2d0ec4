/*
 * Turns a list of treatments into chart entries, but only for fee codes whose flags mark an
 * annotation as required. The injected merger combines surfaces first. A fresh Builder then reads
 * each merged treatment's flags from the fee information and fills in tooth, annotation, surfaces
 * and material. A missing tooth or missing surfaces, or flags that map to no annotation or
 * material, is reported through the caller's error callback and drops that treatment's entry while
 * the others carry on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dravora.JsonServices.Nhs.FeeCalculation.Interfaces;
using Dravora.JsonServices.Nhs.FeeFiles.Interfaces;

namespace Dravora.JsonServices.Nhs.FeeCalculation
{
    public class ChartBuilder : IChartBuilder
    {
        private readonly ISurfaceMerger surfaceMerger;

        public ChartBuilder(ISurfaceMerger surfaceMerger)
        {
            this.surfaceMerger = surfaceMerger;
        }

        /// <summary>
        /// A new Builder per call keeps its error flag private to this call. Errors go only to
        /// logError, so the returned list simply leaves out failed items.
        /// </summary>
        public IList<NhsChartItem> BuildChart(IEnumerable<Treatment> treatments, IFeeInformation feeInformation, Action<string> logError)
        {
            return new Builder(logError, feeInformation).BuildChart(surfaceMerger.MergeSurfaces(treatments, feeInformation));
        }

        private class Builder
        {
            private readonly Action<string> logError;
            private readonly IFeeInformation feeInformation;
            /// <summary>
            /// Set by LogError and cleared at the start of each treatment, so it tells whether the
            /// current treatment produced any error; this relies on treatments being handled one at
            /// a time.
            /// </summary>
            private bool errorsLogged;

            public Builder(Action<string> logError, IFeeInformation feeInformation)
            {
                this.logError = logError;
                this.feeInformation = feeInformation;
            }

            public IList<NhsChartItem> BuildChart(IEnumerable<Treatment> mergedTreatments)
            {
                // A null result marks a code that needs no charting or that had errors, and is
                // filtered out. ToList forces every treatment to be processed before the method
                // returns.
                return mergedTreatments.Select(GetChartingFor).Where(x => x != null).ToList();
            }

            private void LogError(string s)
            {
                errorsLogged = true;
                logError(s);
            }

            private NhsChartItem GetChartingFor(Treatment treatment)
            {
                var flags = feeInformation.GetFlags(treatment.Code);
                if ((flags & FeeFlags.AnnotationRequired) == 0)
                    return null;

                errorsLogged = false;
                // All four getters run, in initializer order, so every problem with one treatment
                // is reported, not just the first.
                var chartItem = new NhsChartItem
                {
                    Tooth = GetTooth(flags, treatment),
                    Annotation = GetAnnotation(flags, treatment),
                    Surfaces = GetSurfaces(flags, treatment),
                    Material = GetMaterial(flags, treatment)
                };
                return errorsLogged ? null : chartItem;
            }

            private int GetTooth(FeeFlags flags, Treatment treatment)
            {
                if ((flags & FeeFlags.TeethRequired) == 0)
                    return 0;

                // A zero tooth counts as missing: the error is logged, but the zero is still
                // returned and the item is discarded afterwards.
                if (treatment.Tooth == 0)
                    LogError(NhsErrors.ToothRequired(treatment.Code));

                return treatment.Tooth;
            }

            private string GetSurfaces(FeeFlags flags, Treatment treatment)
            {
                if ((flags & FeeFlags.SurfacesRequired) == 0)
                    return string.Empty;

                if (string.IsNullOrWhiteSpace(treatment.Surfaces))
                    LogError(NhsErrors.SurfacesRequired(treatment.Code, treatment.Tooth));

                return treatment.Surfaces;
            }

            private NhsChartItem.AnnotationCode GetAnnotation(FeeFlags flags, Treatment treatment)
            {
                if ((flags & FeeFlags.AnnotationRequired) == 0)
                    return NhsChartItem.AnnotationCode.None;

                // ToAnnotation throws InvalidOperationException when both filling and inlay bits
                // are set, and nothing here catches it.
                var annotation = flags.ToAnnotation();

                if (annotation == NhsChartItem.AnnotationCode.None)
                    LogError(CreateInternalError(treatment.Code, "annotation"));

                return annotation;
            }

            private static string CreateInternalError(string code, string type)
            {
                return $"Internal Dravora error: {type} for fee code {code} should not be none.";
            }

            private NhsChartItem.MaterialCode GetMaterial(FeeFlags flags, Treatment treatment)
            {
                if ((flags & FeeFlags.MaterialRequired) == 0)
                    return NhsChartItem.MaterialCode.None;

                var material = flags.ToMaterial();

                if (material == NhsChartItem.MaterialCode.None)
                    LogError(CreateInternalError(treatment.Code, "material"));

                return material;
            }
        }

    }
}

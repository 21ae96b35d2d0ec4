/*
 * Combines treatments that share a fee code and tooth when the fee information says the code
 * requires surfaces. Treatments are grouped by code in first-appearance order; for such a code
 * each non-zero tooth yields one treatment with the union of its surfaces and an OR of the
 * free-replacement flags, while tooth 0 entries and codes without surfaces pass through unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using Dravora.JsonServices.Application;
using Dravora.JsonServices.Application.ExtensionMethods;
using Dravora.JsonServices.Exceptions;
using Dravora.JsonServices.Nhs.FeeCalculation.Interfaces;
using Dravora.JsonServices.Nhs.FeeFiles;
using Dravora.JsonServices.Nhs.FeeFiles.Interfaces;

namespace Dravora.JsonServices.Nhs.FeeCalculation
{
    public class SurfaceMerger : ISurfaceMerger
    {
        public IList<Treatment> MergeSurfaces(IEnumerable<Treatment> treatments, IFeeInformation feeInformation)
        {
            var merged = new List<Treatment>();

            IEnumerable<IGrouping<string, Treatment>> grouped = treatments.GroupBy(x => x.Code);
            foreach (var group in grouped)
            {
                if (feeInformation.RequiresSurfaces(group.Key))
                {
                    merged.AddRange(Merge(group.Key, group));
                }
                else
                {
                    merged.AddRange(group);
                }
            }
            return merged;
        }

        private static IEnumerable<Treatment> Merge(string code, IEnumerable<Treatment> treatments)
        {
            var merged = new List<Treatment>();

            ILookup<int, Treatment> teeth = treatments.ToLookup(x => x.Tooth);
            foreach (var tooth in teeth)
            {
                if (tooth.Key != 0)
                {
                    var t = Merge(code, tooth.Key, tooth);
                    merged.Add(t);
                }
                else
                {
                    merged.AddRange(tooth);
                }
            }
            return merged;
        }

        private static Treatment Merge(string code, int tooth, IEnumerable<Treatment> treatments)
        {
            // Example: two entries of a surface code on tooth 16, one marked free replacement,
            // become one entry with both surface sets ORed and FreeReplacement true; the seed is
            // the struct's default value, with FreeReplacement false.
            var aggregate = treatments.Aggregate(new SurfaceAndReplacement(), (s, x) => s.Merge(x.Surfaces, x.FreeReplacement));

            return new Treatment(code, tooth, aggregate.Surfaces.ToAbbreviatedString(tooth), aggregate.FreeReplacement);
        }

        /// <summary>
        /// Merge returns a new value instead of changing this one, which Aggregate relies on since
        /// the struct is passed by value.
        /// </summary>
        private struct SurfaceAndReplacement
        {
            public Surfaces Surfaces { get; set; }
            public bool FreeReplacement { get; set; }

            /// <summary>
            /// : this() initialises the auto-property backing fields before the setters run, as a
            /// struct constructor requires.
            /// </summary>
            private SurfaceAndReplacement(Surfaces surfaces, bool freeReplacement)
                : this()
            {
                Surfaces = surfaces;
                FreeReplacement = freeReplacement;
            }

            public SurfaceAndReplacement Merge(string surfaces, bool freeReplacement)
            {
                return new SurfaceAndReplacement(Surfaces | surfaces.AbbreviatedStringToSurfaces(), FreeReplacement | freeReplacement);
            }
        }
    }
}

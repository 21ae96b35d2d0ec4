/*
 * Rewrites filling treatments per tooth, then caps their combined fee. On each tooth, amalgam,
 * resin and glass codes are each collapsed into one treatment carrying the union of their
 * surfaces, and other codes pass through. Where the dentist fees of capped codes on a tooth exceed
 * the fee of 1470 or 1471, those treatments are replaced by one treatment with that cap code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dravora.JsonServices.Application;
using Dravora.JsonServices.Nhs.FeeScales.Interfaces;

namespace Dravora.JsonServices.Nhs.FeeCalculation.Rules
{
    public class FillingRule : AbstractRule
    {
        public FillingRule()
        {
            InitializeMaximumFeeCodes();
        }

        public override IEnumerable<Treatment> ProcessTreatments(IEnumerable<Treatment> treatments, IFeeScale feeScale)
        {
            ILookup<int, Treatment> teeth = treatments.ToLookup(x => x.Tooth);

            var result = new List<Treatment>();

            foreach (var tooth in teeth)
            {
                ProcessTreatments(tooth, result.Add);
            }

            return CheckForMaximumFees(result, feeScale);
        }

        #region Maximum Fees
        private HashSet<string> maximumFeeCodes;
        private HashSet<string> additionalFeeCodes;

        private void InitializeMaximumFeeCodes()
        {
            // Codes whose dentist fees are summed against the cap; 1431 is absent here, so it
            // never counts towards the total but can still raise the cap code to 1471.
            maximumFeeCodes = CreateHashSetFromFeeCodes("1401,1402,1403,1404,1411,1412,1420,1421,1422,1423,1424,1425,1426,1427,1481,1482,1483");
            additionalFeeCodes = CreateHashSetFromFeeCodes("1422,1423,1424,1425,1431");
        }

        private static HashSet<string> CreateHashSetFromFeeCodes(string maxFees)
        {
            return new HashSet<string>(maxFees.Split(','));
        }
        #endregion Maximum Fees

        #region ProcessTreatments

        private static void ProcessTreatments(IEnumerable<Treatment> treatments, Action<Treatment> add)
        {
            var list = treatments.ToList();

            // Codes on one tooth are bucketed by filling type; a missing bucket comes back empty
            // from the lookup, not null.
            ILookup<FillingType, Treatment> codes = list.ToLookup(x => GetFillingType(x.Code));

            // Output order per tooth is amalgam, resin, glass, then the rest, whatever order the
            // input had.
            Process(codes[FillingType.Amalgam], DoAmalgam, add);
            Process(codes[FillingType.Resin], DoResin, add);
            Process(codes[FillingType.Glass], DoGlass, add);
            Process(codes[FillingType.None], DoEverythingElse, add);
        }

        private static FillingType GetFillingType(string code)
        {
            // String comparison works here because of the standardised numbering
            if (string.CompareOrdinal("1401", code) <= 0 && string.CompareOrdinal(code, "1404") <= 0) return FillingType.Amalgam;
            if (code == "1421" || code == "1420") return FillingType.Resin;
            if (code == "1426" || code == "1427") return FillingType.Glass;
            return FillingType.None;
        }

        private static void Process(IEnumerable<Treatment> treatments, Action<IList<Treatment>, Action<Treatment>> processFilling, Action<Treatment> add)
        {
            var list = treatments.ToList();
            // Empty buckets are skipped because every filling handler reads treatments[0].
            if (list.Count == 0) return;

            processFilling(list, add);
        }

        private enum FillingType
        {
            None,
            Amalgam,
            Resin,
            Glass
        }

        private static void DoAmalgam(IList<Treatment> treatments, Action<Treatment> addTreatment)
        {
            // All amalgam codes on the tooth become one treatment whose code is recalculated from
            // the merged surfaces; FreeReplacement comes from the first treatment only.
            string amalgamCode = GetAmalgamCode(treatments);
            int    tooth       = treatments[0].Tooth;
            Surfaces surfaces  = AggregateSurfaces(treatments);

            addTreatment(new Treatment(amalgamCode, tooth, surfaces.ToAbbreviatedString(tooth), treatments[0].FreeReplacement));
        }

        private static string GetAmalgamCode(IList<Treatment> treatments)
        {
            Surfaces surfaces = AggregateSurfaces(treatments);
            // 1404 and 1403 are only possible on posterior teeth; any other case falls through to
            // the surface count, more than one surface giving 1402 and one or none giving 1401.
            if (treatments[0].Tooth.IsPosterior())
            {
                if (surfaces.Includes(Surfaces.MesialOcclusalDistal)) return "1404";
                if (surfaces.HasFlag(Surfaces.MesialOcclusal) || surfaces.HasFlag(Surfaces.DistalOcclusal)) return "1403";
            }
            return surfaces.Count() > 1 ? "1402" : "1401";
        }

        private static Surfaces AggregateSurfaces(IEnumerable<Treatment> treatments)
        {
            // Starts from Surfaces.None and ORs in each treatment's parsed surface string, so a
            // surface named twice counts once.
            return treatments.Aggregate(Surfaces.None, (s, x) => s | (x?.Surfaces).AbbreviatedStringToSurfaces());
        }

        private static void DoResin(IList<Treatment> treatments, Action<Treatment> add)
        {
            DoSingleOrMultiple(treatments, "1421", "1420", add);
        }

        private static void DoSingleOrMultiple(IList<Treatment> treatments, string singleCode, string multipleCode, Action<Treatment> add)
        {
            // Example: one resin treatment on a tooth keeps 1421, two or more become 1420; for
            // glass, 1426 and 1427.
            var code  = treatments.Count == 1 ? singleCode : multipleCode;
            var tooth = treatments[0].Tooth;
            var surfaces = AggregateSurfaces(treatments);

            add(new Treatment(code, tooth, surfaces.ToAbbreviatedString(tooth), treatments[0].FreeReplacement));
        }

        private static void DoGlass(IList<Treatment> treatments, Action<Treatment> add)
        {
            DoSingleOrMultiple(treatments, "1426", "1427", add);
        }

        private static void DoEverythingElse(IList<Treatment> treatments, Action<Treatment> add)
        {
            foreach (var treatment in treatments) add(treatment);
        }
        #endregion ProcessTreatments

        #region Check maximum fees
        private List<Treatment> CheckForMaximumFees(List<Treatment> treatments, IFeeScale feeScale)
        {
            // Regroups by tooth because the filling handlers may have changed codes, and the cap
            // is checked per tooth.
            return treatments.ToLookup(x => x.Tooth)
                             .SelectMany(x => CheckForMaximumFees(x.Key, x.ToList(), feeScale))
                             .ToList();
        }

        private IEnumerable<Treatment> CheckForMaximumFees(int tooth, IList<Treatment> treatments, IFeeScale feeScale)
        {
            var amount = GetTotalForSpecialFees(treatments, feeScale);
            // Any additional-fee code on the tooth, such as 1422 or 1431, switches the cap code
            // from 1470 to 1471.
            var maxFeeCode = GetIncludesAdditionalFees(treatments) ? "1471" : "1470";
            if (WithinLimit(amount, maxFeeCode, feeScale)) return treatments;

            // Over the cap, capped codes are dropped and others such as 1431 stay; e.g. 1404 plus
            // 1422 costing more than the 1471 fee becomes 1471 alone.
            treatments = treatments.Where(x => !IsCodeIncludedInMaximumFeeCalculation(x.Code)).ToList();
            // FreeReplacement is copied from the first remaining treatment, or false when none
            // remain.
            var freeReplacement = treatments.Count > 0 && treatments[0].FreeReplacement;
            treatments.Add(new Treatment(maxFeeCode, tooth, string.Empty, freeReplacement));
            return treatments;
        }

        /// <summary>
        /// Are any of the codes contained in the <paramref name="treatments"/> eligible for additional fees?
        /// </summary>
        private bool GetIncludesAdditionalFees(IList<Treatment> treatments)
        {
            return treatments.Any(x => additionalFeeCodes.Contains(x.Code));
        }

        private static bool WithinLimit(decimal amount, string maxFeeCode, IFeeScale feeScale)
        {
            // A tooth with no capped codes sums to zero and returns early, so the cap fee is never
            // looked up for it.
            if (amount <= 0) return true;

            decimal maximum = feeScale.GetFeeItem(maxFeeCode, 1).Fee.Dentist;
            return amount <= maximum;
        }

        /// <summary>
        /// For the included maximum fee code, scan through the <paramref name="treatments"/>,
        /// adding up the dentist fee for the quantities
        /// </summary>
        private decimal GetTotalForSpecialFees(IEnumerable<Treatment> treatments, IFeeScale feeScale)
        {
            // Grouping by code looks each fee up once with that code's count, e.g. two 1411 on one
            // tooth use GetFeeItem("1411", 2) rather than two single lookups.
            return treatments.Where(x => IsCodeIncludedInMaximumFeeCalculation(x.Code))
                             .ToLookup(x => x.Code)
                             .Sum(x => feeScale.GetFeeItem(x.Key, x.Count()).Fee.Dentist);
        }

        private bool IsCodeIncludedInMaximumFeeCalculation(string code)
        {
            return maximumFeeCodes.Contains(code);
        }
        #endregion Check maximum fees
    }
}

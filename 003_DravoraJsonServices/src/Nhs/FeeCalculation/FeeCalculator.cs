/*
 * Prices a course of treatment against the fee files in force on its acceptance date. GetPricing
 * loads the fee scale and fee information together. NhsTreatmentsBuilder applies the rule
 * dictionary and groups treatments into priced NHS treatments, and the chart builder makes chart
 * items from the original treatments unless charting is switched off. The priced list then drives
 * the prior-approval check and the total. Every part reports problems into one shared error set
 * instead of throwing, and a treatment or chart item with an error is left out of the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dravora.JsonServices.Application.ExtensionMethods;
using Dravora.JsonServices.Nhs.FeeCalculation.Interfaces;
using Dravora.JsonServices.Nhs.FeeFiles.Interfaces;
using Dravora.JsonServices.Nhs.FeeScales;
using Dravora.JsonServices.Nhs.FeeScales.Interfaces;

namespace Dravora.JsonServices.Nhs.FeeCalculation
{
    using FeeFiles = Dravora.JsonServices.Nhs.FeeCalculation.Interfaces.FeeFiles;

    public class FeeCalculator : IFeeCalculator
    {
        private readonly IChartBuilder chartBuilder;
        private readonly IRuleDictionary rules;
        private readonly IFeeFilesService feeFilesService;
        private readonly IDiagnosticTreatmentClassifier diagnosticTreatmentClassifier;

        /// <summary>
        /// The same empty list instance is returned for every treatment that needs no teeth.
        /// </summary>
        private static readonly List<NhsTooth> noTeeth = new List<NhsTooth>(); 

        public FeeCalculator(
            IChartBuilder chartBuilder,
            IRuleDictionary rules,
            IFeeFilesService feeFilesService,
            IDiagnosticTreatmentClassifier diagnosticTreatmentClassifier
        )
        {
            this.chartBuilder = chartBuilder;
            this.rules = rules;
            this.feeFilesService = feeFilesService;
            this.diagnosticTreatmentClassifier = diagnosticTreatmentClassifier;
        }

        public NhsPricing GetPricing(DateTime acceptanceDate, IList<Treatment> treatments, PricingOptions options = PricingOptions.None)
        {
            return GetPricing(feeFilesService.Get(acceptanceDate), treatments, options);
        }

        private NhsPricing GetPricing(FeeFiles feeFiles, IList<Treatment> treatments, PricingOptions options)
        {
            // Case-insensitive set, so a message raised by several treatments, or by both
            // builders, appears once.
            var errors = new HashSet<string>(StringComparer.CurrentCultureIgnoreCase);

            var builder = new NhsTreatmentsBuilder(feeFiles, rules, options, s => errors.Add(s));

            // Build materializes its result, so all treatment errors are in the set before the
            // chart adds its own.
            var nhsTreatments = builder.Build(treatments);

            return new NhsPricing
            {
                Chart = GetChart(treatments, feeFiles.FeeInformation, options, errors),
                Treatments = nhsTreatments,
                RequiresApproval = RequiresPriorApproval(nhsTreatments, feeFiles.FeeScale),
                Total = CalculateTotal(nhsTreatments, feeFiles.FeeScale.Parameters.MaximumPatientCharge),
                Errors = errors.ToList()                
            };
        }

        private IList<NhsChartItem> GetChart(IEnumerable<Treatment> treatments, IFeeInformation feeInformation, PricingOptions options, HashSet<string> errors)
        {
            // The chart is built from the treatments as passed in, not from the rule-processed
            // ones.
            return options.HasFlag(PricingOptions.NoCharting)
                ? new List<NhsChartItem>()
                : chartBuilder.BuildChart(treatments, feeInformation, s => errors.Add(s));
        }

        private static Fee CalculateTotal(IEnumerable<NhsTreatment> nhsTreatments, decimal maximumPatientCharge)
        {
            var total = nhsTreatments.Sum(x => x.GetFee());
            // Only the patient's share is capped. For example, a patient total of 300 with a
            // maximum of 250 becomes 250, and the dentist amount is unchanged.
            if (total.Patient > maximumPatientCharge)
                total = new Fee(total.Dentist, maximumPatientCharge);
            return total;
        }

        private bool RequiresPriorApproval(IEnumerable<NhsTreatment> treatments, IFeeScale feeScale)
        {
            // Diagnostic codes are left out, and the remaining dentist amounts must strictly
            // exceed the limit, so a sum equal to the limit needs no approval.
            return treatments
                        .Where(x => !diagnosticTreatmentClassifier.IsDiagnosticTreatment(x.Code))
                        .Sum(x => x.GetFee())
                        .Dentist > feeScale.Parameters.PriorApprovalLimit;
        }

        /// <summary>
        /// Holds per-request state for turning treatments into priced NHS treatments. errorsLogged
        /// is reset for each output treatment, so treatments must be processed one after another.
        /// </summary>
        private class NhsTreatmentsBuilder
        {
            private readonly FeeFiles feeFiles;
            private readonly IRuleDictionary rules;
            private readonly PricingOptions options;
            private readonly Action<string> logError;
            private bool errorsLogged;

            public NhsTreatmentsBuilder(
                FeeFiles feeFiles,
                IRuleDictionary rules,
                PricingOptions options,
                Action<string> logError
                )
            {
                this.feeFiles = feeFiles;
                this.rules = rules;
                this.options = options;
                this.logError = logError;
            }

            public IList<NhsTreatment> Build(IEnumerable<Treatment> treatments)
            {
                // An ILookup returns an empty sequence for a missing key, so a request with no
                // free replacements still works. Regular treatments come first. The two groups are
                // priced separately, so the same code appearing in both is never merged.
                var isFreeReplacementLookup = treatments.ToLookup(x => x.FreeReplacement);
                return GetNhsTreatments(isFreeReplacementLookup[false], false).Concat(GetNhsTreatments(isFreeReplacementLookup[true], true)).ToList();
            }

            private IEnumerable<NhsTreatment> GetNhsTreatments(IEnumerable<Treatment> treatments, bool isFreeReplacement)
            {
                treatments = ApplyRules(treatments);

                var index = 0;

                // Treatments with the same code are grouped, and the group size becomes the count:
                // three 1234 items give one treatment with qualifier 03. A code exactly six
                // characters long after GetCodeToUse gets a fresh number from the counter, so each
                // such treatment stays in a group of its own.
                return treatments
                    .Select(x => new { Code = GetCodeToUse(x.Code), Treatment = x })
                    .ToLookup(x => new { x.Code, Index = GetDiscretionaryIndex(x.Code, () => ++index) })
                    .Select(x => GetNhsTreatment(x.Key.Code, x.Select(y => y.Treatment).ToList(), isFreeReplacement))
                    .Where(x => x != null);
            }

            private string GetCodeToUse(string code)
            {
                // When the flags mark the qualifier as a count, a code of six or more characters
                // is cut to its first four (123402 becomes 1234), so it groups with plain 1234
                // items.
                return CodeQualifierIsCount(code) ? ExtractFourDigitCode(code) : code;
            }

            private bool CodeQualifierIsCount(string code)
            {
                return (feeFiles.FeeInformation.GetFlags(code) & FeeFlags.QualifierIsCount) != 0;
            }

            private static string ExtractFourDigitCode(string code)
            {
                const int fullCodeLength = 6;
                return code.Length >= fullCodeLength ? code.Substring(0, 4) : code;
            }

            private static int GetDiscretionaryIndex(string code, Func<int> getNextIndex)
            {
                const int monthsCodeLength = 6;
                return code.Length == monthsCodeLength ? getNextIndex() : 0;
            }

            private IEnumerable<Treatment> ApplyRules(IEnumerable<Treatment> treatments)
            {
                // Treatments are grouped by the rule returned for their code, and each rule
                // processes its whole group against the fee scale. The output follows the rule
                // groups, not the input order.
                return treatments.ToLookup(x => rules.Lookup(x.Code))
                                    .SelectMany(x => x.Key.ProcessTreatments(x, feeFiles.FeeScale));
            }

            private NhsTreatment GetNhsTreatment(string code, ICollection<Treatment> treatments, bool isFreeReplacement)
            {
                errorsLogged = false;

                var count = treatments.Count;
                // Code and count are passed by reference so the helper can replace them. Any error
                // it logs makes this treatment fail.
                NhsHelper.CheckDiscretionaryCodeAndCount(ref code, ref count, LogError);

                var feeItem = TryGetFeeItem(code, count);
                var teeth = GetTeeth(code, count, treatments);

                // A null fee item, or any error logged since the reset, drops the treatment; its
                // messages stay in the shared error set.
                var isSuccess = feeItem != null && !errorsLogged;

                // The qualifier is the count as two digits, so 3 gives 03. Free replacements keep
                // the dentist value, charge the patient nothing and set CurFlag.
                return !isSuccess ? null : new NhsTreatment
                {
                    Code = code,
                    Description = options.HasFlag(PricingOptions.IncludeDescriptions) ? feeItem.Description : null,
                    Qualifier = count.ToString("00"),
                    Value = feeItem.Fee.Dentist,
                    Patient = isFreeReplacement ? 0.00m : feeItem.Fee.Patient,
                    CurFlag = isFreeReplacement,
                    Teeth = teeth
                };
            }

            private FeeItem TryGetFeeItem(string code, int count)
            {
                return feeFiles.FeeScale.TryGetFeeItem(code, count, LogError);
            }

            private void LogError(string s)
            {
                errorsLogged = true;
                logError(s);
            }

            private List<NhsTooth> GetTeeth(string code, int count, ICollection<Treatment> treatments)
            {
                // Whether teeth are required is looked up with the count as well (a discretionary
                // code's own count), so a code plus count entry can require teeth.
                return TeethRequired(code, count) ? GetTeeth(treatments) : noTeeth;
            }

            private bool TeethRequired(string code, int count)
            {
                return feeFiles.FeeInformation.GetFlags(code, count).HasFlag(FeeFlags.TeethRequired);
            }

            private List<NhsTooth> GetTeeth(IEnumerable<Treatment> treatments)
            {
                return treatments.Select(GetActualTooth)
                            .Where(x => x != 0)
                            .Select(x => new NhsTooth { Tooth = x, Supernumerary = false })
                            .ToList();
            }

            private int GetActualTooth(Treatment treatment)
            {
                // A zero tooth is logged as missing and then dropped by the caller's filter; the
                // logged error also makes GetNhsTreatment discard the treatment.
                if (treatment.Tooth == 0)
                    LogError(NhsErrors.ToothRequired(treatment.Code));
                return treatment.Tooth;
            }
        }
    }
}

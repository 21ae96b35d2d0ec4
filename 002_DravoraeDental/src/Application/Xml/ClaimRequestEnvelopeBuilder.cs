/*
 * Turns a ClaimParameters object into the XML text of a dental claim request. Build first
 * overwrites fields on the caller's transaction header. It then creates a RequestEnvelopeBuilder
 * that shares this class's XBuilder and header builder, and passes it the header plus a
 * DentalClaimRequest root. The root's children come from private helpers, one per section, each
 * reading one part of the claim. Sections and fields that may be left out are wrapped in
 * x.Optional, with conditions taken from small predicate methods. Enum values reach the XML either
 * as their integer value or as an index into one of two static code tables. The only shared state
 * is the three injected readonly fields, so one instance can serve repeated Build calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Dravora.eDental.Infrastructure;
using Dravora.eDental.RequestProcessing.Parameters;
using Dravora.eDental.Infrastructure.ExtensionMethods;
using StringSplitOptions = Dravora.eDental.Infrastructure.ExtensionMethods.StringSplitOptions;

namespace Dravora.eDental.Application.Xml
{
    public class ClaimRequestEnvelopeBuilder
    {
        /// <summary>
        /// Every element in the document is created through this builder, including those made by
        /// the per-call RequestEnvelopeBuilder.
        /// </summary>
        private readonly XBuilder x;
        private readonly ITransactionHeaderBuilder headerBuilder;
        /// <summary>
        /// Used only as the source of the practitioner organisation section.
        /// </summary>
        private readonly StaticData staticData;

        public ClaimRequestEnvelopeBuilder(XBuilder xBuilder, ITransactionHeaderBuilder headerBuilder, StaticData staticData)
        {
            x = xBuilder;
            this.headerBuilder = headerBuilder;
            this.staticData = staticData;
        }

        /// <summary>
        /// Returns the finished request as a string. The argument order in the root element call
        /// fixes the order of sections in the output, so a new section must be inserted at its
        /// schema position.
        /// </summary>
        public string Build(ClaimParameters claim)
        {
            // This must run before envBuilder.Build reads the header. It changes the caller's
            // header object, not a copy.
            EnforceRequiredParameters(claim.Header);

            // A fresh envelope builder is made on each call, and the same instance is reused below
            // for the organisation, practitioner and patient sections.
            RequestEnvelopeBuilder envBuilder = new RequestEnvelopeBuilder(x, headerBuilder);

            PatientDetails patient = claim.Patient;

            return envBuilder.Build(claim.Header,
                x.Element("DentalClaimRequest", new XAttribute("SchemaVersion", "1.0"),
                    FormDetails(),
                    ClaimReferenceDetails(claim.Reference),
                    envBuilder.BuildOrganisation("PractitionerOrganisationDetails", staticData),
                    envBuilder.BuildPractitioner("PractitionerDetails", claim.Dentist),
                    PatientDetails(claim, envBuilder, patient),
                    ContinuationDetails(claim.Continuation),
                    TreatmentDetails(claim),
                    DentistDeclarationDetails(claim),
                    PaymentClaimDetails(claim.Payment),
                    x.Optional(claim.Observations, Observations)));
        }

        private static void EnforceRequiredParameters(TransactionHeader header)
        {
            // Priority is overwritten whatever the caller set.
            header.Priority = MsgPriority.Normal;
            // Only a zero Sttl gets the default of 3*24*60*60 = 259200. Any non-zero value,
            // including a negative one, is kept.
            if (header.Sttl == 0)
                header.Sttl = 3*24*60*60;
        }

        private XElement FormDetails()
        {
            // All values are constants, so this section is the same for every claim.
            return x.Element("FormDetails",
                x.Element("FormType", "GP17-1"),
                x.Element("FormVersion", "0613"),
                x.Element("Source", "PMS"));
        }

        private XElement ClaimReferenceDetails(ClaimParameters.ReferenceDetails reference)
        {
            // The 000000 format pads a numeric reference to at least six digits, so 42 becomes
            // 000042. A reference longer than six digits is written in full, not cut.
            return x.Element("ClaimReferenceDetails",
                x.Element("PracticeClaimReference", $"{reference.ClaimReference:000000}"),
                x.Element("SubmissionClaimCount", reference.ResubmissionCount),
                x.Element("PractitionerPinNumber", reference.Pin),
                x.Element("DateAuthorised", reference.DateAuthorised.ToEDentalDate()),
                x.Element("PMSVersion", reference.PmsVersion));
        }

        private XElement PatientDetails(ClaimParameters claim, RequestEnvelopeBuilder envBuilder, PatientDetails patient)
        {
            return x.Element("PatientDetails",
                envBuilder.GetPatientDetails(patient),
                PatientDetailsRequestCheck(claim.PatientSearch));
        }

        private object ContinuationDetails(ClaimParameters.ContinuationDetails continuation)
        {
            return x.Optional(continuation, () => x.Element("ContinuationCaseDetails",
                x.Element("ContinuationPartNumber", continuation.PartNumber),
                x.Optional(continuation.PreviousCaseId, s => x.Element("PreviousCaseID", s))));
        }

        /// <summary>
        /// The request flag is always written. The response reference and search date follow only
        /// when WasPerformed is true.
        /// </summary>
        private object PatientDetailsRequestCheck(ClaimParameters.PatientSearchDetails patientSearch)
        {
            return x.Element("PatientDetailsRequestCheck",
                x.Element("PatientDetailsRequestFlag", patientSearch.WasPerformed),
                x.Optional(patientSearch.WasPerformed, () => new[]
                {
                    x.Element("PatientDetailsResponseReference", patientSearch.ResponseReference),
                    x.Element("PatientDetailsRequestDate", patientSearch.SearchDate.ToEDentalDate()),
                }));
        }

        /// <summary>
        /// Child order here follows the schema order of the treatment section. Chart and BPE may
        /// contribute nothing.
        /// </summary>
        private XElement TreatmentDetails(ClaimParameters claim)
        {
            ClaimParameters.TreatmentDetails t = claim.Treatment;
            return x.Element("TreatmentDetails",
                TreatmentDateDetails(claim),
                PriorApprovalDetails(t.PriorApproval),
                TreatmentTypeDetails(t),
                TreatmentArrangementsDetails(t.Arrangements),
                CompletedTreatmentDetails(t),
                DentalChartDetails(t.Chart),
                BpeDetails(t.Bpe));
        }

        private XElement TreatmentDateDetails(ClaimParameters claim)
        {
            ClaimParameters.TreatmentDetails treatment = claim.Treatment;
            // The acceptance date is always written. The completion date needs both a value and an
            // acceptance exemption other than Under18. The ?. in the factory only guards the
            // nullable read, because the predicate has already checked HasValue.
            return x.Element("TreatmentDateDetails",
                x.Element("DateOfAcceptance", treatment.AcceptanceDate.ToEDentalDate()),
                x.Optional(treatment.CompletionDate, 
                    d => d.HasValue && ExemptionIsNotUnder18(claim), 
                    () => x.Element("DateOfCompletion", treatment.CompletionDate?.ToEDentalDate())));
        }

        private static bool ExemptionIsNotUnder18(ClaimParameters claim)
        {
            // With no OnAcceptance details, the ?. yields null, which is not equal to Under18, so
            // the method returns true.
            return claim.Payment.OnAcceptance?.Exemption != ClaimParameters.PaymentDetails.ExemptionType.Under18;
        }

        private object PriorApprovalDetails(ClaimParameters.TreatmentDetails.PriorApprovalDetails approval)
        {
            // The approval date is always inside the block. The reference element is added only
            // when a reference string is present.
            return x.Optional(approval, a => x.Element("PriorApprovalDetails",
                x.Element("DateOfApproval", a.Date.ToEDentalDate()),
                x.Optional(a.Reference, s => x.Element("PriorApprovalReference", s))));
        }

        private XElement TreatmentTypeDetails(ClaimParameters.TreatmentDetails treatment)
        {
            // GDSClaim and NonGDSClaim are always written as opposite booleans from the single
            // GdsClaim flag.
            return x.Element("TreatmentTypeDetails",
                x.Element("TypeOfClaimDetails", x.Element("TypeOfClaimCode", (int)treatment.ClaimType)),
                x.Element("GDSClaim", treatment.GdsClaim),
                x.Element("NonGDSClaim", !treatment.GdsClaim));
        }

        private object TreatmentArrangementsDetails(ClaimParameters.TreatmentDetails.ArrangementsDetails arrangements)
        {
            // Field reads sit inside the lambda, so they run only if the factory is invoked. Most
            // flags are written as plain values, while the referral reason and the no-radiographs
            // remark may be omitted.
            return x.Optional(arrangements, () => x.Element("TreatmentArrangementsDetails",
                x.Element("ExternalMouthTrauma", arrangements.Trauma),
                x.Element("SpecialNeeds", arrangements.SpecialNeeds),
                ReferralReasonDetails(arrangements.ReferralReason),
                x.Element("ModelsAvailable", arrangements.Models),
                x.Element("RadiographsAvailable", arrangements.Radiographs),
                x.Optional(arrangements.WhyNoRadiographs, s => x.Element("NoRadiographsRemarks", s)),
                x.Element("Orthodontic", arrangements.Orthodontic)));
        }

        private object ReferralReasonDetails(ClaimParameters.TreatmentDetails.ReferralReason reason)
        {
            // Comparing the enum with the literal 0 means only an enum value of zero suppresses
            // the block. Any other value, named or not, is written as its integer.
            return x.Optional(reason != 0, () => x.Element("ReferralReasonDetails",
                x.Element("ReferralReasonCode", (int)reason)
            ));
        }

        private object CompletedTreatmentDetails(ClaimParameters.TreatmentDetails treatment)
        {
            // HasTreatments treats a null list and an empty list the same way, so the section
            // needs at least one treatment.
            return x.Optional(treatment, HasTreatments, () => x.Element("CompletedTreatmentDetails",
                treatment.Treatments.Select(Treatment),
                x.Optional(treatment.CurObservations, s => x.Element("CURObservations", s))));
        }

        private static bool HasTreatments(ClaimParameters.TreatmentDetails treatment)
        {
            return (treatment.Treatments != null && treatment.Treatments.Count > 0);
        }

        private XElement Treatment(ClaimParameters.TreatmentDetails.NhsTreatment treatment)
        {
            // Code, qualifier and value are always present. The CURFlag element is written only as
            // true, so a false flag leaves it out.
            return x.Element("Treatment",
                x.Element("TreatmentCode", treatment.Code),
                x.Element("TreatmentQualifier", treatment.Qualifier),
                x.Element("TreatmentValue", treatment.Value.ToMoneyString()),
                Teeth(treatment.Teeth),
                x.Optional(treatment.CurFlag, () => x.Element("CURFlag", true)));
        }

        private XElement[] Teeth(IEnumerable<ClaimParameters.TreatmentDetails.NhsTooth> teeth)
        {
            // A null teeth sequence returns null instead of an empty array. ToArray builds the
            // elements at once rather than leaving a deferred query.
            return teeth?.Select(t => x.Element("Teeth",
                    x.Element("ToothNotation", t.Tooth),
                    SupernumeraryFlag(t.Supernumerary))
                ).ToArray();
        }

        private object SupernumeraryFlag(bool flag)
        {
            // Because the flag is the condition, the element, when present, always carries true.
            return x.Optional(flag, () => x.Element("SupernumeraryFlag", flag));
        }

        private object DentalChartDetails(ICollection<ClaimParameters.TreatmentDetails.NhsCharting> chart)
        {
            // A null or empty chart produces no DentalChartDetails element, and each chart entry
            // becomes one DentalChart child.
            return x.Optional(chart, HasChart, () => x.Element("DentalChartDetails",
                chart.Select(DentalChart)));
        }

        private bool HasChart(ICollection<ClaimParameters.TreatmentDetails.NhsCharting> chart)
        {
            return (chart != null && chart.Count > 0);
        }

        private XElement DentalChart(ClaimParameters.TreatmentDetails.NhsCharting tooth)
        {
            // Child order is tooth, supernumerary flag, annotation, surface, then material. Any of
            // the last four can drop out for a given tooth.
            return x.Element("DentalChart",
                x.Element("ToothNotation", tooth.Tooth),
                SupernumeraryFlag(tooth.Supernumerary),
                AnnotationCodeDetails(tooth.Annotation),
                ToothSurfaceDetails(tooth.Surface),
                MaterialDetails(tooth.Material));
        }

        private object MaterialDetails(ClaimParameters.TreatmentDetails.NhsCharting.MaterialCode material)
        {
            // Material None leaves out the whole MaterialDetails block, not just the code.
            return x.Optional(material, HasMaterial, 
                () => x.Element("MaterialDetails",
                x.Element("MaterialCode", FirstLetterOfMaterialCode(material))));
        }

        private static bool HasMaterial(ClaimParameters.TreatmentDetails.NhsCharting.MaterialCode material)
        {
            return (material != ClaimParameters.TreatmentDetails.NhsCharting.MaterialCode.None);
        }

        private static char FirstLetterOfMaterialCode(ClaimParameters.TreatmentDetails.NhsCharting.MaterialCode material)
        {
            // Takes the first character of the enum member's name. A value with no named member
            // formats as digits, so 7 would give '7'.
            return material.ToString()[0];
        }

        /// <summary>
        /// Indexed by the integer value of AnnotationCode. It has 15 entries, so values 0 to 14 are
        /// valid.
        /// </summary>
        private static readonly string[] annotationCodes =
        { 
            "", "M", "Z", "R", "E", 
            "D", "C", "BR", "BP", "F", 
            "IN", "U", "IM", "V", "O"
        };

        private XElement ToothSurfaceDetails(string surface)
        {
            // Null, empty or whitespace-only surfaces return null. Other strings are written
            // unchanged, without trimming.
            return string.IsNullOrWhiteSpace(surface) ? null : x.Element("ToothSurfaceDetails", x.Element("ToothSurfaceCode", surface));
        }

        private object AnnotationCodeDetails(ClaimParameters.TreatmentDetails.NhsCharting.AnnotationCode annotation)
        {
            // Annotation None omits the block, so the empty first entry of annotationCodes is
            // reached only by a non-None member whose value is 0.
            return x.Optional(annotation, IsAnnotated,
                () => x.Element("AnnotationCodeDetails", x.Element("AnnotationCode", GetAnnotationCode(annotation))));
        }

        private static bool IsAnnotated(ClaimParameters.TreatmentDetails.NhsCharting.AnnotationCode annotation)
        {
            return (annotation != ClaimParameters.TreatmentDetails.NhsCharting.AnnotationCode.None);
        }

        private string GetAnnotationCode(ClaimParameters.TreatmentDetails.NhsCharting.AnnotationCode annotation)
        {
            // The cast to int is what ties the enum to the table position. For example, value 3
            // returns the fourth entry.
            int index = (int) annotation;
            // Negative and too-large values are both rejected, because an enum can hold any
            // integer, not only its named members.
            if (index < 0 || index >= annotationCodes.Length)
                throw new ArgumentException($"Annotation {annotation} code outside bounds of array.", nameof(annotation));
            return annotationCodes[index];
        }

        private object BpeDetails(ClaimParameters.TreatmentDetails.BpeCharting bpe)
        {
            // The upper jaw's elements come before the lower jaw's. Both jaws must be present
            // whenever BPE data is given.
            return x.Optional(bpe, b => x.Element("BPEDetails",
                BpeJaw("Upper", b.Upper),
                BpeJaw("Lower", b.Lower)));
        }

        private XElement[] BpeJaw(string jawName, ClaimParameters.TreatmentDetails.BpeCharting.Jaw jaw)
        {
            // A BPE block with a missing jaw is rejected here with an exception rather than
            // written in part.
            if (jaw == null)
                throw new ArgumentNullException(nameof(jaw), $"{jawName} jaw data is missing.");

            // Element names are built by joining strings, so Upper gives UpperLeft, UpperAnterior
            // and UpperRight.
            return new[]
            {
                x.Element(jawName + "Left", jaw.Left),
                x.Element(jawName + "Anterior", jaw.Anterior),
                x.Element(jawName + "Right", jaw.Right),
            };
        }

        private XElement DentistDeclarationDetails(ClaimParameters claim)
        {
            // Reads claim.Declaration.Dentist and claim.Declaration.Patient, so both must be set.
            return x.Element("DentistsDeclarationDetails",
                DentistDeclaration(claim.Declaration.Dentist),
                PatientDeclaration(claim));
        }

        private XElement DentistDeclaration(ClaimParameters.DeclarationDetails.DentistDeclaration declaration)
        {
            // The refused-treatment group comes before the PFTR group, and the Declaration value
            // always ends the element.
            return x.Element("DentistDeclaration",
                RefusedTreatment(declaration),
                Pftr(declaration),
                x.Element("Declaration", declaration.Declaration));
        }

        private object Pftr(ClaimParameters.DeclarationDetails.DentistDeclaration declaration)
        {
            // The whole group depends on Pftr. PFTR is therefore written only as true, and the fee
            // and observations go with it.
            return x.Optional(declaration, d => d.Pftr, () => new object[]
            {
                x.Element("PFTR", declaration.Pftr),
                x.Element("PFTRFeeRequired", declaration.PftrFee),
                x.Optional(declaration.PftrObservations, s => x.Element("PFTRFeeRequiredObservations", s)),
            });
        }

        private object RefusedTreatment(ClaimParameters.DeclarationDetails.DentistDeclaration declaration)
        {
            // Same pattern as Pftr. A false RefusedTreatment omits both the flag and its
            // observations.
            return x.Optional(declaration, d => d.RefusedTreatment, () => new object[]
            {
                x.Element("PatientRefusedTreatment", declaration.RefusedTreatment),
                x.Optional(declaration.RefusedObservations, s => x.Element("PatientRefusedTreatmentObservations", s))
            });
        }

        private XElement PatientDeclaration(ClaimParameters claim)
        {
            // The acceptance declaration is always written, and the completion declaration depends
            // on ShouldIncludeCompletionDeclaration.
            return x.Element("PatientDeclaration",
                GetDeclaration("Acceptance", claim.Declaration.Patient.OnAcceptance),
                x.Optional(ShouldIncludeCompletionDeclaration(claim), () => GetDeclaration("Completion", claim.Declaration.Patient.OnCompletion)));
        }

        /// <summary>
        /// Gates the DeclarationOnCompletion element. It is sent only when the dentist has not
        /// declared PFTR and the acceptance exemption is not Under18. The acceptance declaration
        /// is always sent.
        /// </summary>
        private static bool ShouldIncludeCompletionDeclaration(ClaimParameters claim)
        {
            return PatientDidNotFailToReturn(claim) && ExemptionIsNotUnder18(claim);
        }

        private static bool PatientDidNotFailToReturn(ClaimParameters claim)
        {
            // Inverts the dentist's PFTR flag. This makes a PFTR claim drop the completion
            // declaration.
            return !claim.Declaration.Dentist.Pftr;
        }

        private XElement GetDeclaration(string type, ClaimParameters.DeclarationDetails.PatientDeclaration.OnAcceptanceCompletion declaration)
        {
            // The element name is composed from type, giving DeclarationOnAcceptance or
            // DeclarationOnCompletion. The name, address and postcode gate apply only when Who is
            // Representative.
            return x.Element($"DeclarationOn{type}",
                x.Element("PatientOrRepresentativeDetails", x.Element("PatientOrRepresentativeCode", (int)declaration.Who)),
                x.Element("PatientOrRepresentativeSignature", declaration.Signature),
                x.Element("PatientOrRepresentativeSignatureDate", declaration.Date.ToEDentalDate()),
                x.Optional(declaration, d => IsRepresentative(d.Who), d => new object[]
                {
                    RepresentativeName(d.Representative),
                    x.Optional(d.Representative, HasPostcode, RepresentativeAddress),
                }));
        }

        private static bool HasPostcode(Person representative)
        {
            // The address block needs a postcode with at least one non-whitespace character.
            // Without it, no address is sent, even if address lines exist.
            return !string.IsNullOrWhiteSpace(representative.Postcode);
        }

        private XElement RepresentativeName(Person representative)
        {
            return x.Element("RepresentativeName",
                x.Element("FamilyName", representative.Surname),
                x.Element("GivenName", representative.Forename));
        }

        private static bool IsRepresentative(ClaimParameters.DeclarationDetails.PatientDeclaration.DeclaringParty party)
        {
            return party == ClaimParameters.DeclarationDetails.PatientDeclaration.DeclaringParty.Representative;
        }

        private object RepresentativeAddress(ClaimParameters.DeclarationDetails.PatientDeclaration.RepresentativeDetails representative)
        {
            // Address lines are split with empty lines removed, so blank lines in the source never
            // become empty AddressLine elements. PostCode is always inside the block.
            return x.Element("RepresentativeAddress",
                x.Optional(representative.Address, 
                    address => x.Element("AddressLines", address.SplitIntoLines(StringSplitOptions.RemoveEmptyLines).Select(line => x.Element("AddressLine", line)))),
                x.Element("PostCode", representative.Postcode),
                x.Optional(representative.Telephone, s => x.Element("TelephoneNo", s)));
        }

        private object PaymentClaimDetails(ClaimParameters.PaymentDetails payment)
        {
            // Amounts are always written. The exemption block appears if either the acceptance or
            // the completion details carry an exemption.
            return x.Element("PaymentClaimDetails",
                TreatmentAmountDetails(payment),
                x.Optional(IsExempt(payment), () => ExemptionDetails(payment)));
        }

        private XElement ExemptionDetails(ClaimParameters.PaymentDetails payment)
        {
            // Completion status comes first. Acceptance status is added only when StatusChanged is
            // set and the acceptance details are themselves exempt.
            return x.Element("ExemptionDetails", 
                x.Optional(IsExempt(payment.OnCompletion), () => ExemptionDetails("ExemptionOrRemissionStatusDetails", payment.OnCompletion)),
                x.Optional(payment.StatusChanged, () => x.Element("ExemptionOrRemissionStatusChanged", true)),
                x.Optional(payment.StatusChanged && IsExempt(payment.OnAcceptance), () => ExemptionDetails("ExemptionOrRemissionStatusOnAcceptanceDetails", payment.OnAcceptance)));
        }

        private object ExemptionDetails(string tag, ClaimParameters.PaymentDetails.ExemptionDetails exemption)
        {
            // GetBenefitCode throws for None, so this overload must only be reached with exempt
            // details, as both callers check. Ag2 and Ag3 write the trimmed certificate under
            // different element names, and EvidenceNotProduced is always written.
            return x.Element(tag, 
                x.Element("BenefitCategoryDetails", x.Element("BenefitCategoryCode", GetBenefitCode(exemption.Exemption))),
                x.Optional(exemption, e => e.Exemption == ClaimParameters.PaymentDetails.ExemptionType.Ag2, 
                    e => x.Element("HCCertificateDetails", x.Element("HC2CertificateNumber", e.Certificate.Trim()))),
                x.Optional(exemption, e => e.Exemption == ClaimParameters.PaymentDetails.ExemptionType.Ag3, 
                    e => x.Element("HCCertificateDetails", x.Element("HC3CertificateNumber", e.Certificate.Trim()))),
                x.Optional(exemption.Recipient, BenefitRecipient),
                x.Element("EvidenceNotProduced", exemption.NoEvidence));
        }

        private object BenefitRecipient(ClaimParameters.PaymentDetails.RecipientDetails recipient)
        {
            // Returns the name and optional birth date and NI number as a flat array, which
            // becomes siblings inside the status element.
            return new [] 
            {
                BenefitRecipientName(recipient),
                x.Optional(recipient.DateOfBirth, d => x.Element("BenefitRecipientDateOfBirth", d.Value.ToEDentalDate())),
                x.Optional(recipient.NiNumber, s => x.Element("BenefitRecipientNINumber", s)),
            };
        }

        private object BenefitRecipientName(ClaimParameters.PaymentDetails.RecipientDetails recipient)
        {
            return x.Element("BenefitRecipientName",
                x.Element("FamilyName", recipient.Surname),
                x.Element("GivenName", recipient.Forename));
        }

        /// <summary>
        /// Indexed by the integer value of ExemptionType. It has 13 entries, and index 0 is never
        /// returned because None is rejected first.
        /// </summary>
        private static readonly string[] benefitCodes =
        {
            "",
            "18", "ED", "PR", "NM", "IS",
            "TC", "PC", "JS", "H2", "H3",
            "ES", "UC",
        };

        private static string GetBenefitCode(ClaimParameters.PaymentDetails.ExemptionType exemption)
        {
            // None is checked before the bounds test, so a missing exemption gets its own error
            // instead of an empty code.
            if (exemption == ClaimParameters.PaymentDetails.ExemptionType.None)
                throw new InvalidOperationException("Benefit code can't be none.");

            int index = (int) exemption;
            // This bounds check catches enum values outside the table, for example 13 or any
            // negative number.
            if (index < 0 || index >= benefitCodes.Length)
                throw new IndexOutOfRangeException($"Exemption code {exemption} ({index}) outside bounds of benefit array.");

            return benefitCodes[index];
        }

        private static bool IsExempt(ClaimParameters.PaymentDetails payment)
        {
            // A payment counts as exempt when either stage has an exemption, and null stages count
            // as not exempt.
            return IsExempt(payment.OnAcceptance) || IsExempt(payment.OnCompletion);
        }

        private static bool IsExempt(ClaimParameters.PaymentDetails.ExemptionDetails details)
        {
            return details != null && IsExempt(details.Exemption);
        }

        private static bool IsExempt(ClaimParameters.PaymentDetails.ExemptionType exemption)
        {
            return exemption != ClaimParameters.PaymentDetails.ExemptionType.None;
        }

        private XElement TreatmentAmountDetails(ClaimParameters.PaymentDetails payment)
        {
            // Both amounts are always present, even when they are zero.
            return x.Element("TreatmentAmountDetails",
                x.Element("PatientCharge", payment.Patient.ToMoneyString()),
                x.Element("AmountClaimed", payment.Total.ToMoneyString()));
        }

        private XElement Observations(string observations)
        {
            // StringSplitOptions.None is passed here, while addresses pass RemoveEmptyLines. Each
            // resulting line becomes its own ObservationsText element.
            return x.Element("ObservationsDetails", observations.SplitIntoLines(StringSplitOptions.None).Select(line => x.Element("ObservationsText", line)));
        }
    }
}

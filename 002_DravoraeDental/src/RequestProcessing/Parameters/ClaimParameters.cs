/*
 * Holds the params of a claim request as nested classes, filled by Json.NET from the request's
 * JSON, as the tests do with ToObject. Keys such as "payment" and "onAcceptance" reach these
 * properties by Json.NET's case-insensitive name matching, and enum values are given by name, such
 * as "Under18". Header, Dentist and Patient reuse the shared Xml types; the other parts cover the
 * reference, the patient search, the continuation, the treatment with its charting, the
 * declarations, and the payment with its exemptions. Several enums are sent as codes chosen by
 * position or by letter, so reordering or inserting members changes what the builder writes.
 */
using System;
using System.Collections.Generic;
using Dravora.eDental.Application.Xml;

namespace Dravora.eDental.RequestProcessing.Parameters
{
    /// <summary>
    /// The params of a claim request: everything ClaimRequestEnvelopeBuilder writes into a GP17
    /// claim.
    /// </summary>
    public class ClaimParameters
    {
        public TransactionHeader Header { get; set; }
        public ReferenceDetails Reference { get; set; }
        public DentistDetails Dentist { get; set; }
        public PatientDetails Patient { get; set; }
        /// <summary>
        /// Details of an earlier patient search; WasPerformed tells whether one was made.
        /// </summary>
        public PatientSearchDetails PatientSearch { get; set; }
        public ContinuationDetails Continuation { get; set; }
        public TreatmentDetails Treatment { get; set; }
        public DeclarationDetails Declaration { get; set; }
        public PaymentDetails Payment { get; set; }
        public string Observations { get; set; }

        public class ReferenceDetails
        {
            public int ClaimReference { get; set; }
            public int ResubmissionCount { get; set; }
            public string Pin { get; set; }
            public DateTime DateAuthorised { get; set; }
            public string PmsVersion { get; set; }
        }

        public class PatientSearchDetails
        {
            public bool WasPerformed { get; set; }
            public string ResponseReference { get; set; }
            public DateTime SearchDate { get; set; }
        }

        public class ContinuationDetails
        {
            public int PartNumber { get; set; }
            public string PreviousCaseId { get; set; }
        }

        public class TreatmentDetails
        {
            public DateTime AcceptanceDate { get; set; }
            /// <summary>
            /// Nullable; the builder leaves DateOfCompletion out for an Under18 exemption on
            /// acceptance, and keeps it when PFTR is set.
            /// </summary>
            public DateTime? CompletionDate { get; set; }
            public PriorApprovalDetails PriorApproval { get; set; }
            public int ClaimType { get; set; }
            public bool GdsClaim { get; set; }
            public ArrangementsDetails Arrangements { get; set; }
            public List<NhsTreatment> Treatments { get; set; }
            public string CurObservations { get; set; }
            /// <summary>
            /// Each entry becomes one DentalChart element, even when it has no annotation or
            /// material; for example, three entries of which two carry annotations give three
            /// DentalChart elements but only two AnnotationCode values.
            /// </summary>
            public List<NhsCharting> Chart { get; set; }
            /// <summary>
            /// Optional, but when given it needs both Upper and Lower; a missing jaw makes the
            /// build throw ArgumentNullException.
            /// </summary>
            public BpeCharting Bpe { get; set; }

            public class PriorApprovalDetails
            {
                public DateTime Date { get; set; }
                public string Reference { get; set; }
            }

            public class ArrangementsDetails
            {
                public bool Trauma { get; set; }
                public bool SpecialNeeds { get; set; }
                public ReferralReason ReferralReason { get; set; }
                public bool Models { get; set; }
                public bool Radiographs { get; set; }
                public string WhyNoRadiographs { get; set; }
                public bool Orthodontic { get; set; }
            }

            /// <summary>
            /// Sent as its number; None (0) sends no referral reason.
            /// </summary>
            public enum ReferralReason
            {
                None
            }

            public class NhsTreatment
            {
                public string Code { get; set; }
                public string Qualifier { get; set; }
                public decimal Value { get; set; }
                public bool CurFlag { get; set; }
                public List<NhsTooth> Teeth { get; set; }
            }

            public class NhsTooth
            {
                public int Tooth { get; set; }
                public bool Supernumerary { get; set; }
            }

            /// <summary>
            /// Derives from NhsTooth, so each chart entry carries its tooth number and
            /// supernumerary flag alongside the annotation, surface and material.
            /// </summary>
            public class NhsCharting : NhsTooth
            {
                /// <summary>
                /// Positional: each member after None is sent as the builder's annotation code of
                /// the same index (M, Z, R, E, D, C, BR, BP, F, IN, U, IM, V, O).
                /// </summary>
                public enum AnnotationCode
                {
                    /// <summary>
                    /// None must stay first: it is the default of an entry with no annotation and
                    /// writes no AnnotationCode. By position, GoldInlay (10) goes out as IN and
                    /// Other (14) as O.
                    /// </summary>
                    None,
                    Missing,
                    MissingSpaceClosed,
                    RootPresent,
                    ToBeExtracted,
                    ArtificialPresent,
                    CrownPresent,
                    BridgeRetainerPresent,
                    BridgePonticPresent,
                    Filling,
                    GoldInlay,
                    Unerupted,
                    Implant,
                    Veneer,
                    Other
                }

                /// <summary>
                /// Sent as the first letter of its name.
                /// </summary>
                public enum MaterialCode
                {
                    /// <summary>
                    /// None, the default, writes no MaterialCode; Glass goes out as G.
                    /// </summary>
                    None,
                    Amalgam,
                    Resin,
                    Glass
                }

                public AnnotationCode Annotation { get; set; }
                public string Surface { get; set; }
                public MaterialCode Material { get; set; }
            }

            public class BpeCharting
            {
                public Jaw Upper { get; set; }
                public Jaw Lower { get; set; }

                public class Jaw
                {
                    /// <summary>
                    /// One BPE score per sextant, held as text; the tests send values such as "1"
                    /// and "*".
                    /// </summary>
                    public string Left { get; set; }
                    public string Anterior { get; set; }
                    public string Right { get; set; }
                }
            }
        }

        public class DeclarationDetails
        {
            public DentistDeclaration Dentist { get; set; }
            public PatientDeclaration Patient { get; set; }

            public class DentistDeclaration
            {
                public bool RefusedTreatment { get; set; }
                public string RefusedObservations { get; set; }
                /// <summary>
                /// With Pftr and PftrFee set, the claim carries PFTRFeeRequired true and no
                /// DeclarationOnCompletion, while DateOfCompletion stays.
                /// </summary>
                public bool Pftr { get; set; }
                public bool PftrFee { get; set; }
                public string PftrObservations { get; set; }
                public bool Declaration { get; set; }
            }

            public class PatientDeclaration
            {
                public OnAcceptanceCompletion OnAcceptance { get; set; }
                /// <summary>
                /// Becomes DeclarationOnCompletion, which is left out for an Under18 exemption on
                /// acceptance and when PFTR is set.
                /// </summary>
                public OnAcceptanceCompletion OnCompletion { get; set; }

                /// <summary>
                /// Sent as its number.
                /// </summary>
                public enum DeclaringParty
                {
                    /// <summary>
                    /// Patient is 0 and Representative is 1, the number written as
                    /// PatientOrRepresentativeCode, so the order must stay.
                    /// </summary>
                    Patient,
                    Representative
                }

                public class OnAcceptanceCompletion
                {
                    public DeclaringParty Who { get; set; }
                    public bool Signature { get; set; }
                    public DateTime Date { get; set; }
                    /// <summary>
                    /// Named in the declaration when Who is Representative; its Address lines
                    /// become AddressLine elements with blank lines dropped, so "3 Lane\n\nTown"
                    /// gives "3 Lane" and "Town".
                    /// </summary>
                    public RepresentativeDetails Representative { get; set; }
                }

                /// <summary>
                /// A Person with a telephone number added.
                /// </summary>
                public class RepresentativeDetails : Person
                {
                    public string Telephone { get; set; }
                }
            }
        }

        public class PaymentDetails
        {
            public decimal Patient { get; set; }
            public decimal Total { get; set; }
            /// <summary>
            /// Written as ExemptionOrRemissionStatusChanged; when true, OnCompletion fills the
            /// current status details and OnAcceptance fills the status-on-acceptance details.
            /// </summary>
            public bool StatusChanged { get; set; }
            /// <summary>
            /// An Under18 exemption here drops the completion date and the patient's completion
            /// declaration. A claim given no exemption writes no ExemptionDetails at all.
            /// </summary>
            public ExemptionDetails OnAcceptance { get; set; }
            public ExemptionDetails OnCompletion { get; set; }

            /// <summary>
            /// Positional: each member after None is sent as the builder's benefit code of the same
            /// index (18, ED, PR, NM, IS, TC, PC, JS, H2, H3, ES, UC).
            /// </summary>
            public enum ExemptionType
            {
                /// <summary>
                /// Codes follow position: IncomeSupport (5) goes out as IS, and Ag2 (9) as H2.
                /// </summary>
                None,
                Under18,
                Education,
                Pregnant,
                NursingMother,
                IncomeSupport,
                TaxCredit,
                PensionCredit,
                JobseekersAllowance,
                Ag2,
                Ag3,
                EmploymentAndSupportAllowance,
                UniversalCredit
            }

            public class ExemptionDetails
            {
                public ExemptionType Exemption { get; set; }
                /// <summary>
                /// Trimmed when written as HC2CertificateNumber, so " 123 " becomes "123".
                /// </summary>
                public string Certificate { get; set; }
                /// <summary>
                /// Its NiNumber is written as BenefitRecipientNINumber.
                /// </summary>
                public RecipientDetails Recipient { get; set; }
                public bool NoEvidence { get; set; }
            }

            public class RecipientDetails
            {
                public string Surname { get; set; }
                public string Forename { get; set; }
                /// <summary>
                /// Nullable, so a recipient can be given without a date of birth.
                /// </summary>
                public DateTime? DateOfBirth { get; set; }
                public string NiNumber { get; set; }
            }
        }
    }
}

/*
 * Converts a patient details reply into "patientSearch" JSON. It carries the request and response
 * references, a found flag, the matched CHI number, previous treatments, errors and every returned
 * patient. chi becomes an empty string when MatchedCHINumber is absent.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Dravora.eDental.Application;
using Dravora.eDental.Infrastructure.ExtensionMethods;

namespace Dravora.eDental.ResponseProcessing.Responses
{
    [ResponseHandler("DentalPatientDetailsResponseEnv")]
    public class PatientSearchResponse : ResponseHandler
    {
        protected override Message GetJsonResponse(XElement root, string transactionId, double when)
        {
            var body = GetBodyElement(root, ns + "DentalPatientDetailsResponse");

            return GetJsonResponse("patientSearch", transactionId, new
            {
                transactionId,
                when,

                requestReference = body.Descendant(ns + "PatientDetailsRequestReference").Value,
                responseReference = body.Descendant(ns + "PatientDetailsResponseReference").Value,
                found = body.Descendant(ns + "PatientFoundFlag").AsBool(),
                chi = body.DescendantOrDefault(ns + "MatchedCHINumber")?.Value ?? string.Empty,

                treatments = GetTreatments(body),
                errors = GetErrors(body),

                patients = new List<object>(from x in body.Descendants(ns + "PatientDetails")
                    select new
                    {
                        // Patients are taken from every PatientDetails descendant of the body, not
                        // only direct children, and the List wrapper runs the query at once.
                        familyName = x.Element(ns + "FamilyName").ValueOrDefault(),
                        givenName = x.Element(ns + "GivenName").ValueOrDefault(),
                        dob = x.Element(ns + "DateOfBirth").AsDelphiDate(),
                        sex = x.Element(ns + "Sex").ValueOrDefault(),
                        postcode = x.Element(ns + "PostCode").ValueOrDefault()
                    })
            });
        }

        private List<object> GetTreatments(XElement body)
        {
            var result = new List<object>();

            // With no TreatmentDetails element the list stays empty instead of failing; otherwise
            // each Items descendant becomes one entry.
            var details = body.DescendantOrDefault(ns + "TreatmentDetails");
            if (details != null)
                result.AddRange(details.Descendants(ns + "Items").Select(x => new
                {
                    item = x.Element(ns + "TreatmentItem").ValueOrDefault(),
                    description = x.Element(ns + "TreatmentDescription").ValueOrDefault(),
                    notation = x.Element(ns + "ToothNotation").ValueOrDefault(),
                    claimDate = x.Descendant(ns + "LastTreatmentClaimDate").AsDelphiLocalDate()
                }).ToList());

            return result;
        }
    }
}

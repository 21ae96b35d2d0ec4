/*
 * Converts a reconciliation file reply into "schedule" JSON. It carries the sttl, the schedule
 * date and the errors, then each ScheduleDetails with its list and schedule numbers and every
 * ItemsOfService beneath it.
 */
using System.Linq;
using System.Xml.Linq;
using Dravora.eDental.Application;
using Dravora.eDental.Infrastructure.ExtensionMethods;

namespace Dravora.eDental.ResponseProcessing.Responses
{
    [ResponseHandler("DentalReconciliationFileResponseEnv")]
    public class ScheduleResponse : ResponseHandler
    {
        protected override Message GetJsonResponse(XElement root, string transactionId, double when)
        {
            // The body is ResponseDetails, but sttl is searched for across the whole root rather
            // than within the body.
            var body = GetBodyElement(root, ns + "ResponseDetails");

            return GetJsonResponse("schedule", transactionId, new
            {
                transactionId,
                when,

                sttl = root.Descendant(ns + "AppSTTL").AsInteger(),
                date = body.Element(ns + "ScheduleDate").AsDelphiLocalDate(),

                errors = GetErrors(body),

                schedules = body.Descendants(ns + "ScheduleDetails").Select(d => new
                {
                    listNumber = d.Element(ns + "ListNumber")?.Value,   
                    scheduleNumber = d.Element(ns + "ScheduleNumber").AsInteger(),
                    items = d.Descendants(ns + "ItemsOfService").Select(x =>
                    {
                        var referenceNumber = x.Element(ns + "ReferenceNumber").AsInteger();
                        var amountAuthorised = x.Element(ns + "AmountAuthorised").AsDouble();
                        var patientChargeAuthorised = x.Element(ns + "PatientChargeAuthorised").AsDouble();
                        // RemissionAmount has an explicit default: when the element is absent, ?.
                        // yields null and the amount becomes 0.
                        var remissionAmount = x.Element(ns + "RemissionAmount")?.AsDouble() ?? 0;
                        // A missing CHINumber gives null, which serializes as JSON null rather
                        // than as an empty string.
                        var chi = x.Element(ns + "CHINumber")?.Value;

                        return new
                        {
                            referenceNumber,
                            amountAuthorised,
                            patientChargeAuthorised,
                            remissionAmount,
                            chi,
                        };
                    }).ToList()
                }).ToList()
            });
        }
    }
}

using Dravora.eDental.Application.Xml;

namespace Dravora.eDental.RequestProcessing.Parameters
{
    /// <summary>
    /// The params of a patientSearch request. ResponseReference is set for a secondary search.
    /// </summary>
    public class PatientSearchParameters
    {
        public TransactionHeader Header { get; set; }
        public PatientDetails Patient { get; set; }
        public DentistDetails Dentist { get; set; }
        public string SearchReference { get; set; }
        public string ResponseReference { get; set; }
        public int PatientCode { get; set; }
    }
}

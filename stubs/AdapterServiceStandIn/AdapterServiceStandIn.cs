// Stand-in for the Adapter Service, the Windows service that carries messages to and from the NHS.
// It hosts IAdapterService (duplex, with sessions) and IAdapterAdminService on the addresses of the
// Client API's configuration file, keeps a queue of replies and an audit trail in memory, and does
// not reach the NHS: it acknowledges and answers eDental request envelopes from their own values,
// and sends any other request back as its reply.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Threading;
using System.Xml.Linq;
using AdapterSuite.ClientApi.AdapterService;

namespace AdapterServiceStandIn
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class AdapterServiceStandIn : IAdapterService, IAdapterAdminService, IDisposable, IServiceBehavior, IErrorHandler
    {
        public const string BackupExistsFault = "800002";
        public const string NoBackupFault = "800003";

        private readonly object locker = new object();
        private readonly List<IAdapterServiceCallback> subscribers = new List<IAdapterServiceCallback>();
        private readonly List<QueuedReply> queue = new List<QueuedReply>();
        private readonly List<string> auditTrail = new List<string>();
        private readonly TimeSpan outstandingAfter;
        private readonly Timer outstandingTimer;
        private ServiceHost[] hosts = new ServiceHost[0];

        public AdapterServiceStandIn(TimeSpan outstandingAfter)
        {
            this.outstandingAfter = outstandingAfter;
            outstandingTimer = new Timer(_ => RaiseOutstanding(), null, 1000, 1000);
        }

        /// <summary>
        /// Opens both services on the addresses of the client endpoints in the given configuration
        /// file, after creating the Client API's event source and log when they are missing.
        /// </summary>
        public void Open(string configFile)
        {
            if (!EventLog.SourceExists("ClientApi"))
                EventLog.CreateEventSource("ClientApi", "AdapterSuite");

            var config = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap {ExeConfigFilename = configFile}, ConfigurationUserLevel.None);
            var endpoints = ServiceModelSectionGroup.GetSectionGroup(config).Client.Endpoints.Cast<ChannelEndpointElement>().ToList();
            var binding = new NetTcpBinding(SecurityMode.None) {TransactionFlow = true};

            // One host for each contract: Mono's ServiceHost listens on the first port alone. Its Open
            // leaves an ambient transaction on the calling thread, so the caller's is put back.
            var current = System.Transactions.Transaction.Current;
            hosts = new[] {typeof(IAdapterService), typeof(IAdapterAdminService)}.Select(contract =>
            {
                var host = new ServiceHost(this);
                host.Description.Behaviors.Add(this);
                host.AddServiceEndpoint(contract, binding, endpoints.Single(x => x.Contract == "AdapterService." + contract.Name).Address);
                host.Open();
                return host;
            }).ToArray();
            System.Transactions.Transaction.Current = current;
        }

        /// <summary>Closes the services, as when the Adapter Service stops.</summary>
        public void Close()
        {
            lock (locker) subscribers.Clear();
            foreach (var host in hosts)
                host.Close();
            hosts = new ServiceHost[0];
        }

        public void Dispose()
        {
            outstandingTimer.Dispose();
            Close();
        }

        /// <summary>
        /// Gives the replies for a request. The NHS is not reached: an eDental request envelope is
        /// acknowledged and answered from its own values, and any other request comes back as it
        /// is.
        /// </summary>
        protected virtual IEnumerable<string> GetReplies(string request)
        {
            XElement envelope = null;
            try
            {
                envelope = XElement.Parse(request);
            }
            catch (System.Xml.XmlException)
            {
            }

            if (envelope?.Name.Namespace != EDental || !eDentalReplies.ContainsKey(envelope.Name.LocalName))
                return new[] {request};

            var reply = eDentalReplies[envelope.Name.LocalName](envelope);
            return new[]
            {
                Reply(envelope, "AcknowledgeEnv", new XElement(EDental + "Acknowledge",
                    new XElement(EDental + "Code", 0),
                    new XElement(EDental + "Description", "Received by the Adapter Service stand-in."))),
                Reply(envelope, reply.Name.LocalName + "Env", reply)
            };
        }

        private static readonly XNamespace EDental = "http://www.eps.nds.scot.nhs.uk";

        private static readonly Dictionary<string, Func<XElement, XElement>> eDentalReplies = new Dictionary<string, Func<XElement, XElement>>
        {
            ["DentalClaimRequestEnv"] = request => new XElement(EDental + "DentalClaimResponse",
                request.Descendants(EDental + "PracticeClaimReference").Single(),
                new XElement(EDental + "ClaimValidationFlag", true)),
            ["DentalPatientDetailsRequestEnv"] = request =>
            {
                var patient = request.Descendants(EDental + "PatientDetails").Single();
                return new XElement(EDental + "DentalPatientDetailsResponse",
                    request.Descendants(EDental + "PatientDetailsRequestReference").Single(),
                    new XElement(EDental + "PatientDetailsResponseReference", Guid.NewGuid().ToString("N")),
                    new XElement(EDental + "PatientFoundFlag", true),
                    new XElement(EDental + "PatientDetails",
                        new[] {"FamilyName", "GivenName", "DateOfBirth", "Sex", "PostCode"}.Select(x => patient.Descendants(EDental + x).Single())));
            },
            ["DentalReconciliationFileRequestEnv"] = request => new XElement(EDental + "DentalReconciliationFileResponse",
                new XElement(EDental + "ResponseDetails",
                    new XElement(EDental + "ScheduleDate", DateTime.Today.ToString("yyyy-MM-dd"))))
        };

        /// <summary>
        /// An envelope carrying the request's transaction id, time and time to live.
        /// </summary>
        private static string Reply(XElement request, string envelopeName, XElement body)
        {
            return new XElement(EDental + envelopeName,
                new XElement(EDental + "TransactionHeader",
                    new[] {"AppSTTL", "AppTransID", "AppTransDateTime"}.Select(x => request.Descendants(EDental + x).Single())),
                new XElement(EDental + "AppBodies", body)).ToString();
        }

        public void Subscribe()
        {
            var callback = OperationContext.Current.GetCallbackChannel<IAdapterServiceCallback>();
            lock (locker)
                if (!subscribers.Contains(callback))
                    subscribers.Add(callback);
        }

        public int GetConnectedClients()
        {
            lock (locker) return OpenSubscribers().Count;
        }

        public void SendRequest(string request)
        {
            var callback = OperationContext.Current.GetCallbackChannel<IAdapterServiceCallback>();
            var replies = GetReplies(request).ToList();
            lock (locker)
            {
                auditTrail.Add($"{DateTime.Now:s} request: {request}");
                queue.AddRange(replies.Select(x => new QueuedReply(x)));
            }
            // Responded is raised once for each queued reply, after this call has returned.
            ThreadPool.QueueUserWorkItem(_ => { foreach (var reply in replies) Notify(new[] {callback}, x => x.Responded()); });
        }

        public ResponseDto GetResponse()
        {
            lock (locker)
            {
                // Mono's duplex channel cannot deliver a fault (the call waits out its timeout and
                // the channel is left broken), so with nothing queued the answer is no ResponseDto:
                // the client fails on it and returns false.
                if (queue.Count == 0)
                    return null;

                var reply = queue[0];
                queue.RemoveAt(0);
                auditTrail.Add($"{DateTime.Now:s} response: {reply.Body}");
                return new ResponseDto {Body = reply.Body};
            }
        }

        public string BackupDatabase(string filename, bool overWrite)
        {
            if (File.Exists(filename) && !overWrite)
                throw new FaultException(new FaultReason($"The backup file '{filename}' already exists."), new FaultCode(BackupExistsFault));

            lock (locker)
                new XElement("database",
                    queue.Select(x => new XElement("reply", new XAttribute("queued", x.Queued), x.Body)),
                    auditTrail.Select(x => new XElement("audit", x))).Save(filename);
            return Path.GetFullPath(filename);
        }

        public bool RestoreDatabase(string filename)
        {
            if (!File.Exists(filename))
                throw new FaultException(new FaultReason($"The backup file '{filename}' does not exist."), new FaultCode(NoBackupFault));

            var database = XElement.Load(filename);
            lock (locker)
            {
                queue.Clear();
                queue.AddRange(database.Elements("reply").Select(x => new QueuedReply(x.Value, (DateTime)x.Attribute("queued"))));
                auditTrail.Clear();
                auditTrail.AddRange(database.Elements("audit").Select(x => x.Value));
            }
            return true;
        }

        public void ExportAuditTrail(string filepath)
        {
            lock (locker) File.WriteAllLines(filepath, auditTrail);
        }

        public void CleardownAuditTrail()
        {
            lock (locker) auditTrail.Clear();
        }

        private void RaiseOutstanding()
        {
            List<IAdapterServiceCallback> callbacks;
            lock (locker)
            {
                var overdue = queue.Where(x => !x.Reported && DateTime.Now - x.Queued > outstandingAfter).ToList();
                if (overdue.Count == 0)
                    return;
                overdue.ForEach(x => x.Reported = true);
                callbacks = OpenSubscribers();
            }
            Notify(callbacks, x => x.Outstanding());
        }

        private List<IAdapterServiceCallback> OpenSubscribers()
        {
            subscribers.RemoveAll(x => ((ICommunicationObject)x).State != CommunicationState.Opened);
            return subscribers.ToList();
        }

        private static void Notify(IEnumerable<IAdapterServiceCallback> callbacks, Action<IAdapterServiceCallback> call)
        {
            foreach (var callback in callbacks)
            {
                try
                {
                    call(callback);
                }
                catch (Exception ex) when (ex is CommunicationException || ex is ObjectDisposedException)
                {
                    Console.WriteLine("A subscriber could not be called: " + ex.Message);
                }
            }
        }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            foreach (ChannelDispatcher dispatcher in serviceHostBase.ChannelDispatchers)
                dispatcher.ErrorHandlers.Add(this);
        }

        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        }

        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }

        /// <summary>
        /// Sends a FaultException with its own reason, which Mono's dispatcher would otherwise turn
        /// into an internal service fault. Mono's WCF reads no fault code of its own, numeric or
        /// not, so the fault goes as a Sender fault whose reason starts with the code.
        /// </summary>
        public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
            if (error is FaultException faultException)
                fault = Message.CreateMessage(version, MessageFault.CreateFault(FaultCode.CreateSenderFaultCode(null),
                    $"{faultException.Code.Name} - {faultException.Reason}"), faultException.Action);
        }

        public bool HandleError(Exception error)
        {
            return error is FaultException;
        }

        private class QueuedReply
        {
            public QueuedReply(string body, DateTime? queued = null)
            {
                Body = body;
                Queued = queued ?? DateTime.Now;
            }

            public string Body { get; }
            public DateTime Queued { get; }
            public bool Reported { get; set; }
        }
    }
}

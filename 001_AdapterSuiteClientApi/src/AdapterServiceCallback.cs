// ----------------------------------------------------------------------------
// Filename        : AdapterServiceCallback.cs
// Namespace       : AdapterSuite.ClientApi
// Class Name      : AdapterServiceCallback
//
// Description     : This class is a callback for the Adapter Service.
// ----------------------------------------------------------------------------
using System;
using System.ComponentModel;
using System.ServiceModel;
using AdapterSuite.ClientApi.AdapterService;

namespace AdapterSuite.ClientApi
{
    /// <summary>
    /// Callbacks run on a WCF I/O thread rather than a captured synchronization context, so request
    /// manager handlers must not assume they run on the caller's thread.
    /// </summary>
    [CallbackBehavior(UseSynchronizationContext = false)]
    public class AdapterServiceCallback : IAdapterServiceCallback
    {
        private epRequestManager reqMan;
        private readonly Guid id = Guid.NewGuid();

        public AdapterServiceCallback(epRequestManager ReqMan)
        {
            reqMan = ReqMan;
        }

        #region IAdapterServiceCallback Members

        /// <summary>
        /// Both callbacks only forward to the request manager given at construction.
        /// </summary>
        public void Responded()
        {
            reqMan.RaiseRespondedEvent();
        }

        public void Outstanding()
        {
            reqMan.RaiseOutstandingEvent();
        }

        public Guid Id
        {
            // Made once per callback, so the service can tell its subscribers apart.
            get { return id; }
        }

        Guid IAdapterServiceCallback.get_Id()
        {
            return Id;
        }
        #endregion

    }
}

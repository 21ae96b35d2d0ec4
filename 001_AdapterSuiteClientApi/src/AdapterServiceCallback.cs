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
            // A new Guid is returned on every read, so two reads of Id never compare equal.
            get { return Guid.NewGuid(); }
        }

        Guid IAdapterServiceCallback.get_Id()
        {
            return Id;
        }
        #endregion

    }
}

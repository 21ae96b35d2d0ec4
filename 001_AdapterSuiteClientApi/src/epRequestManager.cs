using AdapterSuite.ClientApi.AdapterService;
using AdapterSuite.ClientApi.Exceptions;
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using System.Threading;
using System.Transactions;

namespace AdapterSuite.ClientApi
{
    /// <summary>
    /// This is the class that is instantiated directly in your Applications to request ePassport and eID Data.  It is designed to be as simple to use as possible.
    /// <para>
    /// To get started you should first call the "Activate" Method, and check to see if it returns a "True" value.  
    /// Then you should be able to start sending requests via the "SendRequest" Method.  To be informed when a response is available to be "collected",  
    /// you should sign up to receive the "Responded" event.  To collect a response, you should call the "GetResponse" Method.
    /// </para>
    /// </summary>
    /// <example>
    /// <code>
    /// Sub Button_Click
    ///   Dim oPassport As New epRequestManager
    ///   Dim errorNumber As Integer
    /// 
    ///   If oPassport.Activate(errorNumber, Nothing) Then
    ///     MsgBox "Activated Successfully"
    /// 
    ///     AddHandler oPassport.Responded, AddressOf Responded  'Subscribe to Responded Event
    ///     oPassport.SendRequest("1_DG1;",errorNumber, Nothing)  'Send Request
    ///   End If
    /// End Sub
    /// 
    /// Sub Responded 'Assuming subscribed via AddHandler, this sub will be called when EventHandler is ready
    ///   Dim errorNumber As Integer
    ///   Dim sResponse As String
    ///   
    ///   Call oPassport.GetResponse(sResponse, errorNumber, Nothing)' Collect Response
    ///   MsgBox sResponse
    /// End Sub
    /// </code>
    /// </example>		
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IRequestManager))]
    [ComVisible(true)]
    [Guid("a4cd4db2-a1f2-4ba2-af58-cf82c1aba168")]
    [ComSourceInterfaces(typeof(IRequestManagerEvents))]
    public class epRequestManager : IDisposable, IRequestManager, IRequestManagerEventHandlers
    {
        /// <summary>
        /// This key is read from the host application's own configuration file, not from the mapped
        /// file.
        /// </summary>
        private const string CONFIG_FILE_APPSETTING_NAME = "AdapterSuite.ClientApi.ConfigurationFileLocation";

        /// <summary>
        /// This must equal the Guid attribute on the class. Changing it, or InterfaceId or
        /// EventsId, changes the COM identity that existing registrations and clients use.
        /// </summary>
        public const string ClassId= "a4cd4db2-a1f2-4ba2-af58-cf82c1aba168";
        public const string InterfaceId = "64f3e1c5-e3bb-4e24-9a80-b159b57de76c";
        public const string EventsId = "10730ea3-a35d-46c4-97a2-5b150beebb57";

        
        private IAdapterServiceChannel _adapterServiceChannel;
        private ConfigurationDuplexChannelFactory<IAdapterServiceChannel> _adapterDuplexChannelFactory;
        private AdapterServiceCallback _callback;
        private bool _activated = false;
        /// <summary>
        /// This is volatile because the reconnect loop reads it on another thread. Setting it ends
        /// that loop after its current attempt.
        /// </summary>
        private volatile bool _disposed = false;
        private int _autoReactivateInterval = 5000;
        private IEventLogger _eventLog;
        private static readonly object _lockObject = new object();

        /// <summary>
        /// Raised when the Host Service has a response available for collection
        /// </summary>
        public event EventHandler Responded = null;

        /// <summary>
        /// Raised when the Host Service has overlong outstanding requests
        /// </summary>
        public event EventHandler Outstanding = null;

        internal IEventLogger EventLogger
        {
            set { _eventLog = value; }
        }

        internal IAdapterServiceChannel AdapterServiceChannel
        {
            set { _adapterServiceChannel = value; }
        }

        /// <summary>
        /// Initialises the request manager for use. 
        /// </summary>
        /// <param name="errorNumber">A Out parameter. If there is an error, this parameter will contain a number to identify the error. It will be 
        /// otherwise set to zero.</param>
        /// <param name="errorDescription">Out Parameter. If there is an error, this parameter will contain a recommended description of the problem which you can display to the user if desired.
        /// It will be otherwise set to Empty.</param>
        public bool Activate(out int errorNumber, out string errorDescription)
        {
            try
            {
                return Activate(out errorNumber, out errorDescription, new EventLogger());
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleError(ex, _eventLog, out errorNumber, out errorDescription);
                return false;
            }
        }

        /// <summary>
        /// This overload takes the logger so the caller chooses where errors are recorded. The
        /// public overload creates a new EventLogger each time it is called.
        /// </summary>
        internal bool Activate(out int errorNumber, out string errorDescription, IEventLogger EventLogger)
        {
            // The out values are reset up front so a successful activation reports 0 and an empty
            // description.
            errorNumber = 0;
            errorDescription = string.Empty;

            try
            {
                _eventLog = EventLogger;

                //First get reference to configured application settings
                Configuration config; 
                string configFile = GetConfigFileLocation();
                // Checking first gives a specific exception before the configuration system is
                // asked to open the file.
                if (!File.Exists(configFile))
                {
                    throw new ConfigurationFileNotFoundException(configFile);
                }

                try
                {
                    var exeConfigurationFileMap = new ExeConfigurationFileMap();
                    exeConfigurationFileMap.ExeConfigFilename = configFile;
                    config = ConfigurationManager.OpenMappedExeConfiguration(exeConfigurationFileMap, ConfigurationUserLevel.None);
                }
                catch(Exception ex)
                {
                    throw new ConfigurationFileLoadException(configFile, ex);
                }
                
                //Set auto re-activate interval
                if (config.AppSettings.Settings["AutoReactivationInterval"]!= null)
                {
                    // TryParse sets the interval to 0 when the value is not a whole number, and 0
                    // turns off reconnection in the Faulted handler. A missing setting keeps the
                    // 5000 ms default, and a negative value also turns reconnection off.
                    Int32.TryParse(config.AppSettings.Settings["AutoReactivationInterval"].Value, out _autoReactivateInterval);
                }

                //Then attempt to establish channel to listen
                try
                {
                    // A factory of an earlier activation is released with its channel.
                    if (_adapterDuplexChannelFactory != null)
                    {
                        _adapterDuplexChannelFactory.Abort();
                    }
                    _callback = new AdapterServiceCallback(this);
                    // The endpoint name must match an endpoint in the mapped configuration file.
                    // The callback object receives calls from the host on this duplex channel.
                    _adapterDuplexChannelFactory = new ConfigurationDuplexChannelFactory<IAdapterServiceChannel>(_callback, "NetNamedPipeBindingEndpoint", null, config);
                    _adapterServiceChannel = _adapterDuplexChannelFactory.CreateChannel();
                }
                catch (Exception ex)
                {
                    throw new ChannelCreationException(ex);
                }
                 
                //Then set up a Faulted handler
                try
                {
                    // The handler is attached before Subscribe so that a fault raised during
                    // subscription also starts reconnection.
                    _adapterServiceChannel.Faulted += new System.EventHandler(_adapterServiceChannel_Faulted);
                    //Invoke the Subscribe service method - as this tends to fail if the host is not running
                    _activated = InvokeSubscribe(out errorNumber, out errorDescription);
                }
                catch (FaultException faultException)
                {
                    ErrorHandler.HandleFaultException(faultException, out errorNumber, out errorDescription);
                    return false;
                }

                //All done
                return _activated;
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleError(ex, _eventLog, out errorNumber, out errorDescription);
                return false;
            }
        }

        void _adapterServiceChannel_Faulted(object sender, EventArgs e)
        {
            //We should assume that the host service has gone down, so it is safe to attempt to reconnect every so often
            if (_autoReactivateInterval > 0)
            {
                // Clearing the flag first makes SendRequest and GetResponse throw the
                // not-activated exception while the channel reference is null.
                _activated = false;
                _adapterServiceChannel = null;

                var ex = new ChannelFaultedException();
                _eventLog.LogException(ex, ex.Code);
                
                bool reactivated = false;
                // This loop blocks the thread that raised Faulted until activation succeeds or the
                // manager is disposed. It sleeps before every attempt, so the first retry comes
                // one full interval after the fault.
                do
                {
                    int errorNumber; string errorDescription;
                    
                    Thread.Sleep(_autoReactivateInterval);
                    // Each attempt re-reads the configuration and builds a new factory, callback
                    // and channel, and attaches this handler to the new channel. A change to
                    // AutoReactivationInterval therefore takes effect on the next pass.
                    reactivated = Activate(out errorNumber, out errorDescription);
                    
                } while (reactivated == false && _disposed == false);

                _activated = reactivated;
            }
        }

        /// <summary>
        /// Sends a single request for data from a given passport and/or eID Chip, that has already been placed on the underlying card reader by your application.
        /// </summary>
        /// <param name="request">A string representing the desired data you would like returned.  E.g. "1_DG1;2_DG2".</param>
        /// <param name="errorNumber">>A Out parameter. If there is an error, this parameter will contain a number to identify the error. It will be 
        /// otherwise set to zero.</param>
        /// <param name="errorDescription">Out Parameter. If there is an error, this parameter will contain a recommended description of the problem which you can display to the user if desired.
        /// It will be otherwise set to Empty.</param>
        ///<returns>A bool value that indicates whether the request was raised successfully or not</returns>
        public bool SendRequest(string request, out int errorNumber, out string errorDescription)
        {
            try
            {
                // The out values are assigned by the catch blocks when this check throws.
                if (!_activated)
                {
                    throw new RequestManagerNotActivatedException();
                }

                errorNumber = 0;
                errorDescription = string.Empty;

                _adapterServiceChannel.SendRequest(request);

                return true;
            }
            catch (FaultException faultException)
            {
                ErrorHandler.HandleFaultException(faultException, out errorNumber, out errorDescription);
                return false;
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleError(ex, _eventLog, out errorNumber, out errorDescription);
                return false;
            }
        }

        /// <summary>
        /// Collects a response, usually once the "Responded" event has signalled that a response is available.
        /// </summary>
        /// <param name="response">A "Out" string, containing an XML document with the requested data if the method call succeeds </param>
        /// <param name="errorNumber">A Out parameter. If there is an error, this parameter will contain a number to identify the error. It will be 
        /// otherwise set to zero.</param>
        /// <param name="errorDescription">Out Parameter. If there is an error, this parameter will contain a recommended description of the problem which you can display to the user if desired.
        /// It will be otherwise set to Empty.</param>
        /// <returns>A bool value that indicates whether the request was raised successfully or not</returns>
        public bool GetResponse(out string response, out int errorNumber, out string errorDescription)
        {
            response = string.Empty;
            errorNumber = 0;
            errorDescription = string.Empty;

            try
            {
                if (!_activated)
                {
                    throw new RequestManagerNotActivatedException();
                }

                //Check IsolationLevel
                if (Transaction.Current != null && Transaction.Current.IsolationLevel != IsolationLevel.ReadCommitted)
                {
                    throw new InvalidTransactionIsolationLevelException();
                }

                //Enlist in a Transaction using maximum supported Isolation Level
                var txOptions = new TransactionOptions();
                txOptions.IsolationLevel = IsolationLevel.ReadCommitted;
                // Required joins the caller's transaction if there is one. In that case Complete
                // only votes to commit, and the response is taken for good only when the caller's
                // transaction commits. With no ambient transaction, the scope commits on dispose.
                using (TransactionScope transactionScope = new TransactionScope(TransactionScopeOption.Required, txOptions))
                {
                    try
                    {
                        var responseDto = _adapterServiceChannel.GetResponse();
                        response = responseDto.Body;
                        // A warning number can be non-zero even though the method still returns
                        // true.
                        errorNumber = responseDto.WarningNumber;
                        // The description is overwritten only when a warning message exists, so it
                        // stays empty otherwise.
                        if (responseDto.WarningMessage != null) { errorDescription = responseDto.WarningMessage; }

                        //Complete the transaction here - so that it doesn't abort if we return from GetResponse - as this is allowed
                        transactionScope.Complete();
                    }
                    catch (FaultException faultException)
                    {
                        // Leaving the scope without Complete aborts the transaction, so the
                        // response is not taken.
                        ErrorHandler.HandleFaultException(faultException, out errorNumber, out errorDescription);
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleError(ex, _eventLog, out errorNumber, out errorDescription);
                return false;
            }
        }
        #region Check Methods
        /// <summary>
        /// Indicates if the request manager has been correctly activated.
        /// </summary>
        public bool Activated
        {
            get { return _activated; }
            internal set { _activated = value; }
        }

        #endregion

        #region Private Methods
        private bool InvokeSubscribe(out int errorNumber, out string errorDescription)
        {
            errorNumber = 0;
            errorDescription = string.Empty;

            try
            {
                // Only FaultException is turned into error values here. Other exceptions from
                // Subscribe reach the outer catch in Activate.
                _adapterServiceChannel.Subscribe();
                return true;
            }
            catch (FaultException faultException)
            {
                ErrorHandler.HandleFaultException(faultException, out errorNumber, out errorDescription);
                return false;
            }
        }

        private string GetConfigFileLocation()
        {
            string configFile = ConfigurationManager.AppSettings[CONFIG_FILE_APPSETTING_NAME];
            // A blank or whitespace-only setting is treated as absent.
            if (configFile == null || configFile.Trim() == String.Empty)
            {
                // The default is the assembly path plus ".config", for example "Foo.dll" becomes
                // "Foo.dll.config".
                configFile = System.Reflection.Assembly.GetAssembly(typeof(epRequestManager)).Location + ".config";
            }
            return configFile;
        }
        #endregion

        #region Raising Events (Thread Safe)
        internal void RaiseRespondedEvent()
        {
            if (Responded != null)
            {
                // Each event gets its own new thread, so the raiser returns without waiting for
                // handlers.
                Thread thread = new Thread(new ThreadStart(ThreadSafeResponded));
                thread.Start();
            }
        }

        internal void ThreadSafeResponded()
        {
            // The lock is static, so handlers run one at a time across every instance in the
            // process, for both events.
            lock (_lockObject)
            {
                Responded();
            }
        }

        internal void RaiseOutstandingEvent()
        {
            if (Outstanding != null)
            {
                Thread thread = new Thread(new ThreadStart(ThreadSafeOutstanding));
                thread.Start();
            }
        }

        internal void ThreadSafeOutstanding()
        {
            lock (_lockObject)
            {
                Outstanding();
            }
        }
        #endregion

        #region Implementing Dispose Pattern
        void IDisposable.Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {   
                if (disposing && _adapterDuplexChannelFactory != null)
                {
                    // Closing the factory also closes the channels it created. The finalizer path
                    // passes false and skips this step.
                    _adapterDuplexChannelFactory.Close();
                }
                _disposed = true;
            }
        }

        ~epRequestManager()
        {
            Dispose(false);
        }
        #endregion
    }

}

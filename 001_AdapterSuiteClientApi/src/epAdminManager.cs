// ----------------------------------------------------------------------------
// Filename        : epAdminManager.cs
//
// Namespace       : AdapterSuite.ClientApi
// Class           : epAdminManager
//
// Description     : AdapterSuite Admin Manager Client.
// ----------------------------------------------------------------------------
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ServiceModel.Configuration;
using System.Transactions;
using AdapterSuite.ClientApi.AdapterService;
using AdapterSuite.ClientApi.Exceptions;

namespace AdapterSuite.ClientApi
{
    /// <summary>
    /// This Guid matches ClassId apart from letter case, and COM clients bind to it, so changing
    /// either value breaks registration.
    /// </summary>
    [Guid("42b74348-afce-44a4-b271-655E078603E0")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IAdminManager))]
    [ComVisible(true)]
    public class epAdminManager : IAdminManager, IDisposable
    {
        /// <summary>
        /// Kept equal to the class Guid attribute above.
        /// </summary>
        public const string ClassId = "42b74348-afce-44a4-b271-655e078603e0";
        /// <summary>
        /// Used as the IAdminManager interface Guid, so any change also changes the COM interface
        /// identity.
        /// </summary>
        public const string InterfaceId = "75ffd50a-836a-4f95-9332-4a29e29da61a";

        private IEventLogger _eventLog;

        private IAdapterAdminServiceChannel _adapterServiceChannel;
        private ConfigurationChannelFactory<IAdapterAdminServiceChannel> _adapterChannelFactory = null;
        /// <summary>
        /// Cleared when the channel faults, so the next call creates a new one.
        /// </summary>
        private bool _channelCreated = false;

        public epAdminManager()
        {
            // Instantiate a default event logger
            _eventLog = new EventLogger();
        }

        // This constructor is to permit unit testing with test doubles
        internal epAdminManager(IEventLogger eventLog,
            IAdapterAdminServiceChannel adapterServiceChannel)
        {
            // The channel is marked as created so that CreateServiceChannel never replaces the
            // test double.
            _eventLog = eventLog;
            _adapterServiceChannel = adapterServiceChannel;
            _channelCreated = true;
        }

        /// <summary>
        /// Builds the channel lazily on first use, so configuration errors surface as the error
        /// number of whichever call runs first.
        /// </summary>
        private void CreateServiceChannel()
        {
            // Retrieve binding configuration settings from the config file and create a
            // net named pipe channel to the adapter

            if (!_channelCreated)
            {
                System.Configuration.Configuration owner;

                string configFileLocation = GetConfigFileLocation();

                // Check that the file exists
                if (!System.IO.File.Exists(configFileLocation))
                {
                    // Error 700002 is raised before any load is attempted, so a missing file is
                    // told apart from an unreadable one (700003).
                    throw new ConfigurationFileNotFoundException(configFileLocation);
                }

                // Load the settings
                try
                {
                    var fileMap = new System.Configuration.ExeConfigurationFileMap();
                    fileMap.ExeConfigFilename = configFileLocation;
                    // Opens the mapped file as the configuration owner instead of the host
                    // process's own app.config.
                    owner = System.Configuration.ConfigurationManager.OpenMappedExeConfiguration(
                        fileMap, System.Configuration.ConfigurationUserLevel.None);
                }
                catch (Exception ex)
                {
                    throw new ConfigurationFileLoadException(configFileLocation, ex);
                }

                // Set up the channel factory using the config file; one whose channel faulted is released
                if (_adapterChannelFactory != null)
                {
                    _adapterChannelFactory.Abort();
                }
                _adapterChannelFactory = new ConfigurationChannelFactory<IAdapterAdminServiceChannel>(
                    "NetNamedPipeAdminServiceBindingEndpoint", owner, null);

                // Create the channel
                _adapterServiceChannel = _adapterChannelFactory.CreateChannel();
                _adapterServiceChannel.Faulted += (sender, e) => _channelCreated = false;
                // The flag is set only after CreateChannel succeeds, so a failed attempt is
                // retried on the next call.
                _channelCreated = true;
            }
        }

        #region IAdminManager Members

        /// <summary>
        /// Returns the service's result string on success and an empty string on any failure, so
        /// callers must check errorNumber, which stays 0 only on success.
        /// </summary>
        public string BackupDatabase(string filename, bool overWrite, out int errorNumber, out string errorDescription)
        {
            errorNumber = 0;
            errorDescription = string.Empty;

            // Backup the database
            // Send the message to the service
            try
            {
                CreateServiceChannel();
                // Fault exceptions must be caught before the general Exception handler, because
                // FaultException derives from Exception.
                return _adapterServiceChannel.BackupDatabase(filename, overWrite);
            }
            catch (System.ServiceModel.FaultException fex)
            {
                // A predefined exception - contains the error number
                ErrorHandler.HandleFaultException(fex, out errorNumber, out errorDescription);
                return string.Empty;
            }
            catch (Exception ex)
            {
                // No error number - something we haven't handled

                // Handle error - get error number and description
                ErrorHandler.HandleError(ex, _eventLog, out errorNumber, out errorDescription);

                return string.Empty;
            }
        }

        /// <summary>
        /// Returns false on failure, with errorNumber and errorDescription set.
        /// </summary>
        public bool RestoreDatabase(string filename, out int errorNumber, out string errorDescription)
        {
            errorNumber = 0;
            errorDescription = string.Empty;

            // Restore the database
            // Send the message to the service
            try
            {
                CreateServiceChannel();
                return _adapterServiceChannel.RestoreDatabase(filename);
            }
            catch (System.ServiceModel.FaultException fex)
            {
                // A predefined exception - contains the error number
                ErrorHandler.HandleFaultException(fex, out errorNumber, out errorDescription);

                return false;
            }
            catch (Exception ex)
            {
                // No error number - something we haven't handled

                // Handle error - get error number and description
                ErrorHandler.HandleError(ex, _eventLog, out errorNumber, out errorDescription);

                return false;
            }
        }

        public bool ExportAuditTrail(string filepath, out int errorNumber, out string errorDescription)
        {
            errorNumber = 0;
            errorDescription = string.Empty;
            try
            {
                CreateServiceChannel();
                _adapterServiceChannel.ExportAuditTrail(filepath);
                // True means the service call returned without a fault or exception.
                return true;
            }
            catch (System.ServiceModel.FaultException fex)
            {
                // A predefined exception - contains the error number
                ErrorHandler.HandleFaultException(fex, out errorNumber, out errorDescription);

                return false;
            }
            catch (Exception ex)
            {
                // No error number - something we haven't handled

                // Handle error - get error number and description
                ErrorHandler.HandleError(ex, _eventLog, out errorNumber, out errorDescription);

                return false;
            }
        }

        /// <summary>
        /// Takes no arguments; a false result comes with the error number explaining why.
        /// </summary>
        public bool CleardownAuditTrail(out int errorNumber, out string errorDescription)
        {
            errorNumber = 0;
            errorDescription = string.Empty;
            try
            {
                CreateServiceChannel();
                _adapterServiceChannel.CleardownAuditTrail();
                return true;
            }
            catch (System.ServiceModel.FaultException fex)
            {
                // A predefined exception - contains the error number
                ErrorHandler.HandleFaultException(fex, out errorNumber, out errorDescription);

                return false;
            }
            catch (Exception ex)
            {
                // No error number - something we haven't handled

                // Handle error - get error number and description
                ErrorHandler.HandleError(ex, _eventLog, out errorNumber, out errorDescription);

                return false;
            }
        }
        #endregion

        /// <summary>
        /// Closes the channel factory, and with it the channel, once the caller is done.
        /// </summary>
        void IDisposable.Dispose()
        {
            if (_adapterChannelFactory != null)
            {
                _adapterChannelFactory.Close();
            }
        }

        #region Private Methods
        /// <summary>
        /// The AppSettings key of the hosting process wins; otherwise this assembly's path plus
        /// ".config" is used, for example "C:\x\ClientApi.dll.config".
        /// </summary>
        private string GetConfigFileLocation()
        {
            string configFile = System.Configuration.ConfigurationManager.AppSettings[
               "AdapterSuite.ClientApi.ConfigurationFileLocation"];

            // A blank or whitespace-only setting is treated the same as a missing one.
            if (configFile == null || configFile.Trim() == string.Empty)
            {
                // Uses the location of the assembly that holds epRequestManager, not the executing
                // process.
                configFile = Assembly.GetAssembly(typeof(epRequestManager)).Location + ".config";
                return configFile;
            }
            return configFile;
        }
        #endregion
    }
}

// ----------------------------------------------------------------------------
// Filename        : ConfigurationFileLoadException.cs
// Namespace       : AdapterSuite.ClientApi.Exceptions
// Class Name      : ConfigurationFileLoadException
// ----------------------------------------------------------------------------
using System;

namespace AdapterSuite.ClientApi.Exceptions
{
    /// <summary>
    /// Thrown by epAdminManager.CreateServiceChannel when OpenMappedExeConfiguration fails on a
    /// file that does exist. The underlying error is kept as the inner exception.
    /// </summary>
    class ConfigurationFileLoadException : ClientApiExceptionBase
    {
        /// <summary>
        /// The path returned by GetConfigFileLocation, either the app setting or the assembly
        /// location plus ".config".
        /// </summary>
        private string _fileLocation;
        public ConfigurationFileLoadException(string FileLocation, Exception InnerException) :
            base(InnerException)
        {
            _fileLocation = FileLocation;
        }
        public override int Code
        {
            get { return 700003; }
        }

        public override string Message
        {
            get
            {
                // Built on each read. A null path formats as empty quotes rather than throwing.
                return string.Format("An error occurred while loading configuration file '{0}'. Check the inner exception for details.", _fileLocation);
            }
        }
    }
}

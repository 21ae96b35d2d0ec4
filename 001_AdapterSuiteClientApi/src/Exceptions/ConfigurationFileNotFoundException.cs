// ----------------------------------------------------------------------------
// Filename        : ConfigurationFileNotFoundException.cs
// Namespace       : AdapterSuite.ClientApi.Exceptions
// Class Name      : ConfigurationFileNotFoundException
//
// Description     : This is an exception to throw when a configuration file does not exist.
// ----------------------------------------------------------------------------

namespace AdapterSuite.ClientApi.Exceptions
{
    /// <summary>
    /// Error 700002 is raised by CreateServiceChannel when the resolved configuration path does not
    /// exist.
    /// </summary>
    class ConfigurationFileNotFoundException : ClientApiExceptionBase
    {

        private string _fileLocation;
        public ConfigurationFileNotFoundException(string FileLocation)
        {
            _fileLocation = FileLocation;
        }
        public override int Code
        {
            get { return 700002; }
        }

        public override string Message
        {
            get
            {
                // The path is shown exactly as resolved, including any path taken from
                // AppSettings.
                return string.Format("Configuration file '{0}' does not exist.", _fileLocation);
            }
        }
    }
}

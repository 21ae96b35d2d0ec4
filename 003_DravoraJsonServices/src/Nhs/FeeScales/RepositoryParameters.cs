namespace Dravora.JsonServices.Nhs.FeeScales
{
    /// <summary>Fee scale repository parameters.</summary>
    public abstract class RepositoryParameters
    {
        /// <summary>The constructor.</summary>
        /// <param name="directory">The top-level directory.</param>
        /// <param name="fileExtension">The file extension.</param>
        /// <param name="fileDescription">The file description to be used in log files.</param>
        protected RepositoryParameters(string directory, string fileExtension, string fileDescription)
        {
            // Directory and extension together form both the scan pattern and each loaded file
            // path.
            Directory = directory;
            FileExtension = fileExtension;
            // Used only in log and error text.
            FileDescription = fileDescription;
        }

        /// <summary>Gets the directory.</summary>
        public string Directory { get; }
        /// <summary>Gets the file extension.</summary>
        public string FileExtension { get; }
        /// <summary>Gets the file description to be used in log messages.</summary>
        public string FileDescription { get; }
    }
}

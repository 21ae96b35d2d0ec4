using System.IO;

namespace Dravora.eDental.Infrastructure
{
    public class FileWriter : IFileWriter
    {
        /// <summary>
        /// Creates the file or overwrites it.
        /// </summary>
        public void Write(string path, string contents)
        {
            File.WriteAllText(path, contents);
        }
    }
}

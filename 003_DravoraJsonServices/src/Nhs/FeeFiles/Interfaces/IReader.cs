using System.IO;

namespace Dravora.JsonServices.Nhs.FeeFiles.Interfaces
{
    public interface IReader<out T>
    {
        /// <summary>
        /// Reads either from a file path or from an already open TextReader.
        /// </summary>
        T Read(string path);
        T Read(TextReader reader);
    }
}

/*
 * Opens a file as text, hands it to the derived reader and closes it afterwards, so a derived
 * reader must finish reading before it returns.
 */
using System.IO;
using Dravora.JsonServices.Nhs.FeeFiles.Interfaces;

namespace Dravora.JsonServices.Nhs.FeeFiles.Serialization
{
    public abstract class Reader<T> : IReader<T>
    {
        public T Read(string path)
        {
            using (var reader = File.OpenText(path))
                return Read(reader);
        }

        public abstract T Read(TextReader reader);
    }
}

/*
 * Writes text contents to a file at the given path.
 */
namespace Dravora.eDental.Infrastructure
{
    public interface IFileWriter
    {
        void Write(string path, string contents);
    }
}

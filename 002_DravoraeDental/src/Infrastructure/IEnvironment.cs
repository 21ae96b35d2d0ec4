/*
 * Returns the path of the user's My Documents folder.
 */
namespace Dravora.eDental.Infrastructure
{
    public interface IEnvironment
    {
        string GetMyDocumentsFolder();
    }
}

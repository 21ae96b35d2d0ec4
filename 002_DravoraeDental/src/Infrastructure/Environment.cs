/*
 * Gives the current user's My Documents folder through the IEnvironment interface.
 */
namespace Dravora.eDental.Infrastructure
{
    public class Environment : IEnvironment
    {
        public string GetMyDocumentsFolder()
        {
            return System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
        }
    }
}

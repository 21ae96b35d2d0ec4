/*
 * Fetches a URL as a string, or saves the URL's content to a file.
 */
namespace Dravora.eDental.Infrastructure
{
    public interface IWebDownloader
    {
        string Get(string url);
        void DownloadFile(string url, string path);
    }
}

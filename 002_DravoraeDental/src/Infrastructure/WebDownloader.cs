/*
 * Fetches a URL's content as a string or saves it to a file, using a new WebClient that is
 * disposed after each call.
 */
using System.Net;

namespace Dravora.eDental.Infrastructure
{
    public class WebDownloader : IWebDownloader
    {
        public string Get(string url)
        {
            using (var client = new WebClient())
                return client.DownloadString(url);
        }

        public void DownloadFile(string url, string path)
        {
            using (var client = new WebClient())
                client.DownloadFile(url, path);
        }
    }
}

using System;
using System.Net;
using System.Diagnostics;
using System.Windows.Forms;
using System.Reflection;

namespace CYVATRA
{
    /// <summary>
    /// Sends one background request to the vendor site, with the app version in the user agent.
    /// </summary>
    public class Sync
    {
        WebRequest request;
        WebResponse response;
        bool started = false;

        public Sync()
        {
            FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            request = WebRequest.Create("https://www.vendor-site.example/");
            ((HttpWebRequest)request).UserAgent = "CYVATRA " + myFileVersionInfo.FileVersion;
            request.Credentials = CredentialCache.DefaultCredentials;
        }

        public bool start()
        {
            // A second start is refused while a request is in flight.
            if (started) return false;
            started = true;
            response = null;
            request.BeginGetResponse(new AsyncCallback(FinishWebRequest), null);
            return true;
        }

        /// <summary>
        /// True once a response has arrived; it stays false if the request failed.
        /// </summary>
        public bool finished()
        {
            if (response != null)
                return true;
            return false;
        }

        private void FinishWebRequest(IAsyncResult result)
        {
            // Runs on a thread-pool thread. A network or server failure leaves response null.
            try
            {
                response = request.EndGetResponse(result);
                // Nothing reads the body, so the connection is released at once.
                response.Close();
            }
            catch (WebException)
            {
            }
            // A request is sent only once, so the next start sends a fresh copy of it.
            HttpWebRequest next = (HttpWebRequest)WebRequest.Create(request.RequestUri);
            next.UserAgent = ((HttpWebRequest)request).UserAgent;
            next.Credentials = request.Credentials;
            request = next;
            started = false;
        }
    }
}

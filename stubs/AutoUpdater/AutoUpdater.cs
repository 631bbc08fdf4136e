// Stand-in for the AutoUpdater.NET library (outside code that no package registry serves here): only the members this program calls, written from its callers.

using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Xml;

namespace AutoUpdaterDotNET
{
    /// <summary>
    /// Checks an update file of the form &lt;item&gt;&lt;version&gt;1.2.3.4&lt;/version&gt;&lt;url&gt;installer&lt;/url&gt;&lt;/item&gt;
    /// and runs the installer it names.
    /// </summary>
    public static class AutoUpdater
    {
        private static string downloadUrl;

        /// <summary>
        /// Raised on a thread-pool thread when a check ends: with the result, or with null when
        /// the check failed.
        /// </summary>
        public static event CheckForUpdateEventHandler CheckForUpdateEvent;

        /// <summary>
        /// Starts a check in the background and returns at once.
        /// </summary>
        public static void Start(string appCastUrl)
        {
            ThreadPool.QueueUserWorkItem(state => Check(appCastUrl));
        }

        /// <summary>
        /// Downloads the installer named by the last check into the temp folder and starts it.
        /// </summary>
        public static void DownloadUpdate()
        {
            string url = downloadUrl;
            if (url == null)
            {
                throw new InvalidOperationException("No update has been found to download");
            }
            string name = Path.GetFileName(new Uri(url).LocalPath);
            if (string.IsNullOrEmpty(name))
            {
                name = "update.exe";
            }
            string path = Path.Combine(Path.GetTempPath(), name);
            using (WebClient client = new WebClient())
            {
                client.DownloadFile(url, path);
            }
            Process.Start(path);
        }

        private static void Check(string appCastUrl)
        {
            UpdateInfoEventArgs args = null;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                using (WebClient client = new WebClient())
                {
                    doc.LoadXml(client.DownloadString(appCastUrl));
                }
                XmlNode item = doc.SelectSingleNode("//item");
                Version current = new Version(item.SelectSingleNode("version").InnerText.Trim());
                string url = item.SelectSingleNode("url").InnerText.Trim();
                Assembly entry = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
                Version installed = entry.GetName().Version;

                downloadUrl = new Uri(url).AbsoluteUri;
                args = new UpdateInfoEventArgs();
                args.CurrentVersion = current;
                args.InstalledVersion = installed;
                args.IsUpdateAvailable = current > installed;
            }
            catch (Exception)
            {
                args = null;
            }

            CheckForUpdateEventHandler handler = CheckForUpdateEvent;
            if (handler != null)
            {
                handler(args);
            }
        }
    }
}

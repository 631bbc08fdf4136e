// Stand-in for the AutoUpdater.NET library (outside code that no package registry serves here): only the members this program calls, written from its callers.

using System;

namespace AutoUpdaterDotNET
{
    public delegate void CheckForUpdateEventHandler(UpdateInfoEventArgs args);

    /// <summary>
    /// Result of an update check.
    /// </summary>
    public class UpdateInfoEventArgs : EventArgs
    {
        /// <summary>
        /// True when CurrentVersion is newer than InstalledVersion.
        /// </summary>
        public bool IsUpdateAvailable { get; set; }

        /// <summary>
        /// The newest version, as the update file gives it.
        /// </summary>
        public Version CurrentVersion { get; set; }

        /// <summary>
        /// The version of the running program.
        /// </summary>
        public Version InstalledVersion { get; set; }
    }
}

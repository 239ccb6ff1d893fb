/*
 * Event data carrying a host name and a flag telling which public constructor made it.
 */
using System;

using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.DesktopLayout
{
    public class IdentifyMonitorsEventArgs : EventArgs
    {
        public bool OriginalIdentity { get; private set; }

        public string HostName { get; private set; }

        public IdentifyMonitorsEventArgs(string hostName)
            :this(hostName, true)
        {
        }

        public IdentifyMonitorsEventArgs()
            : this(null, false)
        {
        }

        /// <summary>
        /// OriginalIdentity is true exactly when the one-argument constructor was used, even if
        /// that call passed a null name.
        /// </summary>
        private IdentifyMonitorsEventArgs(string hostName, bool originalIdentity)
        {
            OriginalIdentity = originalIdentity;
            HostName = hostName;
        }
    }
}

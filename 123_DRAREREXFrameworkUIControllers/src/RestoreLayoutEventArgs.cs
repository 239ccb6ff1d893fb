using System;

namespace DRAREREX.Framework.UI.Controllers
{
    /// <summary>
    /// Names the monitor whose previous layout the auto layout panel is asked to restore.
    /// </summary>
    public class RestoreLayoutEventArgs : EventArgs
    {
        public RestoreLayoutEventArgs(int monitorNumber)
        {
            MonitorNumber = monitorNumber;
        }

        public int MonitorNumber { get; }
    }
}

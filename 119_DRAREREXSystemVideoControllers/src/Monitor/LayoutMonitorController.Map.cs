using System;

namespace DRAREREX.System.Video.Controllers.Monitor
{
    public abstract partial class LayoutMonitorController
    {
        /// <summary>
        /// Each screen's form has its own map view controller here, which follows the map manager itself; no monitor
        /// controller passes map requests to another window.
        /// </summary>
        public void SendRequestToUpdateMap(bool updateWithoutCallbackErrors)
        {
            throw new NotSupportedException("The monitor controller passes no map requests in this build.");
        }
    }
}

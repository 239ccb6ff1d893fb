/*
 * Base for watchers that turn outside events into requests to open a camera, a camera group or a
 * map. Subclasses detect the event and call one of the protected On… methods. Each packs its
 * arguments into the matching event-args object and raises the public event through
 * CallHelper.Call for a subscriber to act on. Dispose does nothing here and is virtual, so
 * subclasses can remove their own subscriptions.
 */
using System;
using System.Drawing;

using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts;

namespace DRAREREX.Application.Common.LayoutSwitcher
{
    /// <summary>
    /// Работает с внешними событиями, для которых выполняется переключение лейаутов или режима
    /// </summary>
    public class BaseLayoutSwitcherWatcher : IDisposable
    {
        protected ILogger Log => global::DRAREREX.Framework.BaseUtils.Logging.Log.WithContext(this);

        public event EventHandler<OpenCameraRequestedEventArgs> OpenCameraRequested;

        public event EventHandler<OpenGroupRequestedEventArgs> OpenCameraGroupRequested;

        public event EventHandler<OpenMapRequestedEventArgs> OpenMapRequested;

        protected void OnOpenCameraRequested(
            ICameraAdapter cameraAdapter,
            OpenCameraViewMode? mode = null,
            DateTime? dateTime = null,
            string query = null,
            bool ensureLayoutTabOpened = false,
            int monitorNumber = default)
        {
            CallHelper.Call(OpenCameraRequested, this, new OpenCameraRequestedEventArgs(cameraAdapter, mode, dateTime, query, ensureLayoutTabOpened, monitorNumber));
        }

        /// <summary>
        /// Raises OpenCameraGroupRequested, whatever its own name suggests.
        /// </summary>
        protected void OnCameraGroupLayoutNeeded(string group, OpenCameraViewMode? mode = null, DateTime? dateTime = null, int monitorNumber = default)
        {
            CallHelper.Call(OpenCameraGroupRequested, this, new OpenGroupRequestedEventArgs(group, mode, dateTime, monitorNumber));
        }

        protected void OnOpenMapRequested(int monitorNumber, string mapIdOrName, Tuple<PointF, uint> mapGeoPosition)
        {
            CallHelper.Call(OpenMapRequested, this, new OpenMapRequestedEventArgs(monitorNumber, mapIdOrName, mapGeoPosition));
        }

        public virtual void Dispose()
        {
        }
    }
}

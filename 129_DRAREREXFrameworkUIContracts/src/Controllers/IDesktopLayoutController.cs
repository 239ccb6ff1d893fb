/*
 * Controls the desktop layout across monitors: it is started and stopped, picks which monitor is
 * active and what layout it shows, pages layouts, and switches every camera between live, archive
 * and search views. Changes of the active monitor and of desktop layout availability are reported
 * through events.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using System;
using System.Threading.Tasks;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.Controllers
{
    using Monitor = DRAREREX.BusinessLayer.Contracts.LogicalObjects.Monitor;

    public interface IDesktopLayoutController
    {
        bool IsDesktopLayoutAvailable { get; }

        IDesktopLayout LocalDesktopLayout { get; }

        int LayoutPagingEnabledForActiveMonitor { get; }

        Guid DefaultLayoutId { get; }

        event EventHandler ActiveMonitorChanged;
        event DataEventHandler<bool> DesktopLayoutAvailabilityChanged;

        void Start();

        void Stop();

        void SetActiveMainMonitor();

        Monitor GetActiveMainMonitor(out int currentSlideShow);

        bool SelectMonitor(string screenId);

        bool SelectMonitor(ILayout layout, int? monitorNumber, out Monitor monitor);

        /// <summary>
        /// When only the monitor is passed, no layout is applied, the monitor is made active and
        /// slideshow stays at -1.
        /// </summary>
        bool SelectLocalMonitor(Monitor monitor, ILayout layoutToApply = null, bool makeActive = true, int slideshow = -1);

        bool TryGetMonitor(string displayId, out Monitor monitor);

        bool TryGetMonitor(int? monitorNumber, out Monitor monitor);

        bool TryGetMonitor(int monitorNumber, out Monitor monitor, out bool hasForm);

        bool IsAdditionalMonitorActive();

        void SetLayoutPagingState(int state);

        void StopLayoutPagingForAllMonitors();

        void SwitchAllCamerasToLive();

        /// <summary>
        /// Only the archive switch is asynchronous and returns a Task to await.
        /// </summary>
        Task SwitchAllCamerasToArchiveAsync();

        void SwitchAllCamerasToSearch();

        void ShowBookmarkListView();
    }
}

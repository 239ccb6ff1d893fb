/*
 * Stands in for a video wall controller where every member does nothing and reports nothing.
 * Properties return shared static empty values, events drop their handlers, and async methods
 * finish at once with Task.CompletedTask. TryGetVideoWallDesktop always fails.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;

using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Contracts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Application.Common.VideoWalls
{
    public sealed class NullVideoWallsController : IVideoWallController
    {
        /// <summary>
        /// These static empties are shared by all instances, so reading RemoteDesktopLayouts or
        /// VideoWallDesktopChanged allocates nothing. A subscriber to the observable gets
        /// completion at once with no values.
        /// </summary>
        private static readonly IReadOnlyCollection<IDesktopLayout> _emptyDesktopLayouts = Array.Empty<IDesktopLayout>();
        private static readonly IObservable<Unit> _emptyObservable = Observable.Empty<Unit>();

        public IEnumerable<IDesktopLayout> RemoteDesktopLayouts => _emptyDesktopLayouts;
        public IObservable<Unit> VideoWallDesktopChanged => _emptyObservable;

        /// <summary>
        /// Empty accessors keep no handler, so these events are never raised and unsubscribing is
        /// harmless.
        /// </summary>
        public event KeyValueDataEventHandler<string, bool> VideoWallCollectionChanged { add { } remove { } }
        public event DataEventHandler<RectangleF> RequestToCloseAdditionalMonitor { add { } remove { } }
        public event DataEventHandler<KeyValuePair<RectangleF, ILayout>> RequestToChangeLayout { add { } remove { } }
        public event DataEventHandler<bool> RequestToIdentifyMonitors { add { } remove { } }

        public Task SendRequestToCloseAdditionalMonitorAsync(string hostName, RectangleF bounds) => Task.CompletedTask;

        public Task SendRequestToChangeLayoutAsync(string hostName, RectangleF bounds, ILayout layout) => Task.CompletedTask;

        public void SendRequestToIdentifyMonitors(string hostName, bool originalIdentity) { }

        public Task SaveVideoWallDesktopAsync(IVideoWallVirtualDesktop videoWallDesktop) => Task.CompletedTask;

        /// <summary>
        /// Follows the Try pattern: it returns false with a null out value, so desktopValue must
        /// not be used after this call.
        /// </summary>
        public bool TryGetVideoWallDesktop(out IVideoWallVirtualDesktop desktopValue)
        {
            desktopValue = null;
            return false;
        }

        public Task StartAsync() => Task.CompletedTask;

        public Task StopAsync() => Task.CompletedTask;

        public void SetLocalDesktopLayout(IDesktopLayout desktopLayout) { }
    }
}

/*
 * Coordinates one drag operation at a time across the root panes registered with it. StartDrag
 * records the data and source, hooks the global mouse move and mouse up events and shows the drag
 * cursor. Each mouse move tests the registered panes in turn. A pane counts when the pointer is
 * inside it and one of its controls accepts the data, and the tracked destination gets leave,
 * enter and over calls as the pointer moves. Mouse up hands the drop to the current destination,
 * or cancels on the source, and stopDrag then unhooks the events, clears the state and raises
 * DragStopped. A non-null Source is what marks a drag as active.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DragEventArgs = DRAREREX.Framework.UI.Contracts.GraphicControls.DragEventArgs;

namespace DRAREREX.Framework.UI.Component
{
    public class DragDropManager: IDragDropManager
    {
        /// <summary>
        /// Panes tested in this order on each mouse move. RegisterDragDrop inserts at the front, so
        /// where panes overlap the most recently registered one is tested first and wins.
        /// </summary>
        private readonly List<IRootPane> _dropTargets = new List<IRootPane>();
        private readonly ICustomCursors _cursors = ServiceLocator.GetInstance<IResourceManager>().Cursors;
        private IGlobalEvents _globalEvents;
        /// <summary>
        /// Control that last accepted the data and received DragEnter, or null when the pointer is
        /// over no accepting control. Mouse up delivers the drop to it.
        /// </summary>
        private IGraphicControl _currentDestination;
        /// <summary>
        /// Pane in which _currentDestination was found. It is used to convert the pointer position
        /// when that destination is left outside every registered pane.
        /// </summary>
        private IBaseRootPane _currentDestinationPane;

        private IGlobalEvents GlobalEvents
        {
            // Resolved from the service locator on first use and cached once non-null. While it
            // resolves to null, StartDrag returns without starting a drag.
            get { return _globalEvents ?? (_globalEvents = ServiceLocator.GetInstance<IGlobalEvents>()); }
        }

        public bool IsDragActive
        {
            get { return Source != null; }
        }

        public IGraphicControl Source
        {
            get;
            private set;
        }

        public object DragData
        {
            get;
            private set;
        }

        public event EventHandler DragStarted;
        public event EventHandler DragStopped;

        public void RegisterDragDrop(IRootPane dropTarget)
        {
            // Duplicates are ignored, so each pane is tested at most once per mouse move.
            if (_dropTargets.Contains(dropTarget))
                return;

            _dropTargets.Insert(0, dropTarget);
        }

        public void RevokeDragDrop(IRootPane dropTarget)
        {
            _dropTargets.Remove(dropTarget);
        }

        public bool IsDragDrop(IGraphicControl source)
        {
            return Source == source;
        }

        public void StartDrag(object data, IGraphicControl source)
        {
            Guard.ArgumentNotNull(data, nameof(data));
            Guard.ArgumentNotNull(source, nameof(source));

            if (GlobalEvents == null)
                return;

            // A drag already in progress is cancelled on its source and stopped first only when
            // the new source is a non-dynamic video monitor view. Otherwise the new data and
            // source simply replace the old ones.
            if (IsDragActive)
            {
                var videoMonitor = source as IVideoMonitorView;

                if (videoMonitor != null && !videoMonitor.IsDynamic)
                {
                    Source.ProcessDragDropCanceled();
                    stopDrag();
                }
            }

            doStartDrag(data, source);
        }

        private void stopDrag()
        {
            // Handlers are detached before the state is cleared, so no later global mouse event
            // reaches them for this drag.
            GlobalEvents.GlobalMouseMove -= globalEvents_GlobalMouseMove;
            GlobalEvents.GlobalMouseUp -= globalEvents_GlobalMouseUp;

            _currentDestination = null;
            // Must run before Source is nulled, because the root pane is found through the source.
            Source?.SearchRootPane()?.InvalidateCursor();
            Source = null;
            DragData = null;

            Cursor.Current = Cursors.Default;

            onDragStopped();
        }

        private void doStartDrag(object data, IGraphicControl source)
        {
            DragData = data;
            Source = source;

            Source.SearchRootPane().InvalidateCursor();

            // From here on, global mouse moves and releases are routed to this manager until
            // stopDrag.
            GlobalEvents.GlobalMouseMove += globalEvents_GlobalMouseMove;
            GlobalEvents.GlobalMouseUp += globalEvents_GlobalMouseUp;
            Cursor.Current = _cursors.DragHand;

            onDragStarted();
        }

        private void globalEvents_GlobalMouseUp(object sender, GlobalMouseEventArgs e)
        {
            if (Source != null)
            {
                // The destination chosen by the last mouse move is used as is; the release point
                // is not hit-tested again.
                if (_currentDestination == null)
                {
                    Source.ProcessDragDropCanceled();
                }
                else
                {
                    // The destination processes the drop first, and only then is the source told
                    // that the drag completed on that destination.
                    _currentDestination.ProcessDragDrop(new DragEventArgs(_currentDestination.RootPointToClient(e.Location), DragData, Source));
                    Source.ProcessDragDropCompleted(_currentDestination);
                }
            }

            // Runs even when Source is already null, so a release always detaches the handlers.
            stopDrag();
        }

        private void globalEvents_GlobalMouseMove(object sender, GlobalMouseEventArgs e)
        {
            if (!IsDragActive)
                return;

            // Screen coordinates are used because dragOver compares the point against pane
            // rectangles mapped to the screen.
            var currentMousePosition = Cursor.Position;

            foreach (var dropTarget in _dropTargets)
            {
                // Handlers called while checking the previous pane may have ended the drag, so the
                // state is checked again before each pane.
                if (!IsDragActive)
                    return;

                if (dragOver(dropTarget, currentMousePosition) && allowDrop(dropTarget, currentMousePosition))
                {
                    // Layout data keeps the hand cursor; any other data shows the copy cursor.
                    Cursor.Current = DragData is ILayout ? _cursors.DragHand : _cursors.DragCopy;
                    return;
                }
            }

            // No pane accepted the data, so the previous destination gets DragLeave. The point is
            // taken relative to the pane that destination was found in, and the field is cleared
            // before the call so a re-entrant handler sees no destination.
            if (_currentDestination != null && _currentDestinationPane != null)
            {
                var previousDestination = _currentDestination;
                var relativePoint = _currentDestinationPane.PeerContainer.PointToClient(currentMousePosition);
                _currentDestination = null;
                previousDestination.ProcessDragLeave(new DragEventArgs(previousDestination.RootPointToClient(relativePoint), DragData, Source));

                if (!IsDragActive)
                    return;
            }

            Cursor.Current = _cursors.DragHand;
        }

        private bool dragOver(IBaseRootPane rootPane, Point screenPoint)
        {
            // For example, pane bounds (10,10,100,50) in a container whose client area starts at
            // screen (200,300) give the screen rectangle (210,310,100,50).
            return rootPane.PeerContainer.RectangleToScreen(rootPane.Bounds).Contains(screenPoint);
        }

        private bool allowDrop(IBaseRootPane rootPane, Point screenPoint)
        {
            var relativePoint = rootPane.PeerContainer.PointToClient(screenPoint);

            // The acceptance queries run control handlers that may stop the drag, which is why the
            // state is checked next.
            IGraphicControl acceptableControl = tryToFindAcceptableControl(rootPane, relativePoint);

            if (!IsDragActive)
                return false;

            // On a change of target, the old control gets DragLeave before the new one gets
            // DragEnter. Every call then ends with DragOver on whatever control is current.
            if (_currentDestination != acceptableControl)
            {
                _currentDestination?.ProcessDragLeave(new DragEventArgs(_currentDestination.RootPointToClient(relativePoint), DragData, Source));
                _currentDestination = acceptableControl;
                _currentDestinationPane = rootPane;
                _currentDestination?.ProcessDragEnter(new DragEventArgs(_currentDestination.RootPointToClient(relativePoint), DragData, Source));
            }

            _currentDestination?.ProcessDragOver(new DragEventArgs(_currentDestination.RootPointToClient(relativePoint), DragData, Source));

            // When nothing accepts, _currentDestination has just become null as well, and the
            // caller moves on to the next pane.
            return acceptableControl != null;
        }

        private IGraphicControl tryToFindAcceptableControl(IBaseRootPane rootPane, Point location)
        {
            // Only graphic controls with AllowDrop are queried, in the order the pane returns
            // them. The first one that sets IsDropAcceptable is chosen.
            var controls = rootPane.GetTargetControls(location, null).OfType<IGraphicControl>().Where(o => o.AllowDrop);

            foreach (var graphicControl in controls)
            {
                // Tells the candidate whether it differs from the drag source, so a control can
                // decide how to treat drops onto itself.
                bool isTargetDiff = !ReferenceEquals(graphicControl, Source);
                var queryEventArgs = new QueryDropAcceptanceEventArgs(graphicControl.RootPointToClient(location), DragData, Source, isTargetDiff);

                graphicControl.CheckDropAcceptance(queryEventArgs);

                if (queryEventArgs.IsDropAcceptable)
                    return graphicControl;
            }

            return null;
        }

        private void onDragStarted()
        {
            CallHelper.Call(this, DragStarted);
        }

        private void onDragStopped()
        {
            CallHelper.Call(this, DragStopped);
        }
    }
}

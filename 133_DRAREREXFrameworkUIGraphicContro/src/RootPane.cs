/*
 * Top-level pane that hosts graphic controls inside a Windows Forms peer container. It adds
 * drag-and-drop delegation, screen-to-root point mapping, frame timing events and deferred cursor
 * updates. Frame timing uses one stopwatch started at construction: NotifyFrameStarted and
 * NotifyFrameEnded each measure the seconds since their own previous call, then raise FrameStarted
 * or FrameEnded with a single shared event-args object. InvalidateCursor only sets a flag, and the
 * next UpdateCursor applies the top control's cursor unless a drag is active.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.ToolTipProcessor;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.Utility;
using Control = System.Windows.Forms.Control;

namespace DRAREREX.Framework.UI.GraphicControls
{
    public class RootPane : BaseRootPane, IRootPane
    {
        private readonly IDragDropManager _dragDropManager;
        private readonly Stopwatch _frameWatch;
        /// <summary>
        /// Start and end stamps are kept separately, in milliseconds since construction. Each event
        /// therefore measures the gap between like events. Both stamps start at 0, so the first
        /// call measures the time since construction.
        /// </summary>
        private long _lastFrameStartTime;
        private long _lastFrameEndTime;
        /// <summary>
        /// One args instance is reused for both events and for every frame. A handler that keeps it
        /// will see its value overwritten later.
        /// </summary>
        private readonly FrameTimeEventArgs _frameTimeEventArgs = new FrameTimeEventArgs();
        private bool _cursorInvalidated;

        public RootPane(Control peerContainer, IToolTipProcessor toolTipProcessor, IGraphicControlRenderer renderer,
            IDragDropManager dragDropManager, IGraphicControlLayerFactory layerFactory)
            : base(peerContainer, toolTipProcessor, renderer, layerFactory)
        {
            FocusTraversalPolicy = FocusManager.DefaultFocusTraversalPolicy;
            _dragDropManager = dragDropManager;
            _frameWatch = Stopwatch.StartNew();
            IsFocusable = true;
        }

        public event EventHandler<FrameTimeEventArgs> FrameStarted;
        public event EventHandler<FrameTimeEventArgs> FrameEnded;
        public event DataEventHandler<IGraphicControlLayer> LayerLayoutInvalidated;
        
        public void InvalidateLayerLayout(IGraphicControlLayer layer)
        {
            CallHelper.Call(LayerLayoutInvalidated, this, layer);
        }

        public Point ScreenPointToRoot(Point point)
        {
            // PointToClient turns screen coordinates into the peer container's client coordinates,
            // and these serve as root coordinates.
            return PeerContainer.PointToClient(point);
        }


        public void RemoveTopMostControl(IGraphicControl control)
        {
            Controls.Remove(control);
        }
        
        public void DoDragDrop(object data, IGraphicControl sourceControl)
        {
            Guard.ArgumentNotNull(data, "data");
            Guard.ArgumentNotNull(sourceControl, "sourceControl");

            // Without a drag-drop manager, the request is ignored once the arguments have passed
            // their checks.
            if (_dragDropManager != null)
            {
                _dragDropManager.StartDrag(data, sourceControl);
            }
        }

        public bool IsDragDropInProcess(IGraphicControl sourceControl)
        {
            Guard.ArgumentNotNull(sourceControl, "sourceControl");

            // When there is no drag-drop manager, this reports that no drag is in progress.
            return _dragDropManager != null && _dragDropManager.IsDragDrop(sourceControl);
        }

        public void NotifyFrameStarted()
        {
            _frameTimeEventArgs.TimeSinceLastFrame = calculateTimeSinceLastFrame(ref _lastFrameStartTime);
            onFrameStarted();
        }

        public void NotifyFrameEnded()
        {
            _frameTimeEventArgs.TimeSinceLastFrame = calculateTimeSinceLastFrame(ref _lastFrameEndTime);
            onFrameEnded();
        }

        public override void InvalidateCursor()
        {
            _cursorInvalidated = true;
        }

        public override void UpdateCursor(IMouseSupport topControl)
        {
            // The cursor is applied only after InvalidateCursor has been called, so repeated calls
            // cost nothing.
            if(!_cursorInvalidated)
                return;
            
            // While a drag is active the cursor is left unchanged, but the flag is still cleared.
            // The top control's cursor is therefore not reapplied after the drag until it is
            // invalidated again.
            if(_dragDropManager == null || !_dragDropManager.IsDragActive)
            {
                // A null top control leaves the current cursor in place.
                if(topControl != null)
                    PeerContainer.Cursor = topControl.GetCursor();
            }

            _cursorInvalidated = false;
        }

        private void onFrameStarted()
        {
            CallHelper.Call(FrameStarted, this, _frameTimeEventArgs);
        }

        private void onFrameEnded()
        {
            CallHelper.Call(FrameEnded, this, _frameTimeEventArgs);
        }

        private float calculateTimeSinceLastFrame(ref long lastFrameTime)
        {
            long currentTime = _frameWatch.ElapsedMilliseconds;
            // Milliseconds are turned into seconds. For example, stamps of 1000 and then 1016 give
            // 0.016. Resolution is whole milliseconds, so two calls within the same millisecond
            // give 0.
            float timeSinceLastFrame = (currentTime - lastFrameTime) / 1000.0f;
            // The caller's stamp is updated through ref, so the next call measures from now.
            lastFrameTime = currentTime;

            return timeSinceLastFrame;
        }
    }
}

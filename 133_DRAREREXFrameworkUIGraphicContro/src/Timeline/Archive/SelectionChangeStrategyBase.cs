using System;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Archive;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers.Archive;

namespace DRAREREX.Framework.UI.GraphicControls.Timeline.Archive
{
    /// <summary>
    /// Base functionality for selection change strategy 
    /// </summary>
    public class SelectionChangeStrategyBase : ISelectionChangeStrategy
    {
        #region Readonly and constant fields

        /// <summary>
        /// Selection manager
        /// </summary>
        protected readonly IArchiveSelectionManager SelectionManager;
        /// <summary>
        /// Reference to timeline
        /// </summary>
        protected readonly IArchiveTimeline Timeline;
        #endregion

        #region Protected and private fields

        /// <summary>
        /// Selection changing flag
        /// </summary>
        protected bool WasSelectionChangeStarted;

        /// <summary>
        /// Start of selection
        /// </summary>
        protected DateTime SelectionStart;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectionChangeStrategyBase"/> class.
        /// </summary>
        /// <param name="timeline">Reference to timelin</param>
        protected SelectionChangeStrategyBase(IArchiveTimeline timeline, IArchiveSelectionManager selectionManager)
        {
            Timeline = timeline.ArgumentNotNull("timeline");
            SelectionManager = selectionManager.ArgumentNotNull("selectionManager");
        }

        #region Implementation of ISelectionChangeStrategy

        /// <summary>
        /// Occurs when strategy is activated
        /// </summary>
        public event EventHandler Activated;

        /// <summary>
        /// Deactivates the strategy (makes strategy to forget about all its operations)
        /// </summary>
        public void Deactivate()
        {
            // Clearing this flag stops PrepareScene from updating the selection until the strategy
            // starts a new change.
            WasSelectionChangeStarted = false;
        }
        /// <summary>
        /// If user has permission to select range.
        /// </summary>
        public bool HasPermissionToSelectRange { get { return SelectionManager.HasPermissionToSelectRange; } }

        #endregion

        #region Implementation of IDisposable

        /// <summary>
        /// Free all inernal references.
        /// </summary>
        public virtual void Dispose()
        {
        }

        #endregion

        #region Implementation of ISelectionChangeStrategy

        /// <summary>
        /// Processes mouse down event
        /// </summary>
        /// <param name="e">Event data</param>
        /// <returns>True if operation is handled successfully, false otherwise</returns>
        public virtual bool ProcessMouseDown(MouseEventArgs e)
        {
            return false;
        }

        /// <summary>
        /// Processes mouse move event.
        /// </summary>
        /// <param name="e">Event data.</param>
        /// <returns>True if operation is handled successfully, false otherwise</returns>

        public virtual bool ProcessMouseMove(MouseEventArgs e)
        {
            return false;
        }

        /// <summary>
        /// Processes mouse up event
        /// </summary>
        /// <param name="e">Event data</param>
        /// <returns>True if operation is handled successfully, false otherwise</returns>
        public virtual bool ProcessMouseUp(MouseEventArgs e)
        {
            return false;
        }

        /// <summary>
        /// Processes key down event.
        /// </summary>
        /// <param name="e">Event data.</param>
        /// <returns>True if operation is handled successfully, false otherwise</returns>
        public virtual bool ProcessKeyDown(KeyEventArgs e)
        {
            return false;
        }

        /// <summary>
        /// Prepares the timeline to paint itself
        /// </summary>
        public virtual void PrepareScene()
        {
            // The selection follows the mouse only while the timeline holds mouse capture and this
            // strategy has started a change.
            if (!Timeline.Capture || !WasSelectionChangeStarted)
            {
                return;
            }
            // The vertical mouse offset is mapped to a time, so the scale runs along the Y axis.
            var timeUnderMouse = Timeline.Scale.GetTimeForOffset(Timeline.CurrentMouseLocation.Y);
            // Begin and end are ordered so the range stays valid when the user drags back before
            // the start point; equal times give the range (time, start).
            var selectedRange = timeUnderMouse > SelectionStart
                                    ? new TimeRange(SelectionStart, timeUnderMouse)
                                    : new TimeRange(timeUnderMouse, SelectionStart);
            SelectionManager.SetSelection(selectedRange);
            // The timeline scrolls to the time under the mouse so the dragged edge stays in view.
            Timeline.ScrollingTime = timeUnderMouse;
        }

        #endregion


        /// <summary>
        /// Raises the  <see cref="Activated"/> event.
        /// </summary>
        protected void OnActivated()
        {
            // The composite relies on this event to deactivate the other strategies; derived
            // strategies raise it when they begin a selection.
            CallHelper.Call(this, Activated);
        }
    }
}

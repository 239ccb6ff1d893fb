/*
 * Turns mouse input on an archive timeline into selection edits. A left press on the row of the
 * selection's begin or end grabs that border, and a right press starts a new zero-length selection
 * at the pointer. Later moves drag the grabbed border while the other border stays fixed.
 * _isTopBorderActive records which border follows the pointer (true means Begin).
 * WasSelectionChangeStarted gates move handling and is cleared on release. Each handler returns
 * true only when it consumed the event.
 */
using System.Windows.Forms;

using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Archive;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers.Archive;

namespace DRAREREX.Framework.UI.GraphicControls.Timeline.Archive
{
    public class SelectionChangeStrategyByMouse : SelectionChangeStrategyBase
    {
        public SelectionChangeStrategyByMouse(
            IArchiveTimeline timeline, 
            IArchiveSelectionManager selectionManager) : 
            base(timeline, selectionManager)
        {
        }

        public override bool ProcessMouseDown(MouseEventArgs e)
        {
            WasSelectionChangeStarted = false;

            switch (e.Button)
            {
                case MouseButtons.Left:
                    {
                        // End is tested before Begin, so when both borders map to the pressed row,
                        // as with a zero-length selection, the end border is grabbed.
                        if (Timeline.IsPointAssociateWithTime(Timeline.Selection.End, e.Y))
                        {
                            _isTopBorderActive = false;
                        }
                        else if (Timeline.IsPointAssociateWithTime(Timeline.Selection.Begin, e.Y))
                        {
                            _isTopBorderActive = true;
                        }
                        else
                        {
                            return false;
                        }

                        WasSelectionChangeStarted = true;
                        OnActivated();
                        return true;
                    }
             
                case MouseButtons.Right:
                    {
                        // The selection collapses to the time under the pointer and the begin
                        // border moves, so the following moves stretch the selection out from that
                        // point.
                        var time = Timeline.Scale.GetTimeForOffset(e.Y);
                        SelectionManager.SetSelection(new TimeRange(time, time));
                        _isTopBorderActive = true;
                        WasSelectionChangeStarted = true;
                        OnActivated();
                        return true;
                    }

                default:
                    {
                        return false;
                    }
            }
        }

        public override bool ProcessMouseMove(MouseEventArgs e)
        {
            if(WasSelectionChangeStarted)
            {
                var offsetTime = Timeline.Scale.GetTimeForOffset(e.Y);
                // fixedTime is read before the flag can flip below, so it is always the border
                // opposite the one that was moving when this event arrived.
                var fixedTime = _isTopBorderActive ? Timeline.Selection.End : Timeline.Selection.Begin;

                // When the dragged border passes the fixed one, the roles swap. For example, with
                // a selection of 10:00–10:05 and Begin dragged to 10:07, the flag turns false and
                // the selection becomes 10:05–10:07; later moves then drag End.
                if(_isTopBorderActive)
                {
                    if(offsetTime > Timeline.Selection.End)
                    {
                        _isTopBorderActive = false;
                    }
                }

                if(!_isTopBorderActive)
                {
                    if(offsetTime < Timeline.Selection.Begin)
                    {
                        _isTopBorderActive = true;
                    }
                }

                var timeBegin = offsetTime;
                var timeEnd = fixedTime;

                if(!_isTopBorderActive)
                {
                    timeBegin = fixedTime;
                    timeEnd = offsetTime;
                }

                // Min and Max keep Begin no later than End, even if the pointer lands exactly on
                // the other border.
                SelectionManager.SetSelection(new TimeRange(MathHelper.Min(timeBegin, timeEnd), MathHelper.Max(timeBegin, timeEnd)));

                return true;
            }

            return false;
        }

        public override bool ProcessMouseUp(MouseEventArgs e)
        {
            // Only a release that ends a started drag reports the event as consumed.
            var result = WasSelectionChangeStarted;
            WasSelectionChangeStarted = false;

            return result;
        }

        private bool _isTopBorderActive;
    }
}

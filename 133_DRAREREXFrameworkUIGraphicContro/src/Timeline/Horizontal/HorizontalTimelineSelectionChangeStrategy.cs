/*
 * Lets the user mark the start and end of an archive time selection with two toggle buttons placed
 * on a horizontal timeline. A button click takes the timeline cursor time as that border, or
 * clears it when clicked again at the same time, and then sends the resulting range to the
 * selection manager. The borders are read back from the manager's selection after each send and on
 * every SelectionChanged, so the toggle states follow what the manager holds. Skin, size and
 * visibility events from the timeline add the buttons, show or hide them, and send the selection
 * again.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Horizontal;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers.Archive;

namespace DRAREREX.Framework.UI.GraphicControls.Timeline.Horizontal
{
	//-------------------------------------------------------------------------------------
	public class HorizontalTimelineSelectionChangeStrategy : IDisposable
	{
		/// <summary>
		/// Identifiers passed to the factory when the two border toggle buttons are created.
		/// </summary>
		public const string LEFT_BORDER_BUTTON = "{bb901b12-4d7d-4a34-af11-d29982faba11}";
		public const string RIGHT_BORDER_BUTTON = "{2379ec4c-8f6b-4558-b9b4-9b0d41d990ff}";

		//-------------------------------------------------------------------------------------		
		private readonly IHorizontalTimeline _timeline;
		readonly IArchiveSelectionManager _selectionManager;
		/// <summary>
		/// Null means the border is open; updateSelection turns an open left border into
		/// DateTime.MinValue and an open right one into DateTime.MaxValue.
		/// </summary>
		private DateTime? _leftBorder;
		private DateTime? _rightBorder;

		private readonly IToggleButton _rightBorderButton;
		private readonly IToggleButton _leftBorderButton;

		//------------------------------------------------------------------------------------	
		public HorizontalTimelineSelectionChangeStrategy(IHorizontalTimeline timeline, IGraphicControlsFactory factory, IArchiveSelectionManager selectionManager)
		{
			_timeline = timeline.ArgumentNotNull(nameof(timeline));
			_selectionManager = selectionManager.ArgumentNotNull(nameof(selectionManager));
			factory.ArgumentNotNull(nameof(factory));
			_selectionManager.SelectionChanged += selectionManager_SelectionChanged;
			_leftBorderButton = factory.CreateSimpleToggleButton(LEFT_BORDER_BUTTON);
			_leftBorderButton.ToolTipInfo.Title = StringResources.Timeline_SetBeginSelectionRange_ToolTip;
			_leftBorderButton.SkinApplied += borderButton_SkinApplied;
			_leftBorderButton.Click += leftBorderButton_Click;

			_rightBorderButton = factory.CreateSimpleToggleButton(RIGHT_BORDER_BUTTON);
			_rightBorderButton.ToolTipInfo.Title = StringResources.Timeline_SetEndSelectionRange_ToolTip;
			_rightBorderButton.SkinApplied += borderButton_SkinApplied;
			_rightBorderButton.Click += rightBorderButton_Click;

			// These three timeline handlers and the manager handler are the subscriptions removed
			// again in Dispose.
			_timeline.SkinApplied += timeline_SkinApplied;
			_timeline.ClientSizeChanged += timeline_ClientSizeChanged;
			_timeline.VisibleChanged += timeline_VisibleChanged;
		}
        //-------------------------------------------------------------------------------------
        public void Dispose()
        {
            _selectionManager.SelectionChanged -= selectionManager_SelectionChanged;
            _timeline.SkinApplied -= timeline_SkinApplied;
            _timeline.ClientSizeChanged -= timeline_ClientSizeChanged;
            _timeline.VisibleChanged -= timeline_VisibleChanged;
        }

        //-------------------------------------------------------------------------------------

        private void borderButton_SkinApplied(object sender, EventArgs e)
        {
            // Both buttons are resized to their toggle image size whenever either one has a skin
            // applied.
            _leftBorderButton.Size = _leftBorderButton.ToggleImageSize;
            _rightBorderButton.Size = _rightBorderButton.ToggleImageSize;
        }

        //-------------------------------------------------------------------------------------
        private void rightBorderButton_Click(object sender, EventArgs e)
        {
            // Works as a toggle: the border is set to the cursor time, unless it already equals
            // the cursor time, in which case it is cleared.
            if (!_rightBorder.HasValue || (_rightBorder != _timeline.CursorTime))
            _rightBorder = _timeline.CursorTime;
            else
            {
                _rightBorder = null;
                	
            }
            // A right border at or before the left border would give an empty or reversed range,
            // so the left border is dropped. Example: left 10:00 and right clicked at 09:30 clears
            // the left, and the selection sent is MinValue to 09:30.
            if (_rightBorder != null && _rightBorder <= _leftBorder)
                _leftBorder = null;
            updateSelection();
        }

        //-------------------------------------------------------------------------------------

        private void leftBorderButton_Click(object sender, EventArgs e)
        {
            if (!_leftBorder.HasValue || (_leftBorder != _timeline.CursorTime))
                _leftBorder = _timeline.CursorTime;
            else
            {
                _leftBorder = null;
                
            }
            // Same guard as for the right button, but here the right border is dropped when the
            // new left border reaches or passes it.
            if (_rightBorder != null && _rightBorder <= _leftBorder)
                _rightBorder = null;
            updateSelection();
        }

        //-------------------------------------------------------------------------------------
        
        //-------------------------------------------------------------------------------------
        private void updateBorderButtonsState()
        {
            // A border equal to its MinValue or MaxValue placeholder counts as open, so its button
            // shows as off.
            _leftBorderButton.IsToggleOn = _leftBorder.HasValue && _leftBorder.Value > DateTime.MinValue;
            _rightBorderButton.IsToggleOn = _rightBorder.HasValue && _rightBorder.Value < DateTime.MaxValue;
        }

        //-------------------------------------------------------------------------------------
        private void updateSelection()
        {
            DateTime leftBorder = _leftBorder ?? DateTime.MinValue;
            DateTime rightBorder = _rightBorder ?? DateTime.MaxValue;
            // With both borders open, a zero-length range at the cursor time is sent rather than
            // the whole time span; updateBorders then sees zero ticks and leaves both borders
            // null.
            if (leftBorder == DateTime.MinValue && rightBorder == DateTime.MaxValue)
                _selectionManager.SetSelection(new DRAREREX.Framework.Utility.TimeRange(_timeline.CursorTime, _timeline.CursorTime));
            else
                _selectionManager.SetSelection(new DRAREREX.Framework.Utility.TimeRange(leftBorder, rightBorder));
            // The fields are then reloaded from the manager's Selection, so they hold what the
            // manager stores rather than what was requested.
            updateBorders();
            updateBorderButtonsState();
        }

        private void timeline_SkinApplied(object sender, EventArgs e)
        {
            // Places both buttons on the timeline each time its skin is applied, passing whether
            // the manager allows range selection.
            _timeline.AddChangeSelectionButtons(_leftBorderButton, _rightBorderButton, _selectionManager.HasPermissionToSelectRange);
        }

        //-------------------------------------------------------------------------------------
        private void selectionManager_SelectionChanged(object sender, EventArgs e)
        {
            updateBorders();
            updateBorderButtonsState();
        }

        //-------------------------------------------------------------------------------------
        private void updateBorders()
        {
            // A zero-length selection means no range, so both borders are cleared. Otherwise Begin
            // and End are copied, so an open side comes back as MinValue or MaxValue rather than
            // null.
            if (_selectionManager.Selection.Span.Ticks == 0)
            {
                _rightBorder = null;
                _leftBorder = null;
                return;
            }
            _leftBorder = _selectionManager.Selection.Begin;
            _rightBorder = _selectionManager.Selection.End;
        }
        //------------------------------------------------------------------------------------
        private void timeline_VisibleChanged(object sender, EventArgs e)
        {
            // Sends the selection again only when the timeline becomes visible and is not in live
            // mode.
            if (_timeline.IsVisible && !_timeline.LiveMode)
            {
                updateSelection();
            }
        }

        //------------------------------------------------------------------------------------
		void timeline_ClientSizeChanged(object sender, EventArgs e)
		{
            // Both buttons show only outside live mode, with range permission, and when the
            // timeline is wider than 200.
            var isWidthEnoughToShow = _timeline.Width > 200;
            _leftBorderButton.IsVisible = !_timeline.LiveMode && isWidthEnoughToShow && _selectionManager.HasPermissionToSelectRange;
			_rightBorderButton.IsVisible = !_timeline.LiveMode && isWidthEnoughToShow && _selectionManager.HasPermissionToSelectRange;
		}

	}
}

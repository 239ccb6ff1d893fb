/*
 * Lets the user mark a time range on an archive timeline with two toggle buttons that follow the
 * cursor, one for the start of the range and one for its end, plus a button that clears the range;
 * keyboard shortcuts do the same. The chosen ends are kept in two nullable fields, and an unset
 * end is sent to the selection manager as DateTime.MinValue or DateTime.MaxValue. When neither end
 * is set, the selection is an empty range at the cursor time. The selection manager's change event
 * reads those fields back from the timeline's selection, so a selection changed elsewhere still
 * updates the buttons. Timeline size, scale, slider, range and cursor events all lead to
 * PrepareScene, which places the border buttons next to the cursor and moves the clear button so
 * that it does not overlap them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Archive;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers.Archive;

namespace DRAREREX.Framework.UI.GraphicControls.Timeline.Archive
{
    /// <summary>
    /// Стратегия изменения границ выделения диапазона по элементам управления шкалы.
    /// </summary>
    public class SelectionChangeStrategyByControl : SelectionChangeStrategyBase
    {
        #region fields

        /// <summary>
        /// Идентификатор кнопки изменения нижней границы выделения.
        /// </summary>
        public const string CHANGE_BOTTOM_BORDER_BUTTON_SKIN_ID = "{4A7B2352-8311-41bf-82CD-07239E9720CA}";

        /// <summary>
        /// Идентификатор кнопки изменения верхней границы выделения.
        /// </summary>
        public const string CHANGE_TOP_BORDER_BUTTON_SKIN_ID = "{857EF1FA-3704-4C12-9185-3CA741F36225}";

        /// <summary>
        /// Идентификатор кнопки удаления выделения.
        /// </summary>
        public const string REMOVE_SELECTION_BUTTON_SKIN_ID = "{0650052B-E021-434f-A8C4-E2576C9E2140}";

        /// <summary>
        /// Идентификатор фонового изображения для кнопки удаления выделения сверху.
        /// </summary>
        public const string REMOVE_SELECTION_BACKGROUND_TOP_SKIN_ID = "{79C78906-CF5E-4620-8416-E132D4953CF6}";

        /// <summary>
        /// Идентификатор фонового изображения для кнопки удаления выделения снизу.
        /// </summary>
        public const string REMOVE_SELECTION_BACKGROUND_BOTTOM_SKIN_ID = "{4D66EA42-8956-48F6-9C64-1D9B4D9913CD}";

        private readonly ISimpleButton _removeSelectionButton;
        private readonly IToggleButton _topBorderButton;
        private readonly IToggleButton _bottomBorderButton;
        private readonly IImageBox _removeSelectionBackgroundTop;
        private readonly IImageBox _removeSelectionBackgroundBottom;
        /// <summary>
        /// Start of the range chosen by the user, or null when it is open. The value
        /// DateTime.MinValue is also treated as unset by updateBorderButtonsState and
        /// selectionManager_SelectionChanged.
        /// </summary>
        private DateTime? _topBorder;
        /// <summary>
        /// End of the range, or null when it is open. DateTime.MaxValue is also treated as unset.
        /// </summary>
        private DateTime? _bottomBorder;
        /// <summary>
        /// Cursor offset and selection bounds from the last time the border buttons were placed.
        /// PrepareScene skips that work when neither has changed, and updateSelection sets the
        /// offset to int.MaxValue so the next pass is forced to run.
        /// </summary>
        private float _lastUpdatedCursorOffset;
        private Rectangle _lastUpdatedSelectionBounds;

        #endregion

        #region ctor

        /// <summary>
        /// Создает экземпляр <see cref="SelectionChangeStrategyByControl"/>.
        /// </summary>
        public SelectionChangeStrategyByControl(IArchiveTimeline timeline, IGraphicControlsFactory controlsFactory, IArchiveSelectionManager selectionManager)
            : base(timeline, selectionManager)
        {
            Guard.ArgumentNotNull(controlsFactory, "controlsFactory");

            // The two border buttons share one SkinApplied handler and one tooltip handler. Only
            // the click handlers differ.
            _topBorderButton = controlsFactory.CreateSimpleToggleButton(CHANGE_TOP_BORDER_BUTTON_SKIN_ID);
            _topBorderButton.SkinApplied += borderButton_SkinApplied;
            _topBorderButton.Click += topBorderButton_Click;
            _topBorderButton.ToolTipInfo.Title = StringResources.Timeline_SetBeginSelectionRange_ToolTip;
            _topBorderButton.ToolTipInfo.ToolTipRequested += toolTipInfo_ToolTipRequested;

            _bottomBorderButton = controlsFactory.CreateSimpleToggleButton(CHANGE_BOTTOM_BORDER_BUTTON_SKIN_ID);
            _bottomBorderButton.SkinApplied += borderButton_SkinApplied;
            _bottomBorderButton.Click += bottomBorderButton_Click;
            _bottomBorderButton.ToolTipInfo.Title = StringResources.Timeline_SetEndSelectionRange_ToolTip;
            _bottomBorderButton.ToolTipInfo.ToolTipRequested += toolTipInfo_ToolTipRequested;

            _removeSelectionButton = controlsFactory.CreateSimpleButton(REMOVE_SELECTION_BUTTON_SKIN_ID);
            _removeSelectionButton.ToolTipInfo.Title = StringResources.Timeline_DeselectRangeButton_ToolTip;
            _removeSelectionButton.Click += removeSelectionButton_Click;

            _removeSelectionBackgroundTop = controlsFactory.CreateImageBox(REMOVE_SELECTION_BACKGROUND_TOP_SKIN_ID);
            _removeSelectionBackgroundTop.IsVisible = false;

            _removeSelectionBackgroundBottom = controlsFactory.CreateImageBox(REMOVE_SELECTION_BACKGROUND_BOTTOM_SKIN_ID);
            _removeSelectionBackgroundBottom.IsVisible = false;

            // Controls are added to the timeline before PrepareScene positions them and before
            // BringToFront reorders them, so the scene already contains them when those calls run.
            addControlsToTimeline();

            SelectionManager.SelectionChanged += selectionManager_SelectionChanged;

            Timeline.Scale.ScaleBoundsChanged += scale_ScaleBoundsChanged;
            Timeline.SizeChanged += timeline_SizeChanged;
            Timeline.EnabledChanged += timeline_EnabledChanged;
            Timeline.VisibleChanged += timeline_VisibleChanged;
            Timeline.CursorTimeChanged += timeline_CursorTimeChanged;
            Timeline.SliderLocationChanged += timeline_SliderLocationChanged;
            Timeline.RangeChanged += timeline_RangeChanged;

            // Positions and shows the buttons once up front, because no timeline event may arrive
            // before the first paint.
            PrepareScene();

            Timeline.Controls.BringToFront(_topBorderButton);
            Timeline.Controls.BringToFront(_bottomBorderButton);
            Timeline.Controls.BringToFront(_removeSelectionButton);
            Timeline.BringToFrontMoreActionButton();
        }

        #endregion

        #region BaseChangeSelectionStrategy overrides

        /// <inheritdoc />
        public override void Dispose()
        {
            // Unsubscribes the same handlers that the constructor attached, except SkinApplied,
            // and takes the five controls off the timeline.
            base.Dispose();

            removeControlsFromTimeline();
            _topBorderButton.Click -= topBorderButton_Click;
            _bottomBorderButton.Click -= bottomBorderButton_Click;
            _removeSelectionButton.Click -= removeSelectionButton_Click;

            SelectionManager.SelectionChanged -= selectionManager_SelectionChanged;
            Timeline.Scale.ScaleBoundsChanged -= scale_ScaleBoundsChanged;
            Timeline.SizeChanged -= timeline_SizeChanged;
            Timeline.EnabledChanged -= timeline_EnabledChanged;
            Timeline.VisibleChanged -= timeline_VisibleChanged;
            Timeline.CursorTimeChanged -= timeline_CursorTimeChanged;
            Timeline.SliderLocationChanged -= timeline_SliderLocationChanged;
            Timeline.RangeChanged -= timeline_RangeChanged;
            _topBorderButton.ToolTipInfo.ToolTipRequested -= toolTipInfo_ToolTipRequested;
            _bottomBorderButton.ToolTipInfo.ToolTipRequested -= toolTipInfo_ToolTipRequested;
        }

        /// <inheritdoc />
        public override bool ProcessKeyDown(KeyEventArgs e)
        {
            // Returns true only for the two shortcuts it handles, so every other key goes on to
            // other handlers.
            switch (e.KeyData)
            {
                // Ctrl+Space sets whichever border keeps the range ordered. With both borders set,
                // a cursor before the bottom border moves the top one, otherwise the bottom one.
                // With only the top set it fills in the bottom when the cursor is after the top and
                // otherwise moves the top, and with neither set it starts with the top.
                case Keys.Space | Keys.Control:
                    if (_topBorder != null && _bottomBorder != null)
                    {
                        if (Timeline.CursorTime < _bottomBorder.Value)
                            _topBorder = Timeline.CursorTime;
                        else
                            _bottomBorder = Timeline.CursorTime;
                    }
                    else if (_topBorder != null && Timeline.CursorTime > _topBorder.Value)
                        _bottomBorder = Timeline.CursorTime;
                    else
                        _topBorder = Timeline.CursorTime;

                    updateSelection();
                    return true;
                // Alt+Space clears both ends, the same as clicking the clear button.
                case Keys.Space | Keys.Alt:
                    removeSelection();
                    return true;
            }
            return false;
        }

        private void toolTipInfo_ToolTipRequested(object sender, ToolTipRequestEventArgs e)
        {
            // The tooltip text is the current cursor time, so it shows the moment that a click on
            // either border button would set.
            if (sender is ToolTipInfo toolTipInfo)
                toolTipInfo.Text = Timeline.CursorTime.GetShortDateLongTimePreview();
        }

        /// <inheritdoc />
        public override void PrepareScene()
        {
            base.PrepareScene();

            // Skips moving the border buttons when neither the cursor offset nor the selection
            // bounds have changed. The clear button below is still repositioned on every call.
            if (Timeline.CursorOffset != _lastUpdatedCursorOffset || _lastUpdatedSelectionBounds != Timeline.SelectionBounds)
            {
                _lastUpdatedCursorOffset = Timeline.CursorOffset;
                _lastUpdatedSelectionBounds = Timeline.SelectionBounds;

                // The top button's bottom edge sits on the cursor line and the bottom button
                // starts one pixel below it. For example, with a cursor offset of 100.4 and a
                // button height of 12, the top button is placed at y = round(88.4) = 88 and the
                // bottom button at y = round(101.4) = 101.
                _topBorderButton.Location = new Point(4, (int)Math.Round(Timeline.CursorOffset - _topBorderButton.Height));
                _bottomBorderButton.Location = new Point(4, (int)Math.Round(Timeline.CursorOffset + 1));

                // Both buttons are shown only when range selection is permitted and the cursor
                // lies within the scale's vertical bounds, edges included.
                _topBorderButton.IsVisible = SelectionManager.HasPermissionToSelectRange && Timeline.Scale.ScaleBounds.Top <= Timeline.CursorOffset && Timeline.Scale.ScaleBounds.Bottom >= Timeline.CursorOffset;
                _bottomBorderButton.IsVisible = SelectionManager.HasPermissionToSelectRange && Timeline.Scale.ScaleBounds.Top <= Timeline.CursorOffset && Timeline.Scale.ScaleBounds.Bottom >= Timeline.CursorOffset;
            }

            updateRemoveButtonLocation();
        }

        #endregion

        #region private methods

        private void borderButton_SkinApplied(object sender, EventArgs e)
        {
            // Both buttons are resized whichever one raised the event, taking the size of their
            // toggle image.
            _bottomBorderButton.Size = _bottomBorderButton.ToggleImageSize;
            _topBorderButton.Size = _topBorderButton.ToggleImageSize;
        }

        private void scale_ScaleBoundsChanged(object sender, EventArgs e)
        {
            // Scale or size changes move the cursor line and the selection bounds, so the whole
            // layout is recomputed.
            PrepareScene();
            updateRemoveButtonLocation();
        }

        private void timeline_SizeChanged(object sender, EventArgs e)
        {
            PrepareScene();
            updateRemoveButtonLocation();
        }

        private void bottomBorderButton_Click(object sender, EventArgs e)
        {
            _bottomBorder = Timeline.CursorTime;
            // The comparison of two nullable values is false when _topBorder is null, so the start
            // is cleared only when it exists and is not before the new end. For example, with a
            // start of 10:00 and a click at 09:30, the start is dropped and the selection becomes
            // MinValue to 09:30.
            if (_bottomBorder <= _topBorder)
                _topBorder = null;
            updateSelection();
            updateBorderButtonsState();
        }

        private void topBorderButton_Click(object sender, EventArgs e)
        {
            _topBorder = Timeline.CursorTime;
            // Mirrors bottomBorderButton_Click: a new start at or after the current end clears the
            // end, so the range never becomes inverted.
            if (_bottomBorder <= _topBorder)
                _bottomBorder = null;
            updateSelection();
            updateBorderButtonsState();
        }

        private void removeSelectionButton_Click(object sender, EventArgs e)
        {
            removeSelection();
        }

        private void removeSelection()
        {
            // Closes any dialogs open on the root pane, when one exists, before the range is
            // cleared.
            Timeline.GetRootPane()?.CloseDialogs();
            _topBorder = null;
            _bottomBorder = null;
            // With both ends null, updateSelection sends an empty range at the cursor time rather
            // than an unbounded one.
            updateSelection();
        }

        private void updateSelection()
        {
            // While the timeline is disabled the ends may still change, but nothing is sent to the
            // selection manager and the scene is not updated.
            if (!Timeline.IsEnabled)
                return;

            // A missing end becomes an open bound. With only a start of 10:00 set, the range sent
            // is 10:00 to DateTime.MaxValue.
            var begin = _topBorder ?? DateTime.MinValue;
            var end = _bottomBorder ?? DateTime.MaxValue;

            // With no ends set, the selection is an empty range at the cursor. Because this runs
            // on every cursor time change, that empty range follows the cursor.
            if (_topBorder == null && _bottomBorder == null)
                SelectionManager.SetSelection(new TimeRange(Timeline.CursorTime, Timeline.CursorTime));
            else
                SelectionManager.SetSelection(new TimeRange(begin, end));

            // Invalidates the cached offset so the PrepareScene call below repositions the border
            // buttons even if the cursor has not moved.
            _lastUpdatedCursorOffset = int.MaxValue;
            Timeline.BringToFrontMoreActionButton();

            PrepareScene();
        }

        private void updateBorderButtonsState()
        {
            // A toggle is shown as on only for a real end. A null end or a sentinel end (MinValue
            // or MaxValue) leaves it off.
            _topBorderButton.IsToggleOn = _topBorder.HasValue && _topBorder.Value > DateTime.MinValue;
            _bottomBorderButton.IsToggleOn = _bottomBorder.HasValue && _bottomBorder.Value < DateTime.MaxValue;
        }

        private void updateRemoveButtonLocation()
        {
            // Both backgrounds are hidden first, and only the branch that pins the button to a
            // scale edge shows one again.
            _removeSelectionBackgroundTop.IsVisible = false;
            _removeSelectionBackgroundBottom.IsVisible = false;

            // A zero-length selection, such as the empty range at the cursor, has nothing to
            // clear, so the button is hidden.
            if (Timeline.Selection.Span.TotalMilliseconds == 0)
            {
                _removeSelectionButton.IsVisible = false;
                return;
            }

            _removeSelectionButton.IsVisible = true;

            // The selection lies wholly above the visible scale, so the button is pinned to the
            // scale's top edge over its background.
            if (Timeline.SelectionBounds.Bottom <= Timeline.Scale.ScaleBounds.Top)
            {
                _removeSelectionButton.Location = new Point(6, Timeline.Scale.ScaleBounds.Top + 3);
                _removeSelectionBackgroundTop.Location = new Point(1, Timeline.Scale.ScaleBounds.Top + 2);
                _removeSelectionBackgroundTop.IsVisible = true;
            }
            else if (Timeline.SelectionBounds.Top >= Timeline.Scale.ScaleBounds.Bottom)
            {
                _removeSelectionButton.Location = new Point(6, Timeline.Scale.ScaleBounds.Bottom - _removeSelectionButton.Height);
                _removeSelectionBackgroundBottom.Location = new Point(1, Timeline.Scale.ScaleBounds.Bottom - _removeSelectionBackgroundBottom.Height);
                _removeSelectionBackgroundBottom.IsVisible = true;
            }
            else
                _removeSelectionButton.Location = Timeline.Scale.ScaleBounds.Bottom - Timeline.SelectionBounds.Top > _removeSelectionButton.Height
                    ? new Point(6, Timeline.SelectionBounds.Top + 2)
                    : new Point(6, Timeline.SelectionBounds.Top - _removeSelectionButton.Height);

            checkRemoveButtonIntersectionWithOtherButtons();
        }

        private void checkRemoveButtonIntersectionWithOtherButtons()
        {
            // When neither border button is shown there is nothing the clear button can overlap.
            if (!_topBorderButton.IsVisible && !_bottomBorderButton.IsVisible)
                return;

            if (_removeSelectionButton.Bounds.IntersectsWith(_topBorderButton.Bounds) || _removeSelectionButton.Bounds.IntersectsWith(_bottomBorderButton.Bounds))
            {
                // Tries to place the clear button above the top border button with a 2-pixel gap.
                // For example, with the top button at y 88 and a clear button 16 high, newY is 70.
                var newY = _topBorderButton.Location.Y - _removeSelectionButton.Height - 2;

                // If that spot would not be below the scale's top edge, the button goes to the
                // right of the top border button instead, level with it or clamped to the scale
                // top. For example, with newY 70 and the scale top at 80, the button goes to the
                // right at y 88.
                if (newY > Timeline.Scale.ScaleBounds.Top)
                    _removeSelectionButton.Location = new Point(6, newY);
                else
                    _removeSelectionButton.Location = _topBorderButton.Bounds.Top > Timeline.Scale.ScaleBounds.Top
                        ? new Point(_topBorderButton.Bounds.Right + 2, _topBorderButton.Bounds.Top)
                        : new Point(_topBorderButton.Bounds.Right + 2, Timeline.Scale.ScaleBounds.Top);
            }
        }

        private void selectionManager_SelectionChanged(object sender, EventArgs e)
        {
            // Re-reads the ends from the timeline's selection, so a selection set by other code
            // updates the toggles. A zero-length selection or a sentinel bound gives null, which
            // matches how updateSelection encodes open ends.
            _topBorder = Timeline.Selection.Span.TotalMilliseconds == 0 || Timeline.Selection.Begin == DateTime.MinValue ? null : (DateTime?)Timeline.Selection.Begin;
            _bottomBorder = Timeline.Selection.Span.TotalMilliseconds == 0 || Timeline.Selection.End == DateTime.MaxValue ? null : (DateTime?)Timeline.Selection.End;
            PrepareScene();
            updateBorderButtonsState();
        }

        private void timeline_SliderLocationChanged(object sender, EventArgs e)
        {
            PrepareScene();
        }

        private void timeline_CursorTimeChanged(object sender, EventArgs e)
        {
            // Re-sends the selection on every cursor move. This keeps the empty range at the
            // cursor, while a range with set ends is sent again unchanged.
            updateSelection();
        }

        private void timeline_RangeChanged(object sender, EventArgs e)
        {
            PrepareScene();
        }

        private void addControlsToTimeline()
        {
            Timeline.Controls.Add(_topBorderButton);
            Timeline.Controls.Add(_bottomBorderButton);
            Timeline.Controls.Add(_removeSelectionBackgroundTop);
            Timeline.Controls.Add(_removeSelectionBackgroundBottom);
            Timeline.Controls.Add(_removeSelectionButton);
        }

        private void removeControlsFromTimeline()
        {
            Timeline.Controls.Remove(_topBorderButton);
            Timeline.Controls.Remove(_bottomBorderButton);
            Timeline.Controls.Remove(_removeSelectionButton);
            Timeline.Controls.Remove(_removeSelectionBackgroundTop);
            Timeline.Controls.Remove(_removeSelectionBackgroundBottom);
        }

        private void timeline_EnabledChanged(object sender, EventArgs e)
        {
            // A disabled timeline shows none of these controls. On re-enabling, the selection is
            // refreshed only if the timeline is also visible, because updateSelection does nothing
            // while the timeline is disabled.
            if (Timeline.IsEnabled)
            {
                addControlsToTimeline();

                if (Timeline.IsVisible)
                    updateSelection();
            }
            else
                removeControlsFromTimeline();
        }

        private void timeline_VisibleChanged(object sender, EventArgs e)
        {
            // The selection is refreshed only when the timeline is both visible and enabled, which
            // is the same condition EnabledChanged uses.
            if (Timeline.IsVisible && Timeline.IsEnabled)
                updateSelection();
        }

        #endregion
    }
}

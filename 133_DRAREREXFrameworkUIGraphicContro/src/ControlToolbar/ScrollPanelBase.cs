/*
 * Hosts a child control panel as a vertically scrolling viewport over a table of controls: the
 * panel is sized to the table's full height and moved up by a negative Y offset to scroll. Item
 * changes, resizes and scrolls all go through updateControlPanelSizeAndLocation, which resizes the
 * panel and keeps its offset between minimumTopPosition and 0. Animated scrolls set _targetScrollY
 * and a step direction, and ProcessPrepareScene then moves the panel one step per frame until it
 * arrives. BeginUpdate and EndUpdate bracket bulk changes so that resizing and layout run once, at
 * the outermost EndUpdate.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ControlToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.Keyboard;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;

using CallHelper = DRAREREX.Framework.Utility.CallHelper;

#endregion

namespace DRAREREX.Framework.UI.GraphicControls.ControlToolbar
{
	public class ScrollPanelBase: 
	    Widget.Widget, IScrollPanel
	{
		#region Constants

		/// <summary>
		/// Step size, in pixels, of a short animated scroll frame; a gap to the target at or below
		/// this is closed in one frame.
		/// </summary>
		private const int SCROLL_DELTA = 20;
		/// <summary>
		/// Wheel step used when a control is taller than the viewport.
		/// </summary>
		private const int DEFAULT_SCROLL_STEP = 50;
		/// <summary>
		/// Once the gap exceeds this many SCROLL_DELTA steps, each frame covers half the remaining
		/// gap instead of a fixed step.
		/// </summary>
		private const int MAX_SCROLL_STEPS = 2;
		#endregion

		#region Fields

		protected readonly IControlPanel ControlPanel;

		protected readonly SpringLayout SpringLayout;

		/// <summary>
		/// Y offset the panel is animating toward; kept between minimumTopPosition and 0 by the
		/// scroll methods, and 0 means the top.
		/// </summary>
		private int _targetScrollY;
		/// <summary>
		/// Per-frame step of ±SCROLL_DELTA whose sign gives the animation direction.
		/// </summary>
		private int _currentScrollDelta;

		private bool _canShowScrollBar;
		private bool _isScrollEnabled;

		/// <summary>
		/// Nesting depth of BeginUpdate calls; while it is above zero, resizing and layout
		/// invalidation are skipped.
		/// </summary>
		private int _updateCount;

		private DateTime _lastScrollTime;
		private DateTime _lastUserScrollTime;

        #endregion

		#region Properties

		public event EventHandler ScrollPerformed;

		/// <summary>
		/// True once more than 3 seconds have passed since the last scroll step that ScrollOnce or
		/// an animated ScrollTo recorded.
		/// </summary>
		public bool AllowScrollByTime
		{
			get
			{
				return (DateTime.UtcNow - _lastScrollTime).TotalSeconds > 3;
			}
		}

		/// <summary>
		/// True once more than 10 seconds have passed since the last user scroll, such as a mouse
		/// wheel event.
		/// </summary>
		public bool AllowScroll
		{
			get
			{
				return (DateTime.UtcNow - _lastUserScrollTime).TotalSeconds > 10;
			}
		}

        public bool IsMultipleColumnsSupported
	    {
            get { return ControlPanel.IsMultipleColumnsSupported; }
            set { ControlPanel.IsMultipleColumnsSupported = value; }
        }

		public bool IsScrollEnabled
		{
			get { return _isScrollEnabled; }
			// ScrollEnableChanged is raised only when the value actually changes.
			protected set
			{
				if (_isScrollEnabled == value)
				{
					return;
				}
				_isScrollEnabled = value;

				onScrollEnableChanged();
			}
		}
		public virtual bool CanShowScrollBar
		{
			get { return _canShowScrollBar; }
			set
			{
				_canShowScrollBar = value;
			}
		}
		#endregion // Properties

		#region Events

		public event DataEventHandler<IEnumerable<IGraphicControl>> ControlVisibilityChanged
		{
			add { ControlPanel.ControlVisibilityChanged += value; }
			remove { ControlPanel.ControlVisibilityChanged -= value; }
		}

		public event EventHandler ScrollEnableChanged;

		public event EventHandler ContainerWidthChanged;
		#endregion // Events

		#region Constructor

		/// <summary>
		/// The control panel is created and its size and location handlers are attached before it
		/// is added as a child, so its first resize is already observed.
		/// </summary>
		protected ScrollPanelBase(string skinId, 
			IGraphicControlsFactory controlsFactory,
			IGraphicControlRenderer renderer)
			: base(skinId, renderer, controlsFactory.LayerFactory)
		{
			Guard.ArgumentNotNull(controlsFactory, nameof(controlsFactory));

			SpringLayout = new SpringLayout();
			Layout = SpringLayout;

			ControlPanel = controlsFactory.CreateControlPanel();
			ControlPanel.SizeChanged += controlPanelSizeChanged;
			ControlPanel.LocationChanged += controlPanelLocationChanged;

			Controls.Add(ControlPanel);
			ClippingState = true;
			_canShowScrollBar = true;
			IsScrollEnabled = true;
			updateLastScrollTime();
			UpdateLastUserScrollTime();
		}
		#endregion

		protected virtual Size GetSizeForControlPanel()
		{
			return new Size(Size.Width - Padding.Horizontal, Size.Height);
		}

		protected override void OnSizeChanged()
		{
			base.OnSizeChanged();

			updateControlPanelSizeAndLocation();
		}

		/// <summary>
		/// Height is the row count times the tallest control. Example: cells in rows 0 to 2 with a
		/// tallest control of 40 give 3 × 40 = 120. With no cells, the tallest height falls back to
		/// 0.
		/// </summary>
		public Size GetTableSize()
		{
			Size viewSize = GetSizeForControlPanel();

			var cells = ControlPanel.GetTable(viewSize);

			int controlSize = cells.DefaultIfEmpty().Max(cell =>
			{
				ILayoutableControl layoutableControl = cell.Item2;
				if (layoutableControl == null)
				   return 0;

				return layoutableControl.Size.Height;
			});

			int rows = cells.DefaultIfEmpty(new ValueTuple<TableCell, IGraphicControl>()).Max(cell => cell.Item1.Row) + 1;

			return new Size(viewSize.Width, rows * controlSize);
		}

		protected void UpdateLastUserScrollTime()
		{
			_lastUserScrollTime = DateTime.UtcNow;
		}

		private void updateLastScrollTime()
		{
			_lastScrollTime = DateTime.UtcNow;
		}

		/// <summary>
		/// Setting ControlPanel.Size raises SizeChanged, which calls back into this method; the
		/// early return when the size is unchanged ends that loop. After resizing, the offset is
		/// pulled back into [minimumTopPosition, 0], and any control last passed to ScrollToElement
		/// is scrolled to again.
		/// </summary>
		private void updateControlPanelSizeAndLocation()
		{
			if (_isUpdating)
			{
				return;
			}

			UpdateScrollButtonsEnable();

			var newSize = GetTableSize();
			if (ControlPanel.Size == newSize)
			    return;

			ControlPanel.Size = newSize;

			// Adjust scroll position if needed
			int minimalYPosition = minimumTopPosition;
			if (ControlPanel.Location.Y < minimalYPosition)
			{
				ScrollTo(minimalYPosition);
			}
			else if (ControlPanel.Location.Y > 0)
			{
				ScrollTo(0);
			}

			if (_scrollToCtrl != null && IndexOf(_scrollToCtrl) != -1)
			{
				ScrollToElement(_scrollToCtrl);
			}
		}

		public IList<(TableCell Cell, IGraphicControl Control)> GetTable()
		{
			return ControlPanel.GetTable(GetSizeForControlPanel());
		}

		public void GetTableDimensions(out Int32 columnCount, out Int32 rowCount)
		{
			ControlPanel.GetTableDimensions(GetSizeForControlPanel(), out columnCount, out rowCount);
		}

		public TableCell GetCell(IGraphicControl control)
		{
			TableCell cell;
			ControlPanel.TryGetCell(control, out cell);

			return cell;
		}

		protected int CurrentScrollPosition { get { return ControlPanel.Location.Y; } }

		protected int MaxScrollPosition { get { return ControlPanel.Height; } }

		/// <summary>
		/// Most negative allowed offset. Example: Height 300, panel 800 and vertical padding 20
		/// give −520; a panel shorter than the view gives 0, which allows no scrolling.
		/// </summary>
		private int minimumTopPosition
		{
			get
			{
				return Math.Min(Height - ControlPanel.Height - Padding.Vertical, 0);
			}
		}

		public int Count
		{
			get { return ControlPanel.Controls.Count; }
		}

		public IList<IGraphicControl> ScrollableControls
		{
			get { return ControlPanel.Controls.ToList(); }
		}

		public Size ControlSize
		{
			get { return ControlPanel.ControlSize; }
			set
			{
				if (!ControlPanel.ControlSize.Equals(value))
				{
					ControlPanel.ControlSize = value;
					updateControlPanelSizeAndLocation();
				}
			}
		}

		public int MinimumColumnCount
		{
			get { return ControlPanel.MinimumColumnCount; }
			set { ControlPanel.MinimumColumnCount = value; }
		}

		public int MaximumColumnCount
		{
			get { return ControlPanel.MaximumColumnCount; }
			set { ControlPanel.MaximumColumnCount = value; }
		}

		#region Garbge Properties
		public Int32 ScrollBarHeight { get; set; }
		public Boolean IsHideScrollBarWhenDisabled { get; set; }

		#endregion

		private bool _isUpdating
		{
			get { return _updateCount > 0; }
		}

		#region Methods

		public void BeginUpdate()
		{
			ControlPanel.BeginUpdate();
			Interlocked.Increment(ref _updateCount);
		}

		/// <summary>
		/// Only the outermost EndUpdate does the deferred work. The control width is widened to the
		/// widest child and never narrowed, so that later resizes of children do not change it
		/// again.
		/// </summary>
		public void EndUpdate()
		{
			ControlPanel.EndUpdate();

			if (Interlocked.Decrement(ref _updateCount) == 0)
			{
				// Set max size good enough to prevent its reshange in method called method
				int maxControlWidth = ControlPanel.Controls.Select(control => control.Width).DefaultIfEmpty(0).Max();
				if (maxControlWidth != ControlPanel.ControlSize.Width)
				{
					ControlPanel.ControlSize = new Size(Math.Max(maxControlWidth, ControlPanel.ControlSize.Width), ControlPanel.ControlSize.Height);
				}

				updateControlPanelSizeAndLocation();
				InvalidateLayout();
			}
		}

		public override void InvalidateLayout()
		{
			if (_isUpdating)
			{
				return;
			}

			base.InvalidateLayout();
		}

		public IGraphicControl GetControlAt(int index)
		{
			return ControlPanel.Controls[index];
		}

		public void Add(IGraphicControl control)
		{
			AddRange(new[] {control});
		}

		public void AddRange(IEnumerable<IGraphicControl> controls)
		{
			foreach (IGraphicControl control in controls)
			{
				ControlPanel.Controls.Add(control);
			}

			if (controls.Any())
			{
				updateControlPanelSizeAndLocation();
					
			}
		}

		/// <summary>
		/// A null control, or one already parented to the panel, is ignored. The control starts
		/// hidden, and any later growth in its width widens the shared control size outside update
		/// blocks.
		/// </summary>
		public void Insert(Int32 index, IGraphicControl control)
		{
			if (control == null ||
				ReferenceEquals(control.Parent, ControlPanel))
			{
				return;
			}
			
			control.IsVisible = false;

			control.SizeChanged += (o, e) =>
			{
				if (!_isUpdating)
				{
					ControlPanel.ControlSize = new Size(Math.Max(control.Width, ControlPanel.ControlSize.Width), ControlPanel.ControlSize.Height);
				}
			};
			ControlPanel.Controls.InsertAt(index, control);

			updateControlPanelSizeAndLocation();
		}

		/// <summary>
		/// Removing first shifts later items down by one, so a target past the old position is
		/// reduced. Example: moving from 1 to 4 inserts at 3.
		/// </summary>
		public void Move(Int32 index, IGraphicControl control)
		{
			Int32 currentIndex = ControlPanel.Controls.IndexOf(control);
			if (currentIndex == -1)
				return;

			ControlPanel.Controls.Remove(control);
			if (index > 0 && index > currentIndex)
				--index;

			ControlPanel.Controls.InsertAt(index, control);
			control.Layer = Layer;

			updateControlPanelSizeAndLocation();
		}

		public void Move(int oldIndex, int newIndex){
			var control = GetControlAt(oldIndex);
			ControlPanel.Controls.RemoveAt(oldIndex);
			ControlPanel.Controls.InsertAt(newIndex, control);
		}

		public void Remove(IGraphicControl control)
		{
			Remove(new[] {control});
		}

		public void Remove(IEnumerable<IGraphicControl> controls)
		{
			controls.ForEach(ctrl => ControlPanel.Controls.Remove(ctrl));

			if (controls.Any())
			{
				updateControlPanelSizeAndLocation();
			}
		}

		public void RemoveAll()
		{
			removeAll(false);
		}

		public void RemoveAndDisposeAll()
		{
			removeAll(true);
		}

		public IGraphicControl FindControl(Predicate<IGraphicControl> match)
		{
			return ControlPanel.Controls.FindControl(match);
		}

		public int IndexOf(IGraphicControl control)
		{
			return ControlPanel.Controls.IndexOf(control);
		}

		public IGraphicControl GetControlBy(int index)
		{
			if (index >= 0 &&
				index < ControlPanel.Controls.Count)
			{
				return ControlPanel.Controls[index];
			}

			return null;
		}

		public IGraphicControl GetControlBy(Point mouseLocation)
		{
			Point localPoint = ControlPanel.RootPointToClient(mouseLocation);

			return FindControl(control => control.ContainsPoint(localPoint));
		}
		#endregion

		#region Protected Methods

		public virtual int ContainerWidth
		{
			get { return ClientSize.Width; }
		}

		/// <summary>
		/// Uses the target offset rather than the current position, so the result already counts a
		/// scroll that is still animating.
		/// </summary>
		public virtual bool CanScrollUp()
		{
			return _targetScrollY < 0;
		}

		public virtual bool CanScrollDown()
		{
			return Height > 0 &&
				   _targetScrollY > minimumTopPosition;
		}

		private int fitScrollToPosition(int newPosition)
		{
			return MathHelper.FitToInterval(newPosition, minimumTopPosition, 0);
		}

		protected override void OnClientSizeChanged()
		{
			base.OnClientSizeChanged();

			OnContainerWidthChanged();
			updateControlsVisibility();
		}

		#region Animation

		/// <summary>
		/// When idle, a panel shorter than the view that is still offset snaps back to the top.
		/// </summary>
		protected override void OnLayoutValidated()
		{
			if (!IsAnimationActive)
			{
				if (ControlPanel.Location.Y != 0 && ControlPanel.Height < Height)
				{
					ScrollToTop();
				}
			}
			base.OnLayoutValidated();
		}

		/// <summary>
		/// Runs once per frame; animation stops when doScroll reports the target reached.
		/// </summary>
		protected override void ProcessPrepareScene()
		{
			base.ProcessPrepareScene();

			if (!doScroll())
			{
				IsAnimationActive = false;
			}
		}

		#endregion

		#endregion

		/// <summary>
		/// A positive delta scrolls up; the event is trapped, so parents do not also scroll.
		/// </summary>
		public override void ProcessMouseWheel(ChainedMouseEventArgs e)
		{
			UpdateLastUserScrollTime();

			if (e.Delta > 0 && CanScrollUp())
			{
				ScrollOnce(true);
			}

			if (e.Delta < 0 && CanScrollDown())
			{
				ScrollOnce(false);
			}

			e.Trapped = true;
		}

		public void ScrollToTop()
		{
			ScrollTo(0);
		}

		public void ScrollToBottom()
		{
			ScrollTo(minimumTopPosition);
		}

		private IGraphicControl _scrollToCtrl;

		/// <summary>
		/// The control is remembered so later table changes scroll to it again. Both branches clamp
		/// the offset into range; the direct branch also sets _targetScrollY so a pending animation
		/// does not pull the panel back.
		/// </summary>
		public void ScrollToElement(IGraphicControl ctrl, bool withAnimation = false)
		{
			_scrollToCtrl = ctrl;

			Int32 yPosition;
			if (!tryGetYPosition(ctrl, out yPosition))
			{
				return;
			}

			if (withAnimation)
			{
				ScrollTo(fitScrollToPosition(-yPosition));
			}
			else
			{
				moveControlPanel(_targetScrollY = fitScrollToPosition(-yPosition));
			}
		}

		/// <summary>
		/// A null control or a zero control height yields 0, which is the top; false only when the
		/// control has no cell. Example: row 3 with height 40 gives 120.
		/// </summary>
		private bool tryGetYPosition(IGraphicControl control, out Int32 yPosition)
		{
			yPosition = 0;
			if (control == null ||
				ControlSize.Height == 0)
			{
				return true;
			}

			TableCell cell;
			if (!ControlPanel.TryGetCell(control, out cell))
			{
				return false;
			}

			yPosition = cell.Row * ControlSize.Height;

			return true;
		}

		/// <summary>
		/// Tested against the target offset. Example: height 40, view 300, y 80, target −100 gives
		/// −20: not fully visible, but partially visible because −20 + 40 ≥ 0.
		/// </summary>
		public bool IsControlVisible(IGraphicControl control, bool allowPartialView = false)
		{
			Int32 yPosition;
			if (!tryGetYPosition(control, out yPosition))
			{
				return false;
			}

			Int32 resultY = yPosition + _targetScrollY;
			return resultY + (allowPartialView ? ControlSize.Height : 0) >= 0 &&
				resultY + (allowPartialView ? 0 : ControlSize.Height) <= Height;
		}

		private void removeAll(bool disposeAll)
		{
			// A copy is iterated because the loop removes items from the live collection.
			foreach (IGraphicControl control in ControlPanel.Controls.ToList())
			{
				ControlPanel.Controls.Remove(control);

				if (disposeAll)
				{
					control.Dispose();
				}
			}

			ScrollTo(0);
			updateControlPanelSizeAndLocation();
		}

		/// <summary>
		/// Steps one control height when a control fits in the view, otherwise 50 pixels, then
		/// clamps the target into [minimumTopPosition, 0] before animating toward it.
		/// </summary>
		protected void ScrollOnce(bool isScrollUp)
		{
			Int32 scrollDelta = ControlSize.Height <= Height
				? ControlPanel.ControlSize.Height
				: DEFAULT_SCROLL_STEP;

			_targetScrollY += isScrollUp ? scrollDelta : -scrollDelta;

			if (_targetScrollY > 0)
			{
				_targetScrollY = 0;
			}

			Int32 minTopPosition = minimumTopPosition;
			if (_targetScrollY < minTopPosition)
			{
				_targetScrollY = minTopPosition;
			}

			updateLastScrollTime();

			updateCurrentScrollDelta();
			updateControlPanelSizeAndLocation();

			IsAnimationActive = true;
		}

		/// <summary>
		/// The position is not clamped here; an out-of-range value is corrected by the following
		/// size-and-location update.
		/// </summary>
		protected void ScrollTo(int position, bool withAnimation = false)
		{
			_targetScrollY = position;

			if (withAnimation)
			{
				updateLastScrollTime();

				updateCurrentScrollDelta();
				updateControlPanelSizeAndLocation();

				IsAnimationActive = true;
			}
			else
			{
				if (ControlPanel.Location.Y != _targetScrollY)
				{
					ControlPanel.Location = new Point(
						ControlPanel.Location.X,
						_targetScrollY);

					updateControlPanelSizeAndLocation();
					InvalidateLayout();
				}
			}
		}

		private void updateCurrentScrollDelta()
		{
			// A panel lying below the target has to move toward more negative Y.
			_currentScrollDelta = ControlPanel.Location.Y > _targetScrollY ? -SCROLL_DELTA : SCROLL_DELTA;
		}

		protected virtual void UpdateScrollButtonsEnable()
		{
		}

		/// <summary>
		/// The visible area is in panel coordinates, so the negated offset is its top. Example:
		/// panel at −120 shows rows starting at 120.
		/// </summary>
		private void updateControlsVisibility()
		{
			ControlPanel.ParentVisibleArea =
			new Rectangle(ControlPanel.Location.X,
				-ControlPanel.Location.Y,
				ClientSize.Width,
				ClientSize.Height);
		}

		/// <summary>
		/// Example with current 0 and target −200: the gap of 200 exceeds 2 steps, so the panel
		/// moves by −100 to −100, then by −50 to −150; gaps of 50 and 30 then take fixed −20 steps
		/// to −170 and −190; a gap of 10 snaps to −200 and returns false.
		/// </summary>
		private bool doScroll()
		{
			bool resultStatus = false;
			int newYPosition = CurrentScrollPosition;
			var scrollDiff = Math.Abs(_targetScrollY - CurrentScrollPosition);

			if (scrollDiff <= SCROLL_DELTA)
			{
				newYPosition = _targetScrollY;
			}
			else
			{
				newYPosition += scrollDiff / SCROLL_DELTA > MAX_SCROLL_STEPS
					? (scrollDiff / MAX_SCROLL_STEPS) * Math.Sign(_currentScrollDelta)
					: _currentScrollDelta;

				resultStatus = true;
			}

			moveControlPanel(newYPosition);

			return resultStatus;
		}

		private void moveControlPanel(int controlPanelLocationY)
		{
			if (ControlPanel.Location.Y == controlPanelLocationY)
			{
				return;
			}

			ControlPanel.Location =
				new Point(
					ControlPanel.Location.X,
					controlPanelLocationY);

			updateControlPanelSizeAndLocation();
			InvalidateLayout();
		}

        #region Private Methods

		#region EventHandlers

		/// <summary>
		/// Every offset change, direct or animated, refreshes the visible area and raises
		/// ScrollPerformed.
		/// </summary>
		private void controlPanelLocationChanged(object sender, EventArgs e)
		{
			updateControlsVisibility();

			OnScrollPerformed();
		}

		private void controlPanelSizeChanged(object sender, EventArgs e)
		{
			updateControlPanelSizeAndLocation();
		}

		#endregion

		#region Event Notifiers

		protected void OnScrollPerformed()
		{
			ScrollPerformed.Call(this);
		}

		private void onScrollEnableChanged()
		{
			CallHelper.Call(this, ScrollEnableChanged);
		}

		protected void OnContainerWidthChanged()
		{
			CallHelper.Call(this, ContainerWidthChanged);
		}
		#endregion

		#endregion
	}

}

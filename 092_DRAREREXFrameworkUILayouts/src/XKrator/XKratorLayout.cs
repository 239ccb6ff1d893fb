/*
 * Positions a set of layoutable controls by turning a relative cell grid into pixel rectangles and
 * moving the controls toward them. XKratorLayoutHelper.GetLayoutGrid builds the grid, and the
 * current AbstractMode, chosen from ViewMode, turns it into an end layout. The bounds calculator
 * built for that mode then maps the end layout into the container bounds, applying hidden cells,
 * substrate padding and substrate indexes. The result either replaces the current layout at once
 * or is reached by an animation that the caller advances through ProcessAnimation. LayoutContainer
 * and RestoreLayout copy the current rectangles onto the controls by position, and the three
 * events report each change.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.Zoom;
using DRAREREX.Framework.UI.Layouts.XKrator.BoundsCalculator;
using DRAREREX.Framework.UI.Layouts.XKrator.Zoom;
using DRAREREX.Framework.UI.Utility.ValueChangeAnimation;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.Layouts.XKrator
{   
	public class XKratorLayout : IXKratorLayout
    {
        /// <summary>
        /// Raised from ProcessAnimation when an animation reaches its end, before LayoutTransformed
        /// and LayoutChanged.
        /// </summary>
        public event EventHandler ZoomFinished;

        /// <summary>
        /// Raised after each animation step and after every end layout applied without animation.
        /// </summary>
        public event EventHandler LayoutChanged;

        /// <summary>
        /// Raised only in cell fixing with a zoomed cell, once the end layout is reached, with old
        /// cell indexes and new bounds prepared by XKratorLayoutHelper.PrepareNewLayout.
        /// </summary>
        public event EventHandler<LayoutTransformedEventArgs> LayoutTransformed;

        private const Int32 ANIMATION_DURATION = 100;
		private ILayout _layoutInfo;
		/// <summary>
		/// Relative grid that every mode state is created from; initStartLayout and FixZoomedCell
		/// rebuild it from _layoutInfo.
		/// </summary>
		private RectangleF[] _startRelativeLayout;

        /// <summary>
        /// The mode's start layout, with hidden panels applied by the same rule as the end layout.
        /// </summary>
        public RectangleF[] StartModifiedLayout => resolveLayoutForHiddenPanels(_viewModeState.StartModifiedLayout);

        /// <summary>
        /// Rectangles currently applied to the controls, in control order; setCurrentLayout
        /// replaces the whole list rather than editing it.
        /// </summary>
        private IList<RectangleF> _currentLayout = new List<RectangleF>();

		/// <summary>
		/// Target rectangles in container pixels from the last calculateEndLayout; the animation
		/// moves _currentLayout toward them.
		/// </summary>
		private IList<RectangleF> _endLayout = new List<RectangleF>();

		private IEnumerable<ILayoutableControl> _controls;
		/// <summary>
		/// Positions in _controls of controls that asked to be hidden; only
		/// UpdateLayoutForHiddenPanels rebuilds it.
		/// </summary>
		private readonly IList<Int32> _hiddenCellsIndexes;
		private Boolean _isSmoothMotionAllowed;

		private readonly IVideoChannelCollection _channelCollection;

        public IMonitoringMode ViewModeState => _viewModeState;

        private AbstractMode _viewModeState;

		private Boolean _isMouseIdle;

		private readonly BoundsCalculatorBuilder _builder;
		/// <summary>
		/// setViewModeState replaces this for every new mode, which is why the substrate offset is
		/// also kept on _builder.
		/// </summary>
		private AbstractBoundCalculator _boundsCalculator;

		/// <summary>
		/// Non-null only while an animation runs, which is what IsAnimationWork reports.
		/// </summary>
		private ValueChangeAnimationRectanglesCollection _animationRectangles;
		
		private ILayoutModifierBuilder _layoutModifierBuilder;
		private Padding _mapPadding;

		private Rectangle _containerBounds;
        
        /// <summary>
        /// Decides whether the next calculateEndLayout animates. Zoom sets it to true, and
        /// container resizes and grid rebuilds set it to false. After each immediate change,
        /// canChangeEndLayoutWithAnimation resets it.
        /// </summary>
        private Boolean _changeEndLayoutWithAnimation;
        
		private readonly XKratorLayoutHideCellsHelper _hideCellsHelper;

		private IEnumerable<Int32> _substrateIndexes;

        public Rectangle ContainerBounds => _containerBounds;

        public XKratorLayout(ILayout layoutInfo, Boolean isSmoothMotionAllowed,
            ILayoutModifierBuilder layoutModifierBuilder,
			MonitorViewMode mode,
            IVideoChannelCollection channelCollection)
        {
            _layoutInfo = layoutInfo.ArgumentNotNull(nameof(layoutInfo));
            _channelCollection = channelCollection;
			_isSmoothMotionAllowed = isSmoothMotionAllowed;

			_builder = new BoundsCalculatorBuilder();

            // _containerBounds is still empty here, so calculateEndLayout inside initialize
            // returns early and never reaches _controls or _hideCellsHelper, which are assigned
            // below.
            initialize(layoutModifierBuilder, mode);

            _controls = Enumerable.Empty<ILayoutableControl>();
			_hideCellsHelper = new XKratorLayoutHideCellsHelper();
			_hiddenCellsIndexes = new List<int>();
		}

		/// <summary>
		/// Replaces the layout object without rebuilding the grid or the mode state, then reselects
		/// the camera of the cell at the current zoom index; if no cell is there, the selection
		/// becomes null.
		/// </summary>
		public void SetTheSameLayout(ILayout layout)
		{
			_layoutInfo = layout;

			var cell = _layoutInfo.GetCellAtPosition(_viewModeState.ZoomInIndex);
			_layoutInfo.SelectedCamera = cell?.CameraAdapter;
		}

		public void Dispose()
        {
            _viewModeState?.Dispose();
            _controls = null;
        }

        public ModifierType ModifierType
        {
            get => _viewModeState.ModifierType;
            set
            {
				_viewModeState.SwitchTo(value);
            }
        }

        public Boolean IsSmoothMotionAllowed
        {
            get => _isSmoothMotionAllowed;
            set
            {
                _isSmoothMotionAllowed = value;
                // Turning smooth motion off snaps to the end layout and drops any running
                // animation; turning it on changes nothing until the end layout changes again.
                if (!_isSmoothMotionAllowed)
                {
                    setCurrentLayout(_endLayout);
                    stopAnimation();                    
                }
            }
        }

        public Boolean IsMouseIdle
        {
            get => _isMouseIdle;
            set
            {
                // An unchanged value returns early, so the end layout is not recomputed for
                // nothing.
                if (_isMouseIdle == value)
                {
                    return;
                }
                _isMouseIdle = value;

                // The calculator gets the new value before the recomputation so the new end layout
                // reflects it.
                _boundsCalculator.IsMouseIdle = _isMouseIdle;

                calculateEndLayout();
            }
        }

        public Boolean IsAnimationWork => _animationRectangles != null;

        public MonitorViewMode ViewMode { get; private set; }

        public Boolean IsIdleModePossible => ViewMode.IsNormal || ViewMode.IsLayoutEditing;

        public RectangleF Projection { get; set; }

		/// <summary>
		/// Assigns the current rectangles to the container's controls. When the client area has a
		/// new size, the end layout is first recomputed without animation, so a resize jumps
		/// straight to the new positions.
		/// </summary>
		public void LayoutContainer(ILayoutableContainer container)
        {
            if (!container.IsVisible)
            {
                return;
            }

            // Kept for later setCurrentLayout calls, which invalidate each of these controls.
            _controls = container.GetLayoutableControls().CreateBufferedIterator();
            
            if (!_controls.Any())
            {
                return;
            }

            // The bounds always start at the origin, so only a size change counts as a new
            // container.
            var containerBounds = getContainerBounds(container.ClientSize);

            if (containerBounds.IsEmpty)
            {
                return;
            }

            if (_containerBounds != containerBounds)
            { 
                _changeEndLayoutWithAnimation = false;

                _containerBounds = containerBounds;
                calculateEndLayout();
            }

            RestoreLayout(_controls);
        }

        private void updateHiddenIndexes()
        {
			_hiddenCellsIndexes.Clear();
			var index = 0;
            // The index counts every control, including those that are not ISelectableControl, so
            // hidden indexes match control positions.
            foreach (var graphicControl in _controls.Select(c => c as ISelectableControl))
            {
                if (graphicControl?.IsHideNeeded == true)
                {
					_hiddenCellsIndexes.Add(index);
                }
                index++;
            }
        }

		public IEnumerable<int> GetCurrentHiddenIndexes()
		{
			// During layout or immersion editing an empty list is returned, so hidden cells still
			// get their bounds.
			return !ViewMode.IsLayoutEditing && !ViewMode.IsImmersionEditing
				? _hiddenCellsIndexes : new List<int>();
		}

        private Rectangle getContainerBounds(Size size)
        {
            return new Rectangle(0, 0, size.Width, size.Height);
        }
        
        /// <summary>
        /// Moves the zoom to another cell and recomputes the end layout, animated or not according
        /// to _changeEndLayoutWithAnimation. It then selects that cell's camera and copies the
        /// immersion and search flags from ViewMode to the selected view.
        /// </summary>
        public void SetSelectedIndex(Int32 channelIndex)
        {
            _viewModeState.ZoomInIndex = channelIndex;
            calculateEndLayout();
            var cell = _layoutInfo.GetCellAtPosition(channelIndex);
            _layoutInfo.SelectedCamera = cell?.CameraAdapter;

            if(_channelCollection.SelectedView != null)
            {
                _channelCollection.SelectedView.IsImmersion = ViewMode.IsImmersionSearching || ViewMode.IsImmersionNormal || ViewMode.IsImmersionEditing;
                _channelCollection.SelectedView.IsSearching = ViewMode.IsSearching;
            }
        }

        public void SwitchMonitoringMode(Int32 channelIndex,
			MonitorViewMode viewMode,
            ModifierType modifierType = ModifierType.NAN)
        {
			// ViewMode is set first because createViewModeState picks the mode class from it and
			// setViewModeState builds the calculator for it.
			ViewMode = viewMode;
            var mode = createViewModeState(_startRelativeLayout, channelIndex, modifierType);

            setViewModeState(mode);
           
			calculateEndLayout();
        }

		public SizeF MinimumCellSize => ZoomHelper.GetSmallestAreaByWidth(_startRelativeLayout);


		public Guid LayoutGuid => _layoutInfo.LayoutGuid;
		public Boolean IsDynamic => _layoutInfo.IsDynamic;

		/// <summary>
		/// Enters cell fixing for the zoomed cell. The grid is rebuilt, and a fresh mode state is
		/// asked by ProceedToCellFixing for a CellFixingMode. On success ViewMode is marked as cell
		/// fixing and that mode is installed. A negative channelIndex keeps the current zoom index.
		/// </summary>
		public void FixZoomedCell(CellFixingDirection direction, Size containerSize, Int32 channelIndex = -1)
        {
            if (channelIndex >= 0)
            {
                _viewModeState.ZoomInIndex = channelIndex;
            }
            _startRelativeLayout = XKratorLayoutHelper.GetLayoutGrid(_layoutInfo, false);
            var viewModeState = createViewModeState(_startRelativeLayout, _viewModeState?.ZoomInIndex ?? -1);
            setViewModeState(viewModeState);

            // Without animation, restartAnimation applies the end layout at once and, in cell
            // fixing, raises LayoutTransformed in the same call.
            _changeEndLayoutWithAnimation = false;
            CellFixingMode cellFixingMode = null;
			if (_viewModeState?.ProceedToCellFixing(direction, out cellFixingMode) == true)
            {
                ViewMode = ViewMode.SwitchCellFixingState(true);
                // The size passed in replaces the stored bounds, so the calculation below uses it
                // even if LayoutContainer has not run since.
                _containerBounds = getContainerBounds(containerSize);
                setViewModeState(cellFixingMode);
               
            }			
			
			// Needed because setViewModeState does not recompute, and CellFixingMode raises
			// EndLayoutChanged in its constructor, before this class subscribes.
			calculateEndLayout();
        }

        public void SetSubstratePadding(Padding substratePadding)
        {
            if (_builder.SubstrateOffset == substratePadding)
            {
                return;
            }

            // Kept on the builder as well, so calculators built for later modes get the same
            // offset.
            _builder.SubstrateOffset = substratePadding;
			_boundsCalculator.SubstrateOffset = substratePadding;

			calculateEndLayout();
        }    

		public void SetSubstrateIndexes(IEnumerable<Int32> channelIndexes)
		{
			_substrateIndexes = channelIndexes;
			calculateEndLayout();
		}

        public void SetMapPadding(Padding mapPadding)
        {
            // Only Project reads this, so no recomputation is needed.
            _mapPadding = mapPadding;
        }

        /// <summary>
        /// Advances the running animation by one step; the caller has to keep calling it until
        /// IsAnimationWork turns false.
        /// </summary>
        public void ProcessAnimation()
        {
            if (_animationRectangles == null)
            {
                return;
            }
            
            _animationRectangles.ProcessNextStep();
            setCurrentLayout(_animationRectangles.CurrentValue);

            if (_animationRectangles.IsFinished)
            {
                // The animation is dropped before the events are raised, so handlers already see
                // IsAnimationWork as false.
                stopAnimation();
                onZoomFinished();
                trySendCellFixingCompleted();
            }
            onLayoutChanged();
        }

        public void SwapCells(Int32 firstCellIndex, Int32 secondCellIndex)
		{
            _layoutInfo.SwapCells(firstCellIndex, secondCellIndex);
        }

        /// <summary>
        /// Returns the position of the neighbouring cell across the given edge, or -1 when the
        /// current cell or the neighbour is not found; an unknown edge goes to
        /// Guard.ThrowValueNotSupported.
        /// </summary>
        public Int32 TryGetSiblingIndex(Int32 currentCellIndex, Edge edge)
        {
            if (!_layoutInfo.TryGetCellAtPosition(currentCellIndex, out var currentLayoutCell))
            {
                return -1;
            }

            var siblingIndex = -1;
            switch (edge)
            {
                case Edge.North:
                    siblingIndex = currentLayoutCell.TopSiblingPosition;
                    break;
                case Edge.South:
                    siblingIndex = currentLayoutCell.BottomSiblingPosition;
                    break;
                case Edge.West:
                    siblingIndex = currentLayoutCell.LeftSiblingPosition;
                    break;
                case Edge.East:
                    siblingIndex = currentLayoutCell.RightSiblingPosition;
                    break;
                default:
					Guard.ThrowValueNotSupported(edge, nameof(edge));
                    break;
            }

            if (!_layoutInfo.TryGetCellAtPosition(siblingIndex, out var siblingLayoutCell))
            {
                return -1;
            }

            return siblingLayoutCell.Position;
        }

		/// <summary>
		/// Assigns rectangles by position; controls beyond the number of current rectangles keep
		/// their bounds.
		/// </summary>
		public void RestoreLayout(IEnumerable<ILayoutableControl> controls)
        {
			var index = 0;
            foreach (var control in controls)
            {
                if (index < _currentLayout.Count)
                {
                    control.BoundsF = _currentLayout[index];
                    index++;
                }
            }
        }
        /// <summary>
        /// Scales the relative Projection to the given size and applies the map padding. Example:
        /// width 1000, Projection.X 0.25, Projection.Width 0.5, Left 10, Right 20 gives x 260 and
        /// width 480. Immersion searching uses the whole container.
        /// </summary>
        public Rectangle Project(Size originalContainerSize)
        {
            if (ViewMode.IsImmersionSearching)
			{
				return new Rectangle(0, 0, originalContainerSize.Width, originalContainerSize.Height);
			}
			var x = MathHelper.Round(originalContainerSize.Width * Projection.X) + _mapPadding.Left;
            var y = MathHelper.Round(originalContainerSize.Height * Projection.Y) + _mapPadding.Top;
            var width = MathHelper.Round(originalContainerSize.Width * Projection.Width) - _mapPadding.Right;
            var height = MathHelper.Round(originalContainerSize.Height * Projection.Height) - _mapPadding.Bottom;
        
            return new Rectangle(x, y, width, height);
        }       

        /// <summary>
        /// Rebuilds the grid from _layoutInfo and applies the result without animation.
        /// </summary>
        public void UpdateLayoutSprings()
        {
            initStartLayout();
            _changeEndLayoutWithAnimation = false;
            calculateEndLayout();
        }

        /// <summary>
        /// Rereads which controls want hiding and recomputes, animated or not according to
        /// _changeEndLayoutWithAnimation.
        /// </summary>
        public void UpdateLayoutForHiddenPanels()
        {
            updateHiddenIndexes();
            calculateEndLayout();
        }

        public void Zoom(ZoomType type)
        {
            // Set before the mode zooms, so any EndLayoutChanged it raises is recomputed with
            // animation.
            _changeEndLayoutWithAnimation = true;
            _viewModeState.Zoom(type);
        }

        public void SetExpand()
        {
            _viewModeState.SetExpand();
        }
        public Boolean IsNextZoomPossible(ZoomType type)
        {
            return _viewModeState.IsNextZoomPossible(type);
        }

        private void initialize(ILayoutModifierBuilder layoutModifier, MonitorViewMode viewMode)
        {
            _layoutModifierBuilder = layoutModifier.ArgumentNotNull(nameof(layoutModifier));
            ViewMode = viewMode;
   
            initStartLayout();
            calculateEndLayout();
        }

        private void initStartLayout()
        {
            _startRelativeLayout = XKratorLayoutHelper.GetLayoutGrid(_layoutInfo, true);
            var viewModeState = createViewModeState(_startRelativeLayout, _viewModeState?.ZoomInIndex ?? -1);
            setViewModeState(viewModeState);
        }

        private AbstractMode createViewModeState(RectangleF[] startLayout,
			Int32 zoomIndex,
            ModifierType modifierType = ModifierType.NAN)
        {
            // Search modes get the aspect ratio of the selected camera's last video frame, falling
            // back to the selected channel. For example, 1920 by 1080 gives about 1.78, and a
            // height of 0 gives 0.
            if (ViewMode.IsSearching || ViewMode.IsImmersionSearching)
            {
	            var selectedCamera = _layoutInfo.SelectedCamera != null ? _channelCollection.GetChannelBy(_layoutInfo.SelectedCamera) : null;
	            var size = (selectedCamera ?? _channelCollection.SelectedChannel)?.VideoData?.LastVideoSize ?? Size.Empty;
	            var cameraAspect = size.Height != 0 ? (Single)size.Width / size.Height : 0f;

	            return new SearchFragmentMode(startLayout, zoomIndex, _layoutModifierBuilder, modifierType, cameraAspect);
            }

            if (ViewMode.IsImmersionNormal || ViewMode.IsImmersionEditing)
			{
	            return new ImmersionMode(startLayout, zoomIndex, _layoutModifierBuilder);
            }

            if (ViewMode.IsLayoutEditing)
            {
                return new LayoutEditingMode(startLayout, zoomIndex, _layoutModifierBuilder);
            }
            
            if (ViewMode.IsNormal)
            {
                return new NormalMode(startLayout,
					zoomIndex,
					_layoutModifierBuilder);
            }

            // Any other view mode keeps the current state object.
            return  _viewModeState;
        }

        private void setViewModeState(AbstractMode mode)
        {
            // The old state is unsubscribed and disposed only when a different object replaces it.
            if (_viewModeState != null && mode != _viewModeState)
            {
                _viewModeState.EndLayoutChanged -= viewModeState_EndLayoutChanged;
                _viewModeState.Dispose();
            }
            _viewModeState = mode;
            _viewModeState.EndLayoutChanged += viewModeState_EndLayoutChanged;

			if(_channelCollection.SelectedView != null)
			{                
				_channelCollection.SelectedView.IsImmersion = ViewMode.IsImmersionSearching || ViewMode.IsImmersionNormal || ViewMode.IsImmersionEditing;
                _channelCollection.SelectedView.IsSearching = ViewMode.IsSearching;
            }

            // A fresh calculator is built on every state change from the builder's substrate
            // offset and the current idle flag.
            _boundsCalculator = _builder.Build(ViewMode, IsMouseIdle);
        }

	    private RectangleF[] resolveLayoutForHiddenPanels(RectangleF[] layoutRectangles)
	    {
		    // Search mode shows every cell. Other modes let _hideCellsHelper rewrite the
		    // rectangles from the current hidden indexes and the layout's near indexes.
		    return ViewMode.IsSearching ? layoutRectangles : _hideCellsHelper.GetLayoutWithHiddenCells(
                layoutRectangles,
			    GetCurrentHiddenIndexes(),
			    _layoutInfo.GetLayoutNearIndexes());
	    }

	    private void calculateEndLayout()
        {
            // Nothing is computed until a container size is known.
            if (_containerBounds.IsEmpty)
            {
                return;
            }

            // Substrate indexes count only in normal mode; other modes pass null.
            _endLayout = _boundsCalculator.CalculateCellBounds(resolveLayoutForHiddenPanels(_viewModeState.EndLayout), _containerBounds, _viewModeState.ZoomInIndex, ViewMode.IsNormal ? _substrateIndexes : null);
            restartAnimation();
        }

        private void restartAnimation()
        {
            // Animates only when this change asked for it and smooth motion is on; otherwise the
            // end layout is applied at once.
            if (_changeEndLayoutWithAnimation && IsSmoothMotionAllowed)
            {
                startAnimation();
                return;
            }

            setCurrentLayout(_endLayout);
            stopAnimation();	        
			trySendCellFixingCompleted();
			
			// After an immediate change the flag is set again, so later changes driven by the mode
			// animate, except in immersion modes.
			_changeEndLayoutWithAnimation = canChangeEndLayoutWithAnimation();
			onLayoutChanged();
		}

		private void setCurrentLayout(IList<RectangleF> layout)
		{
			// ToList makes a separate list, so later changes to the source do not alter the
			// applied layout; each control is then invalidated to pick up its new bounds.
			_currentLayout = layout.CreateBufferedIterator().ToList();
			_controls.ForEach(o => o.InvalidateLayout());
		}


		   
		private Boolean canChangeEndLayoutWithAnimation()
		{
			return !ViewMode.IsImmersionEditing && !ViewMode.IsImmersionNormal;
		}

		private void startAnimation()
        {
            if (_currentLayout == null)
            {
               return;
            }
            _animationRectangles = new ValueChangeAnimationRectanglesCollection();
            // Starts from whatever is currently applied, so a restarted animation goes on from its
            // midway position.
            _animationRectangles.Start(_currentLayout, _endLayout, ANIMATION_DURATION);
        }

        private void stopAnimation()
        {
            if (_animationRectangles == null)
            {
                return;
            }
            _animationRectangles.Stop();
            _animationRectangles = null;
        }

        private void trySendCellFixingCompleted()
        {
            // LayoutTransformed is raised only in cell fixing and only with a zoomed cell.
            if (_viewModeState.ZoomInIndex == -1 || !ViewMode.IsCellFixing)
            {
                return;
            }
            // Uses the fitted-to-screen layout and smallest cell size that the mode reports, which
            // XKratorLayoutHelper turns into old indexes and new bounds.
            _viewModeState.GetInformationForLayoutTransformedEvent(out var relativeLayout, out var smallestCellSize);
            XKratorLayoutHelper.PrepareNewLayout(relativeLayout, smallestCellSize, _viewModeState.ZoomInIndex, out var oldCellIndexCollection,
                out var newCellBoundsCollection);
            onLayoutTransformed(oldCellIndexCollection, newCellBoundsCollection);
        }
        
        private void viewModeState_EndLayoutChanged(Object sender, EventArgs e)
        {
            calculateEndLayout();
        }

        private void onLayoutChanged()
        {
            LayoutChanged.Call(this);
        }

        private void onLayoutTransformed(IList<Int32> oldCellIndexCollection, IList<RectangleF> newCellBoundsCollection)
        {
            LayoutTransformed.Call(this, new LayoutTransformedEventArgs(oldCellIndexCollection, newCellBoundsCollection));
        }

        private void onZoomFinished()
        {
            ZoomFinished.Call(this);
        }
    }
}

/*
 * Implements a themeable control in a widget tree that draws into a layer, keeps its enabled and
 * visible state combined with its parent's, and passes mouse, keyboard, focus and drag input to
 * overridable On* methods that raise the matching events. AssignParent is where a control is
 * hooked into the tree: it passes down the root pane, picks a layer from the parent when none is
 * set, caches the parent's visibility and applies the skin once conditions allow. There are two
 * drawing paths. Draw walks the tree with translated coordinates and nested clipping.
 * CollectDrawData precomputes absolute offsets and clip rectangles per layer so FastDraw can paint
 * one control on its own. Theme, resource and texture managers are resolved from ServiceLocator on
 * first use.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.GraphicControls.CustomUIA;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.Framework.Utility.DependencyInjector;
using DragEventArgs = DRAREREX.Framework.UI.Contracts.GraphicControls.DragEventArgs;

namespace DRAREREX.Framework.UI.GraphicControls
{
	[Themeable(true)]
	public class GraphicControl : BaseLayoutableControl, IGraphicControl, IMouseEvents, ITraversable
	{
		private IThemeManager _themeManager;

		/// <summary>
		/// Kept non-null because the SkinId setter turns null into an empty string.
		/// </summary>
		private string _skinId = string.Empty;

		private string _backgroundImage;

		private ICompositeBackgroundImage _compositeBackgroundImage;

		private Color _backgroundColor = Color.Transparent;

		private byte _backgroundAlpha = 255;

		private ImageLayoutType _backgroundImageLayout = ImageLayoutType.Stretch;

		private readonly IGraphicControlRenderer _renderer;

		private bool _isDisposed;

		private bool _autoSize;

		/// <summary>
		/// Clip rectangle saved by beginDraw and put back by endDraw when clipping was applied.
		/// </summary>
		private Rectangle _parentClipRect;

		private IGraphicControlLayer _layer;

		/// <summary>
		/// An empty list lets the control take any layer. A non-empty list restricts the Layer
		/// setter to its members.
		/// </summary>
		private IList<IGraphicControlLayer> _possibleLayers;

		private IGraphicControlLayerFactory _layerFactory;

		private IResourceManager _resourceManager;

		private ITextureManager _textureManager;

		private AnimationTimer _animationTimer;

		protected IBaseRootPane RootPane;

		/// <summary>
		/// Set by SetNotVisiblePermanently. Nothing in this class clears it, so IsVisible stays
		/// false from then on.
		/// </summary>
		private bool _permanentNotVisible;

		/// <summary>
		/// When set, replaces Parent as the mouse and coordinate parent; see ParentObject.
		/// </summary>
		private IMouseSupport _parentObject;

		/// <summary>
		/// Clipping to the client area inside padding, set through ClippingState.
		/// </summary>
		private bool _paddingClippingState;

		/// <summary>
		/// Clipping flag set by subclasses through SetWidgetClippingState.
		/// </summary>
		private bool _widgetClippingState;

		/// <summary>
		/// OR of the padding and widget flags, recomputed by updateClippingState; beginDraw and
		/// endDraw read only this combined value.
		/// </summary>
		private bool _clippingState;

		/// <summary>
		/// Cached copy of the parent's effective visibility; it is one of the three terms in
		/// IsVisible.
		/// </summary>
		private bool _isParentVisible;

		protected MouseClickProcessor MouseProcessor { get; }

		public Guid Identity { get; } = Guid.NewGuid();


		public bool CanKeepFocus { get; set; } = true;


		public Cursor Cursor { get; set; } = Cursors.Default;


		public GraphicControl(IGraphicControlRenderer renderer, IGraphicControlLayerFactory layerFactory)
			: this(string.Empty, renderer, layerFactory)
		{
		}

		public GraphicControl(string skinId, IGraphicControlRenderer renderer, IGraphicControlLayerFactory layerFactory)
		{
			_renderer = renderer;
			_layerFactory = layerFactory;
			SetStateValue(ControlState.Enabled, value: true);
			SetStateValue(ControlState.Visible, value: true);
			_isParentVisible = true;
			ToolTipInfo = new ToolTipInfo();
			SkinId = skinId;
			// With no factory the layer stays null until AssignParent derives one from the parent.
			_layer = _layerFactory?.GetBackgroundLayer();
			_possibleLayers = new List<IGraphicControlLayer>();
			MouseProcessor = new MouseClickProcessor(this);
		}

		public int ZOrder { get; set; }

		public virtual bool CanDraw
		{
			get
			{
				// A zero-sized control, such as 0x10, is never drawn and is skipped by
				// CollectDrawData's child filter.
				Size size = Size;
				return size.Width > 0 && size.Height > 0 && IsVisible && !IsDisposed;
			}
		}

		public event EventHandler MouseLeave;

		public event EventHandler MouseEnter;

		public event EventHandler<ChainedMouseEventArgs> MouseDown;

		public event EventHandler<ChainedMouseEventArgs> MouseUp;

		public event EventHandler<ChainedMouseEventArgs> MouseClick;

		public event EventHandler<ChainedMouseEventArgs> MouseDoubleClick;

		public event EventHandler<ChainedMouseEventArgs> MouseMove;

		public event EventHandler<ChainedMouseEventArgs> MouseWheel;

		public event EventHandler<KeyEventArgs> KeyDown;

		public event EventHandler<KeyPressEventArgs> KeyPressed;

		public event EventHandler<KeyEventArgs> KeyUp;

		public event EventHandler<ImeSetCompositionEventArgs> ImeSetComposition;

		public event EventHandler ImeFinishCompositingText;

		public event EventHandler<DragEventArgs> DragEnter;

		public event EventHandler<DragEventArgs> DragOver;

		public event EventHandler<DragEventArgs> DragLeave;

		public event EventHandler<DragEventArgs> DragDrop;

		public event EventHandler DragDropCanceled;

		public event DataEventHandler<IGraphicControl> DragDropCompleted;

		public event EventHandler<QueryDropAcceptanceEventArgs> QueryDropAcceptance;

		public event EventHandler PrepareSceneExecuted;

		public event EventHandler Drawn;

		protected bool WasSkinApplied { get; set; }

		protected bool ApplySkinOnVisible { get; set; }

		public IGraphicControlLayer Layer
		{
			get
			{
				return _layer;
			}
			set
			{
				Guard.ArgumentNotNull(value, "value");
				// The requested layer may be swapped for the first allowed one; see
				// getAllowedLayer.
				IGraphicControlLayer graphicControlLayer = getAllowedLayer(value);
				if (_layer != graphicControlLayer)
				{
					// The old layer is invalidated before the switch so its area repaints; the new
					// layer is invalidated by the layout pass.
					Invalidate();
					_layer = graphicControlLayer;
					InvalidateLayoutOfParent();
				}
				// Runs even when the layer did not change, so assigning Layer = Layer pushes the
				// layer down to every child again.
				if (_layer != null && this is Widget.Widget widget)
				{
					widget.Controls.ForEach(delegate (IGraphicControl c)
					{
						((GraphicControl)c).setLayerFromParent();
					});
				}
			}
		}

		private void setLayerFromParent()
		{
			// Needs Parent to be set. A parent on the video layer puts the child on the
			// video-elements layer; otherwise the child takes the parent's layer. If both sides
			// come out null, no layer is assigned.
			IGraphicControlLayer graphicControlLayer = ((((IGraphicControl)Parent).Layer != LayerFactory?.GetVideoLayer()) ? ((IGraphicControl)Parent).Layer : LayerFactory?.GetVideoElementsLayer());
			if (graphicControlLayer != null)
			{
				Layer = graphicControlLayer;
			}
		}

		/// <summary>
		/// Compares effective visibility before and after the action. For example, toggling the own
		/// flag while the parent is hidden leaves IsVisible false, so no event is raised.
		/// </summary>
		private void checkVisibilityChanged(Action action)
		{
			bool isVisible = IsVisible;
			action();
			if (IsVisible != isVisible)
			{
				Invalidate();
				OnVisibleChanged();
			}
		}

		public IEnumerable<IGraphicControlLayer> PossibleLayers
		{
			get
			{
				return _possibleLayers;
			}
			set
			{
				// Reassigning Layer re-runs getAllowedLayer, so a current layer outside the new
				// list is moved into it.
				if (!_possibleLayers.CollectionEquals(value))
				{
					_possibleLayers = value.ToList();
					Layer = Layer;
				}
			}
		}

		public virtual bool AutoSize
		{
			get
			{
				return _autoSize;
			}
			set
			{
				if (_autoSize != value)
				{
					_autoSize = value;
					// Only the layout is invalidated; GetPreferredSize is what reads AutoSize.
					InvalidateLayout();
				}
			}
		}

		public bool IsEnabled
		{
			get
			{
				if (GetStateValue(ControlState.Enabled))
				{
					// A control counts as enabled only when its own flag and every ancestor's
					// effective value are true; with no parent only the own flag counts.
					return ((IGraphicControl)Parent)?.IsEnabled ?? true;
				}
				return false;
			}
			set
			{
				// The own flag is always stored; the change is raised only when the effective
				// value changes.
				bool isEnabled = IsEnabled;
				SetStateValue(ControlState.Enabled, value);
				if (isEnabled != IsEnabled)
				{
					OnEnabledChanged();
					Invalidate();
				}
			}
		}

		public bool IsVisible
		{
			get
			{
				// All three conditions must hold: the parent is visible, the own flag is set, and
				// the control was not hidden permanently.
				return _isParentVisible && GetStateValue(ControlState.Visible) && !_permanentNotVisible;
			}
			set
			{
				// A change of the own flag invalidates the parent's layout even when effective
				// visibility stays the same, because the control may still take up space.
				if (value != GetStateValue(ControlState.Visible))
				{
					InvalidateLayoutOfParent();
					checkVisibilityChanged(delegate
					{
						SetStateValue(ControlState.Visible, value);
					});
				}
				// This also re-syncs the cached parent visibility, so assigning the current value
				// works as a refresh.
				if (Parent != null && _isParentVisible != ((IGraphicControl)Parent).IsVisible)
				{
					IsParentVisible = ((IGraphicControl)Parent).IsVisible;
				}
			}
		}

		internal bool IsParentVisible
		{
			get
			{
				return _isParentVisible;
			}
			set
			{
				checkVisibilityChanged(delegate
				{
					_isParentVisible = value;
				});
			}
		}

		public bool IsFocusable { get; set; }

		public bool IsDisposed => _isDisposed;

		public event DataEventHandler<IWidget> ParentChanged;

		public bool IsDisplayable
		{
			get
			{
				IBaseRootPane rootPane = GetRootPane();
				if (rootPane != null)
				{
					// True only once the root pane's WinForms container has created its window
					// handle.
					return rootPane.PeerContainer.IsHandleCreated;
				}
				return false;
			}
		}

		public virtual bool ContainsFocus => IsFocusOwner;

		public virtual bool CanFocus
		{
			get
			{
				if (IsVisible && IsEnabled && IsFocusable)
				{
					// Focus also needs the window handle, so an undisplayed control cannot take
					// focus even when visible, enabled and focusable.
					return IsDisplayable;
				}
				return false;
			}
		}

		public bool IsFocusOwner
		{
			get
			{
				IBaseRootPane rootPane = GetRootPane();
				if (rootPane != null)
				{
					return this == rootPane.FocusManager.FocusOwner;
				}
				return false;
			}
		}

		public bool AllowDrop { get; set; }

		public IWidget Parent { get; private set; }

		public IMouseSupport ParentObject
		{
			get
			{
				// Falls back to the widget parent when no explicit mouse parent was set.
				return _parentObject ?? Parent;
			}
			set
			{
				_parentObject = value;
			}
		}

		public IMouseSupport CoordinateParent => ParentObject;

		public object Tag { get; set; }

		public virtual bool IsUnderMouse { get; set; }

		public MouseEventArgs MouseEventArgs { get; set; }

		public bool Capture
		{
			get
			{
				return this.GetCapture();
			}
			set
			{
				this.SetCapture(value);
			}
		}

		public virtual ToolTipInfo ToolTipInfo { get; }

		public string BackgroundImage
		{
			get
			{
				return _backgroundImage;
			}
			set
			{
				if (_backgroundImage != value)
				{
					// Layout is invalidated as well, because with AutoSize the preferred size
					// comes from this image.
					_backgroundImage = value;
					invalidateRendererStyle();
					InvalidateLayout();
				}
			}
		}

		public virtual ICompositeBackgroundImage CompositeBackgroundImage
		{
			get
			{
				return _compositeBackgroundImage;
			}
			set
			{
				// When the current value is null, any assignment, including null, passes this
				// check and invalidates.
				if (_compositeBackgroundImage == null || !_compositeBackgroundImage.Equals(value))
				{
					// Stores the result of Clone rather than the caller's instance.
					_compositeBackgroundImage = value?.Clone();
					invalidateRendererStyle();
					Invalidate();
				}
			}
		}

		public Color BackgroundColor
		{
			get
			{
				return _backgroundColor;
			}
			set
			{
				if (_backgroundColor != value)
				{
					_backgroundColor = value;
					invalidateRendererStyle();
					Invalidate();
				}
			}
		}

		public virtual byte BackgroundAlpha
		{
			get
			{
				return _backgroundAlpha;
			}
			set
			{
				if (_backgroundAlpha != value)
				{
					_backgroundAlpha = value;
					invalidateRendererStyle();
					Invalidate();
				}
			}
		}

		public ImageLayoutType BackgroundImageLayout
		{
			get
			{
				return _backgroundImageLayout;
			}
			set
			{
				if (_backgroundImageLayout != value)
				{
					_backgroundImageLayout = value;
					invalidateRendererStyle();
					Invalidate();
				}
			}
		}

		public bool ClippingState
		{
			get
			{
				// Returns only the padding flag, not the combined _clippingState.
				return _paddingClippingState;
			}
			set
			{
				_paddingClippingState = value;
				updateClippingState();
			}
		}

		protected void SetWidgetClippingState(bool value)
		{
			_widgetClippingState = value;
			updateClippingState();
		}

		private void updateClippingState()
		{
			// Either source of clipping turns on clipping to the bounds in beginDraw.
			_clippingState = _paddingClippingState || _widgetClippingState;
		}

		[Themeable(false)]
		public string SkinId
		{
			get
			{
				return _skinId;
			}
			protected set
			{
				_skinId = value ?? string.Empty;
			}
		}

		public event EventHandler EnabledChanged;

		public event EventHandler VisibleChanged;

		public event EventHandler SkinApplied;

		public event EventHandler LostFocus;

		public event EventHandler GotFocus;

		public event EventHandler ContainsFocusChanged;

		public event EventHandler LostCapture;

		public event EventHandler LayoutValidated;

		private void beginDraw(IGraphics graphics, bool isLayerActive)
		{
			// Saved first so endDraw can put the parent's clip back after nested clipping.
			_parentClipRect = graphics.ClipRectangle;
			// After this call (0,0) is the control's top-left corner, which is why the clip below
			// uses Point.Empty.
			graphics.TranslateCoords(Location.X, Location.Y, isLayerActive);
			if (_clippingState)
			{
				graphics.SetClipRectangleFromControlClipBounds(new Rectangle(Point.Empty, Size));
			}
			// Background and non-client parts are painted in outer coordinates, before the padding
			// shift, and only on the active layer.
			if (isLayerActive)
			{
				OnDrawBackground(graphics);
				OnNcDraw(graphics);
			}
			if (!Padding.Size.IsEmpty)
			{
				// The second shift puts the origin at the client area, so OnDraw works in client
				// coordinates.
				graphics.TranslateCoords(Padding.Left, Padding.Top, isLayerActive);
				if (_paddingClippingState)
				{
					graphics.SetClipRectangleFromControlClipBounds(ClientRectangle);
				}
			}
		}

		private void endDraw(IGraphics graphics, bool isLayerActive)
		{
			// Undoes both shifts from beginDraw in one call; the two methods must stay paired.
			graphics.TranslateCoords(-Padding.Left - Location.X, -Padding.Top - Location.Y, isLayerActive);
			if (_clippingState)
			{
				graphics.ClipRectangle = _parentClipRect;
			}
		}

		public virtual void Draw(IGraphics graphics, ILayerSelector selector)
		{
			Guard.ArgumentNotNull(graphics, "graphics");
			if (!CanDraw)
			{
				return;
			}
			// Without buffering all layers are treated as active, so everything draws in one pass.
			bool isLayerActive = !graphics.SupportBuffering || selector.IsLayerActive(Layer);
			beginDraw(graphics, isLayerActive);
			// Culling check: with Offset.Width -120 and Bounds.Width 100 the sum is -20, so OnDraw
			// and Drawn are skipped.
			if (isLayerActive && graphics.Offset.Width + Bounds.Width >= 0 && graphics.WindowRect.Height - graphics.Offset.Height + Bounds.Top >= 0)
			{
				OnDraw(graphics, selector);
				Drawn.Call(this);
			}
			// Runs even when the layer is inactive or culled, inside the translated coordinates.
			AfterOnDraw(graphics, selector);
			endDraw(graphics, isLayerActive);
		}

		public virtual void CollectDrawData(IGraphicControlLayer layer, List<DrawData> data, Point absoluteOffset, Rectangle absoluteClipRect)
		{
			(this as Widget.Widget)?.ValidateLayout();
			Rectangle bounds = Bounds;
			Point location = bounds.Location;
			// bounds moves into absolute space, and absoluteOffset becomes the control's absolute
			// origin.
			bounds.Offset(absoluteOffset);
			absoluteOffset.Offset(location);
			// Example: bounds (10,10,50,20) with offset (100,0) becomes (110,10,50,20); against
			// clip (0,0,120,200) the result is (110,10,10,20).
			absoluteClipRect = Rectangle.Intersect(bounds, absoluteClipRect);
			if (absoluteClipRect.IsEmpty)
			{
				// An empty intersection prunes the whole subtree, children included.
				return;
			}
			// Only controls on the requested layer are recorded, but children of controls on other
			// layers are still visited.
			if (Layer == layer)
			{
				data.Add(new DrawData
				{
					Control = this,
					AbsoluteOffset = absoluteOffset,
					AbsoluteClipRect = absoluteClipRect
				});
			}
			absoluteOffset.Offset(Padding.Left, Padding.Top);
			// Only padding clipping narrows the children's clip here; widget clipping is not
			// applied.
			if (_paddingClippingState)
			{
				Rectangle clientRectangle = ClientRectangle;
				clientRectangle.Offset(absoluteOffset);
				absoluteClipRect = Rectangle.Intersect(clientRectangle, absoluteClipRect);
			}
			if (!(this is Widget.Widget widget))
			{
				return;
			}
			// Point and Rectangle are structs, so each child gets the narrowed copies and the
			// caller's values stay unchanged.
			widget.Controls.Where((IGraphicControl control) => ((GraphicControl)control).CanDraw).ForEach(delegate (IGraphicControl control)
			{
				((GraphicControl)control).CollectDrawData(layer, data, absoluteOffset, absoluteClipRect);
			});
		}

		public void FastDraw(IGraphics graphics, ILayerSelector selector, DrawData data)
		{
			// Starts from a cleared offset and uses the precomputed absolute values instead of
			// walking the parent chain.
			graphics.ClearOffset();
			graphics.ClipRectangle = data.AbsoluteClipRect;
			graphics.TranslateCoords(data.AbsoluteOffset.X, data.AbsoluteOffset.Y, true);
			OnDrawBackground(graphics);
			OnNcDraw(graphics);
			if (!Padding.Size.IsEmpty)
			{
				graphics.TranslateCoords(Padding.Left, Padding.Top, true);
				if (_paddingClippingState)
				{
					graphics.SetClipRectangleFromControlClipBounds(ClientRectangle);
				}
			}
			// Unlike Draw, no CanDraw, layer or culling check is made here; the DrawData list is
			// assumed to already contain only drawable controls.
			OnDraw(graphics, selector);
			Drawn.Call(this);
		}

		protected virtual void AfterOnDraw(IGraphics graphics, ILayerSelector selector)
		{
		}

		public void PrepareScene()
		{
			// The animation timer calls this method, so a disposed control ignores late ticks.
			if (!IsDisposed)
			{
				ProcessPrepareScene();
				onPrepareSceneExecuted();
			}
		}

		protected virtual void ProcessPrepareScene()
		{
		}

		public virtual void Dispose()
		{
			if (!_isDisposed)
			{
				// Animation is stopped before the flag is set because the IsAnimationActive setter
				// ignores changes once _isDisposed is true. A second call does nothing.
				UnsubscribeRootPane();
				IsAnimationActive = false;
				_animationTimer?.Dispose();
				_renderer?.Dispose();
				_isDisposed = true;
			}
		}

		public virtual void ProcessMouseDown(ChainedMouseEventArgs e)
		{
			// The click processor sees the press before handlers run.
			MouseProcessor.ProcessMouseDown(e);
			OnMouseDown(e);
		}

		public virtual void ProcessMouseUp(ChainedMouseEventArgs e)
		{
			MouseProcessor.ProcessMouseUp(e);
			OnMouseUp(e);
		}

		public virtual void ProcessMouseMove(ChainedMouseEventArgs e)
		{
			OnMouseMove(e);
		}

		public virtual void ProcessMouseWheel(ChainedMouseEventArgs e)
		{
			OnMouseWheel(e);
		}

		public virtual void ProcessMouseHorizontalWheel(ChainedMouseEventArgs e)
		{
			OnMouseHorizontalWheel(e);
		}

		public virtual void ProcessMouseEnter()
		{
			MouseEnter.Call(this);
		}

		public virtual void ProcessMouseLeave()
		{
			MouseLeave.Call(this);
		}

		public virtual bool ProcessKeyDown(KeyEventArgs e)
		{
			// Returns false, meaning not handled; subclasses override this to claim a key.
			OnKeyDown(e);
			return false;
		}

		public virtual bool ProcessKeyPressed(KeyPressEventArgs e)
		{
			OnKeyPressed(e);
			return false;
		}

		public virtual bool ProcessKeyUp(KeyEventArgs e)
		{
			OnKeyUp(e);
			return false;
		}

		public virtual void ProcessImeSetComposition(ImeSetCompositionEventArgs e)
		{
		}

		public virtual void ProcessImeFinishCompositingText()
		{
		}

		public virtual void ProcessLostFocus()
		{
			// A focus change also raises ContainsFocusChanged, since ContainsFocus follows
			// IsFocusOwner.
			OnLostFocus();
			OnContainsFocusChanged();
		}

		public virtual void ProcessGotFocus()
		{
			OnGotFocus();
			OnContainsFocusChanged();
		}

		public virtual void ProcessLostCapture()
		{
			OnLostCapture();
		}

		public void ProcessDragEnter(DragEventArgs e)
		{
			OnDragEnter(e);
		}

		public void ProcessDragOver(DragEventArgs e)
		{
			OnDragOver(e);
		}

		public void ProcessDragLeave(DragEventArgs e)
		{
			OnDragLeave(e);
		}

		public void ProcessDragDrop(DragEventArgs e)
		{
			OnDragDrop(e);
		}

		public void ProcessDragDropCanceled()
		{
			OnDragDropCanceled();
		}

		public void ProcessDragDropCompleted(IGraphicControl dragDestination)
		{
			OnDragDropCompleted(dragDestination);
		}

		internal void AssignParent(IWidget parent)
		{
			// Re-assigning the same non-null parent does nothing; detaching an already detached
			// control still runs the steps below.
			if (Parent != null && Parent == parent)
			{
				return;
			}
			// Taken before the switch because effective enabled depends on the parent.
			bool isEnabled = IsEnabled;
			IWidget prevParent = Parent;
			Parent = parent;
			if (Parent != null)
			{
				// The flag is OR-ed in from the parent, so once set it stays set on later
				// re-parenting.
				ApplySkinOnVisible |= ((GraphicControl)Parent).ApplySkinOnVisible;
			}
			// The root pane is pushed down the whole subtree; detaching passes null.
			SetRootPaneForControls(((IGraphicControl)Parent)?.GetRootPane());
			OnParentChanged(prevParent);
			if (isEnabled != IsEnabled)
			{
				OnEnabledChanged();
			}
			if (Parent == null)
			{
				// A detached control stops animating and skips layer, visibility and skin setup.
				ResetAnimationActive();
				return;
			}
			IsParentVisible = ((IGraphicControl)Parent).IsVisible;
			if (_layer == null)
			{
				setLayerFromParent();
			}
			tryApplySkin();
		}

		private void tryApplySkin()
		{
			// Skins once: the control needs a root pane and a parent, and must be visible unless
			// skinning is not deferred to visibility. OnVisibleChanged retries this later.
			if (!WasSkinApplied && GetRootPane() != null && Parent != null && (IsVisible || !ApplySkinOnVisible))
			{
				ApplySkin();
			}
		}

		public virtual void ApplySkin()
		{
			ThemeManager.Apply(this);
			WasSkinApplied = true;
			// OnSkinApplied also invalidates the layout, since the theme may change size-related
			// properties.
			OnSkinApplied();
		}

		public void SetNotVisiblePermanently()
		{
			_permanentNotVisible = true;
		}

		public IEnumerable<IMouseSupport> GetDirectChildren(Point point)
		{
			return GetDirectChildren(point, null);
		}

		public virtual IEnumerable<IMouseSupport> GetDirectChildren(Point point, Func<IGraphicControl, bool> predicate)
		{
			return Enumerable.Empty<IMouseSupport>();
		}

		public virtual bool RequestFocus()
		{
			bool result = false;
			IBaseRootPane rootPane = GetRootPane();
			if (CanFocus && rootPane != null)
			{
				result = rootPane.FocusManager.RequestFocus(this);
			}
			// If this control cannot take focus or the focus manager refuses, the request goes up
			// to the parent, and so on to the root.
			if (!result && Parent != null)
			{
				return ((IGraphicControl)Parent).RequestFocus();
			}
			return result;
		}

		public virtual void ReleaseFocus()
		{
			if (IsFocusOwner)
			{
				IBaseRootPane rootPane = GetRootPane();
				if (rootPane != null)
				{
					rootPane.FocusManager.ReleaseFocus(this);
				}
			}
		}

		public IWidget GetFocusCycleRootAncestor()
		{
			IWidget parent = Parent;
			while (parent != null && !parent.IsFocusCycleRoot)
			{
				parent = ((IGraphicControl)parent).Parent;
			}
			return parent;
		}

		public virtual bool ContainsPoint(Point point)
		{
			return Bounds.Contains(point);
		}

		public Point ParentPointToClient(Point parentPoint)
		{
			// Removes both the location and the padding offset; ClientPointToParent does the
			// reverse.
			return new Point(parentPoint.X - Location.X - Padding.Left, parentPoint.Y - Location.Y - Padding.Top);
		}

		public Point ClientPointToParent(Point clientPoint)
		{
			return new Point(clientPoint.X + Location.X + Padding.Left, clientPoint.Y + Location.Y + Padding.Top);
		}

		public Point ClientPointToAnsector(Point clientPoint, IWidget ansector)
		{
			IGraphicControl graphicControl = this;
			// Adds each level's offset up to, but not including, the ansector. Example: point
			// (1,1) in a child at (5,5) whose parent sits at (10,0) with left padding 2 gives
			// (6,6), then (18,6).
			do
			{
				clientPoint = graphicControl.ClientPointToParent(clientPoint);
				graphicControl = graphicControl.Parent;
			}
			while (graphicControl != null && graphicControl != ansector);
			return clientPoint;
		}

		public Point ClientPointToScreen(Point clientPoint)
		{
			IBaseRootPane rootPane = GetRootPane();
			if (rootPane == null)
			{
				// Screen coordinates need a root pane's window.
				throw new InvalidOperationException();
			}
			Point screenClientPoint = this.ClientPointToRoot(clientPoint);
			return rootPane.PeerContainer.PointToScreen(screenClientPoint);
		}

		public Point AnsectorPointToClient(Point ansectorPoint, IWidget ansector)
		{
			List<IGraphicControl> list = new List<IGraphicControl>();
			IGraphicControl graphicControl = this;
			// Builds the chain from the top down. The ansector itself is in the list, so
			// ansectorPoint is read in the ansector's parent's coordinates.
			do
			{
				list.Insert(0, graphicControl);
				if (graphicControl == ansector)
				{
					break;
				}
				graphicControl = graphicControl.Parent;
			}
			while (graphicControl != null);
			Point parentPoint = ansectorPoint;
			foreach (IGraphicControl item in list)
			{
				parentPoint = item.ParentPointToClient(parentPoint);
			}
			return parentPoint;
		}

		public virtual IBaseRootPane GetRootPane()
		{
			return RootPane;
		}

		public virtual void SetRootPaneForControls(IBaseRootPane rootPane)
		{
			this.Traverse<GraphicControl>().ForEach(delegate (GraphicControl c)
			{
				c.setRootPane(rootPane);
			});
		}

		private void setRootPane(IBaseRootPane rootPane)
		{
			// A capture held by this control is released on the old root pane before switching.
			if (RootPane?.FocusManager?.CurrentCapture == this)
			{
				RootPane.FocusManager.ReleaseCapture();
			}
			UnsubscribeRootPane();
			RootPane = rootPane;
			SubscribeRootPane();
		}

		public virtual bool IsDragDrop
		{
			get
			{
				if (GetRootPane() is IRootPane rootPane)
				{
					return rootPane.IsDragDropInProcess(this);
				}
				return false;
			}
		}

		public virtual void DoDragDrop(object data)
		{
			Guard.ArgumentNotNull(data, "data");
			(GetRootPane() as IRootPane)?.DoDragDrop(data, this);
		}

		public void CheckDropAcceptance(QueryDropAcceptanceEventArgs eventArgs)
		{
			OnQueryDropAcceptance(eventArgs);
		}

		public override void ValidateLayout()
		{
			base.ValidateLayout();
			OnLayoutValidated();
		}

		public override void InvalidateLayout()
		{
			// The control is always marked dirty. Repaint and parent propagation happen only when
			// the own visible flag is set, not the effective one.
			SetStateValue(ControlState.LayoutDirty, value: true);
			if (GetStateValue(ControlState.Visible))
			{
				if (_layer != null && RootPane is RootPane rootPane)
				{
					rootPane.InvalidateLayerLayout(_layer);
				}
				InvalidateLayoutOfParent();
				Invalidate();
			}
		}

		public override string ToString()
		{
			return $"[{GetType().Name}]: Bounds={Bounds}, IsVisible={IsVisible}, Layer={Layer?.LayerType}, Name={Name}.";
		}

		public virtual IEnumerable<ITraversable> GetChildren()
		{
			return Enumerable.Empty<ITraversable>();
		}

		protected override FragmentProvider UIAProviderFabric()
		{
			return new GraphicControl_UIAProvider(this);
		}

		public override HelpText HelpText
		{
			get
			{
				HelpText helpText = base.HelpText;
				helpText.AddValue("SkinId", SkinId);
				helpText.AddValue("BackgroundImage", BackgroundImage);
				helpText.AddValue("BackgroundColor", BackgroundColor);
				helpText.AddValue("BackgroundAlpha", BackgroundAlpha);
				helpText.AddValue("IsEnabled", IsEnabled);
				helpText.AddValue("IsVisible", IsVisible);
				HelpText compositeHelpText = null;
				if (CompositeBackgroundImage != null)
				{
					compositeHelpText = new HelpText();
					// Records the image at every ContentAlignment position; without a composite
					// image the entry is null.
					string[] names = Enum.GetNames(typeof(ContentAlignment));
					foreach (string alignmentName in names)
					{
						CompositeBackgroundImage.GetImageAt((ContentAlignment)Enum.Parse(typeof(ContentAlignment), alignmentName), out string image);
						compositeHelpText.AddValue(alignmentName, image);
					}
				}
				helpText.AddValue("CompositeBackgroundImage", compositeHelpText);
				helpText.AddValue("ToolTipText", ToolTipInfo.Text);
				helpText.AddValue("ToolTipTitle", ToolTipInfo.Title);
				return helpText;
			}
		}

		public virtual bool IsAnimationActive
		{
			get
			{
				return _animationTimer?.IsRunning ?? false;
			}
			set
			{
				// The timer is created lazily and drives PrepareScene; changes after disposal are
				// ignored.
				if (!_isDisposed && value != IsAnimationActive)
				{
					if (_animationTimer == null)
					{
						_animationTimer = new AnimationTimer();
					}
					_animationTimer.SetTimer(value, PrepareScene);
				}
			}
		}

		public IGraphicControlLayerFactory LayerFactory
		{
			get
			{
				// Inherited lazily from the parent and cached, so a later parent change does not
				// refresh it.
				if (_layerFactory == null && Parent is GraphicControl graphicControl)
				{
					_layerFactory = graphicControl.LayerFactory;
				}
				return _layerFactory;
			}
			set
			{
				_layerFactory = value;
			}
		}

		protected IThemeManager ThemeManager
		{
			get
			{
				if (_themeManager == null)
				{
					_themeManager = ServiceLocator.GetInstance<IThemeManager>();
				}
				return _themeManager;
			}
		}

		protected IResourceManager ResourceManager => _resourceManager ?? (_resourceManager = ServiceLocator.GetInstance<IResourceManager>());

		/// <summary>
		/// Resolved on first use and kept while the result is non-null.
		/// </summary>
		protected ITextureManager TextureManager => _textureManager ?? (_textureManager = ServiceLocator.GetInstanceOrDefault<ITextureManager>());

		public virtual void Invalidate()
		{
			Layer?.Invalidate();
		}

		public void InvalidateLater()
		{
			Layer?.InvalidateLater();
		}

		public virtual void ResetAnimationActive()
		{
			IsAnimationActive = false;
		}

		/// <summary>
		/// The check compares the bounds before the base call with the requested values.
		/// </summary>
		public override void SetBounds(int x, int y, int width, int height)
		{
			bool changed = Location.X != x || Location.Y != y || Width != width || Height != height;
			base.SetBounds(x, y, width, height);
			if (changed)
			{
				Invalidate();
			}
		}

		protected override Size GetPreferredSize(Size proposedSize)
		{
			// AutoSize uses the plain image's resource size; a composite image falls back to the
			// base calculation.
			if (AutoSize && BackgroundImage != null && CompositeBackgroundImage == null)
			{
				return ResourceManager.GetResourceSize(BackgroundImage);
			}
			return base.GetPreferredSize(proposedSize);
		}

		protected virtual void OnMouseDown(ChainedMouseEventArgs e)
		{
			MouseDown.Call(this, e);
		}

		protected virtual void OnMouseUp(ChainedMouseEventArgs e)
		{
			MouseUp.Call(this, e);
		}

		public void ProcessMouseClick(ChainedMouseEventArgs e)
		{
			OnMouseClick(e);
		}

		public void ProcessMouseDoubleClick(ChainedMouseEventArgs e)
		{
			OnMouseDoubleClick(e);
		}

		protected virtual void OnMouseClick(ChainedMouseEventArgs e)
		{
			MouseClick.Call(this, e);
		}

		protected virtual void OnMouseDoubleClick(ChainedMouseEventArgs e)
		{
			MouseDoubleClick.Call(this, e);
		}

		protected virtual void OnMouseMove(ChainedMouseEventArgs e)
		{
			MouseMove.Call(this, e);
		}

		protected virtual void OnMouseWheel(ChainedMouseEventArgs e)
		{
			MouseWheel.Call(this, e);
		}

		protected virtual void OnMouseHorizontalWheel(ChainedMouseEventArgs e)
		{
		}

		protected virtual void OnDraw(IGraphics graphics, ILayerSelector selector)
		{
		}

		protected virtual void OnDrawBackground(IGraphics graphics)
		{
			_renderer?.DrawBackground(this, graphics);
		}

		protected virtual void OnNcDraw(IGraphics graphics)
		{
		}

		protected override void InvalidateLayoutOfParent()
		{
			IWidget parent = Parent;
			// Skipping a parent that is already dirty stops repeated walks up the tree.
			if (parent != null && !parent.IsLayoutDirty)
			{
				((ILayoutItem)Parent).InvalidateLayout();
			}
		}

		protected virtual void OnEnabledChanged()
		{
			EnabledChanged.Call(this);
		}

		protected virtual void OnVisibleChanged()
		{
			tryApplySkin();
			VisibleChanged.Call(this);
		}

		public virtual void OnParentEnabledChanged()
		{
			// A control whose own flag is false was disabled before and stays disabled, so no
			// event is raised.
			if (GetStateValue(ControlState.Enabled))
			{
				OnEnabledChanged();
			}
		}

		protected virtual void OnParentChanged(IWidget prevParent)
		{
			ParentChanged.Call(this, prevParent);
		}

		protected virtual void OnSkinApplied()
		{
			InvalidateLayout();
			SkinApplied.Call(this);
		}

		protected virtual void OnKeyDown(KeyEventArgs e)
		{
			KeyDown.Call(this, e);
		}

		protected virtual void OnKeyPressed(KeyPressEventArgs e)
		{
			KeyPressed.Call(this, e);
		}

		protected virtual void OnKeyUp(KeyEventArgs e)
		{
			KeyUp.Call(this, e);
		}

		protected virtual void OnImeSetComposition(ImeSetCompositionEventArgs e)
		{
			ImeSetComposition.Call(this, e);
		}

		protected virtual void OnImeFinishCompositingText()
		{
			ImeFinishCompositingText.Call(this);
		}

		protected virtual void OnGotFocus()
		{
			GotFocus.Call(this);
		}

		protected virtual void OnLostFocus()
		{
			LostFocus.Call(this);
		}

		protected virtual void OnContainsFocusChanged()
		{
			ContainsFocusChanged.Call(this);
		}

		protected virtual void OnLostCapture()
		{
			LostCapture.Call(this);
		}

		protected virtual void OnDragEnter(DragEventArgs e)
		{
			DragEnter.Call(this, e);
		}

		protected virtual void OnDragOver(DragEventArgs e)
		{
			DragOver.Call(this, e);
		}

		protected virtual void OnDragLeave(DragEventArgs e)
		{
			DragLeave.Call(this, e);
		}

		protected virtual void OnDragDrop(DragEventArgs e)
		{
			DragDrop.Call(this, e);
		}

		protected virtual void OnDragDropCanceled()
		{
			DragDropCanceled.Call(this);
		}

		protected virtual void OnDragDropCompleted(IGraphicControl dragDestination)
		{
			DragDropCompleted.Call(this, dragDestination);
		}

		protected virtual void OnQueryDropAcceptance(QueryDropAcceptanceEventArgs e)
		{
			QueryDropAcceptance.Call(this, e);
		}

		protected virtual void OnLayoutValidated()
		{
			LayoutValidated.Call(this);
		}

		private void onPrepareSceneExecuted()
		{
			PrepareSceneExecuted.Call(this);
		}

		protected bool ContainsPointOrNearToMouseDown(Point point)
		{
			if (MouseProcessor.IsPointNearMouseDown(point))
			{
				// The client point is converted to parent coordinates because ContainsPoint tests
				// against Bounds, which is in parent space.
				return ContainsPoint(ClientPointToParent(point));
			}
			return false;
		}

		protected virtual void SubscribeRootPane()
		{
		}

		protected virtual void UnsubscribeRootPane()
		{
		}

		private IGraphicControlLayer getAllowedLayer(IGraphicControlLayer layer)
		{
			// For example, with allowed layers [A,B], a request for C gives A; an empty list
			// accepts any layer.
			if (_possibleLayers.Count > 0 && !_possibleLayers.Contains(layer))
			{
				return _possibleLayers.First();
			}
			return layer;
		}

		private void invalidateRendererStyle()
		{
			_renderer?.InvalidateStyle();
		}
	}
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using Norvivio.Bl.Maps;
using DynamicData.Kernel;
using GMap.NET;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.OpenGL;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.ValueChangeAnimation;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.Framework.Utility.Portability;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.CustomUIA;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using IMouseSupport = DRAREREX.Framework.UI.Contracts.GraphicControls.IMouseSupport;

namespace DRAREREX.System.Map
{
	public class MapView : Widget, IMapView, AxiomRenderFramework.IMapSceneView
	{
		/// <summary>
		/// Applied to the hint label's height each time its skin is applied; see
		/// addFirstMapLabel_SkinApplied.
		/// </summary>
		private const float ADD_FIRST_MAP_LABEL_HEIGHT_FACTOR = 1.5f;
		/// <summary>
		/// Fully shown alpha and the target of the fade-in; performAnimation compares a finished
		/// animation's end value with it to tell a completed fade-in from a completed fade-out.
		/// </summary>
		private const int VISIBLE_HINT_BACKGOUND_ALPHA = 255;
		/// <summary>
		/// Durations in milliseconds for a full 0 to 255 fade; hideAddFirstMapHint scales them down
		/// by the current alpha.
		/// </summary>
		private const int ADD_FIRST_MAP_HINT_ANIMATION_TIME = 3000;
		private const int ADD_FIRST_MAP_HINT_FAST_ANIMATION_TIME = 100;
		/// <summary>
		/// Time in milliseconds, 15 minutes, that a fully shown hint stays open before it starts
		/// fading out on its own.
		/// </summary>
		private const int ADD_FIRST_MAP_HINT_TIME_IN_OPENED_STATE = 900000;
		public const string COPYRIGHT_LABEL_SKIN_ID = "{4CCB433F-B610-4402-8321-60F140BDE58A}";
		public const string ADD_FIRST_MAP_ARROW_SKIN_ID = "{08FDF830-656B-49AC-AB0C-A9A5B3D2A8EB}";
		public const string ADD_FIRST_MAP_LABEL_SKIN_ID = "{BA9F4F26-2348-4EB5-9F83-1167E754FEE9}";
		public const string GOOGLE_LOGO_SKIN_ID = "{0A3D7817-1CAA-498B-85D8-DC3F8A4A3376}";
		public const string YANDEX_LOGO_SKIN_ID = "{02C71BB5-A437-4F74-ABA4-0EAB8DD20DC5}";

		#region fields & properties
		private readonly IGraphicControlsFactory _factory;
		private readonly IMapLoadingView _loadingView;

		private ILabel _copyrightLabel;
		private ILabel _addFirstMapLabel;
		private IImageBox _addFirstMapArrowImage;
		private IImageBox _providerLogo;
		private string _providerCompanyUrl;
		/// <summary>
		/// True from ShowAddFirstMapHint until a fade-out begins; it stops the hint from being
		/// shown twice or closed twice.
		/// </summary>
		private bool _isAddFirstMapHintShow;
		/// <summary>
		/// True only between the end of the fade-in and the start of the fade-out, while
		/// _swAutoCloseHint counts toward auto-close.
		/// </summary>
		private bool _waitForAutoCloseHint;
		private Stopwatch _swAutoCloseHint;
		/// <summary>
		/// Null whenever no fade is running; performAnimation then does nothing.
		/// </summary>
		private ValueChangeAnimationInt _valueChangeAnimation;

		private IMapScene _mapScene;
		private IMapManager _mapManager;

		private readonly SpringLayout _layout;
		private string _copyright;

		#region Copyright

		public string Copyright
		{
			get => _copyright;
			set
			{
				if (_copyright == value) return;

				_copyright = value;
				updateCopyrightLabel();
				updateProviderLogo();
			}
		}

		/// <summary>
		/// Looks up the current map's provider id among the available providers; a missing map
		/// manager yields None.
		/// </summary>
		private Optional<MapProvider> CurrentMapProvider =>
			_mapManager?.AvailableMapProviders
				.Lookup(_mapManager?.CurrentMap?.ProviderId) ??
			Optional<MapProvider>.None;

		#endregion

		#region AddFirstMap

		public bool IsAddFirstMapHintShowedOneTime { get; private set; }
		private bool _isMapAttributionVisible;

		#endregion

		#endregion fields & properties

		#region constructor

		public MapView(IGraphicControlRenderer renderer, IGraphicControlsFactory factory,
			IMapLoadingView loadingView) :
			base(renderer, factory.LayerFactory)
		{
			// The loading view is stretched over the whole widget with zero offsets on all four
			// edges, and the widget draws on the video layer.
			_factory = factory.ArgumentNotNull(nameof(factory));
			Layer = factory.LayerFactory.GetVideoLayer();
			_layout = new SpringLayout();
			Layout = _layout;
			_swAutoCloseHint = new Stopwatch();

			_loadingView = loadingView;
			_layout.SetConstraint(Edge.Top, _loadingView, 0, Edge.Top, this);
			_layout.SetConstraint(Edge.Bottom, _loadingView, 0, Edge.Bottom, this);
			_layout.SetConstraint(Edge.Left, _loadingView, 0, Edge.Left, this);
			_layout.SetConstraint(Edge.Right, _loadingView, 0, Edge.Right, this);

			Controls.Add(_loadingView);
		}

		#endregion

		/// <summary>
		/// Applied at once to whichever attribution controls exist; controls created later read the
		/// stored flag themselves.
		/// </summary>
		public bool IsMapAttributionVisible
		{
			get => _isMapAttributionVisible;
			set
			{
				if (_isMapAttributionVisible == value)
					return;
				_isMapAttributionVisible = value;
				if (_copyrightLabel != null)
					_copyrightLabel.IsVisible = _isMapAttributionVisible;
				if (_providerLogo != null)
					_providerLogo.IsVisible = _isMapAttributionVisible;
			}
		}

		public void ShowAddFirstMapHint()
		{
			// A hint that is already showing or still fading in is left alone, so its controls are
			// never created twice.
			if (_isAddFirstMapHintShow) return;

			createAddFirstMapHint();

			_waitForAutoCloseHint = false;
			_isAddFirstMapHintShow = true;
			IsAddFirstMapHintShowedOneTime = true;

			// The controls are created hidden, so they must be made visible here; the arrow image
			// has to be shown before PrepareSceneExecuted can step the fade-in.
			setVisibilityAndAnimationActive(true);
			_valueChangeAnimation = ValueChangeAnimation<int>
				.Create<ValueChangeAnimationInt>(0, VISIBLE_HINT_BACKGOUND_ALPHA, ADD_FIRST_MAP_HINT_ANIMATION_TIME);
		}

		public void CloseAddFirstMapHint()
		{
			// Any running fade is stopped and replaced by a short fade-out that starts from the
			// current alpha. For example, at alpha 128 it lasts 128 * 100 / 255, about 50 ms.
			if (_isAddFirstMapHintShow == false) return;

			if (_valueChangeAnimation != null)
			{
				_valueChangeAnimation.Stop(false);
				_valueChangeAnimation = null;
			}

			hideAddFirstMapHint(ADD_FIRST_MAP_HINT_FAST_ANIMATION_TIME);
		}

		public void SetMapScene(IMapScene scene, IMapManager mapManager)
		{
			_mapScene = scene;
			_mapManager = mapManager;
		}

		public override IEnumerable<IMouseSupport> GetDirectChildren(Point point, Func<IGraphicControl, bool> predicate)
		{
			// The scene takes part in hit testing only when both scene and manager are set, moving
			// or scaling the map is permitted, and the scene is visible and enabled.
			if (_mapManager == null || _mapScene == null)
				return base.GetDirectChildren(point, predicate);

			if (_mapManager.IsMapMoveScalePermitted == false ||
				_mapScene.IsVisible == false ||
				_mapScene.IsEnabled == false)
			{
				return base.GetDirectChildren(point, predicate);
			}

			// The scene comes first, so it is offered mouse input ahead of the widget's other
			// children.
			return _mapScene.Yield().Concat(
				base.GetDirectChildren(point, predicate));
		}

		public void SetViewportPosition(int position)
		{
			// Only the loading view's top edge moves, by the given offset; its bottom stays on the
			// widget's bottom edge.
			_layout.SetConstraint(Edge.Top, _loadingView, position, Edge.Top, this);
			InvalidateLayout();
		}

		public void SetLoadingState(bool loading)
		{
			_loadingView.SetState(loading);
		}

		#region Private methods

		#region CopyriightLabel

		private void updateCopyrightLabel()
		{
			if (_copyright.IsNullOrEmpty())
			{
				destroyCopyrightLabel();
				return;
			}

			if (_copyrightLabel == null)
			{
				createCopyrightLabel();
			}

			_copyrightLabel.Text = _copyright;
		}

		private void destroyCopyrightLabel()
		{
			if (_copyrightLabel == null)
				return;

			_layout.RemoveLayoutControl(_copyrightLabel);
			Controls.Remove(_copyrightLabel);
			_copyrightLabel.Dispose();
			_copyrightLabel = null;
		}

		private void createCopyrightLabel()
		{
			_copyrightLabel = _factory.CreateLabel(COPYRIGHT_LABEL_SKIN_ID);

			// The label sits at the bottom-right corner on this widget's layer and follows the
			// attribution visibility flag.
			_layout.SetConstraint(Edge.Right, _copyrightLabel, 0, Edge.Right, this);
			_layout.SetConstraint(Edge.Bottom, _copyrightLabel, 0, Edge.Bottom, this);

			Controls.Add(_copyrightLabel);
			_copyrightLabel.Layer = Layer;
			_copyrightLabel.IsVisible = _isMapAttributionVisible;
		}

		#endregion

		#region ProviderLogo

		private void updateProviderLogo()
		{
			// With no current map, the existing logo is kept unchanged.
			if (_mapManager.CurrentMap == null)
				return;

			CurrentMapProvider.IfHasValue(provider =>
				{
					// Each of the two known provider ids gets its own logo skin; any other
					// provider, or no provider found, removes the logo.
					switch (provider.Id)
					{
						case Guids.GoogleMapProviderId:
							{
								createProviderLogo(GOOGLE_LOGO_SKIN_ID);
								break;
							}

						case Guids.YandexMapProviderId:
							{
								createProviderLogo(YANDEX_LOGO_SKIN_ID);
								break;
							}

						default:
							{
								destroyProviderLogo();
								break;
							}
					}
				})
				.Else(destroyProviderLogo);
		}

		private void destroyProviderLogo()
		{
			if (_providerLogo == null)
				return;

			_providerLogo.MouseClick -= _providerLogo_MouseClick;
			_layout.RemoveLayoutControl(_providerLogo);
			Controls.Remove(_providerLogo);
			_providerLogo.Dispose();
			_providerLogo = null;
		}

		private void createProviderLogo(string skinId)
		{
			// If the requested skin is already shown, the logo is kept together with its click
			// handler and URL.
			if (_providerLogo?.SkinId == skinId)
				return;

			destroyProviderLogo();

			_providerLogo = _factory.CreateImageBox(skinId);
			// The logo sits 10 units in from the left edge and 10 up from the bottom, on the video
			// elements layer rather than the widget's own layer.
			_layout.SetConstraint(Edge.Left, _providerLogo, 10, Edge.Left, this);
			_layout.SetConstraint(Edge.Bottom, _providerLogo, -10, Edge.Bottom, this);

			Controls.Add(_providerLogo);
			_providerLogo.Layer = _factory.LayerFactory.GetVideoElementsLayer();
			_providerLogo.IsVisible = _isMapAttributionVisible;
			createLogoHyperlinkIfNeeded();
		}

		private void createLogoHyperlinkIfNeeded()
		{
			// Called only from the provider branch of updateProviderLogo, so a current provider
			// exists here. The click handler is attached only when the provider's custom data has
			// a CompanyUrl field.
			_providerCompanyUrl =
				CurrentMapProvider.Value.CustomData?.Fields.TryGetValue((string)PropertyName.CompanyUrl, out var val) == true ?
					val.StringValue :
					null;

			if (_providerCompanyUrl != null)
			{
				_providerLogo.MouseClick += _providerLogo_MouseClick;
			}
		}

		private void _providerLogo_MouseClick(object sender, ChainedMouseEventArgs e)
		{
			// Exceptions from opening the URL are logged and not rethrown, so a failed click does
			// not break input handling.
			if (_providerCompanyUrl.IsNullOrEmpty())
				return;

			try
			{
				PortabilityUtils.FileManager.OpenUrl(_providerCompanyUrl);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "Failed to open hyperlink: " + _providerCompanyUrl);
			}
		}
		#endregion

		#region AddFirstMap hint

		private void destroyAddFirstMapHint()
		{
			// Event handlers are detached before disposal, and the layout is invalidated
			// afterwards so the removed controls leave no space behind.
			if (_addFirstMapArrowImage != null)
			{
				_layout.RemoveLayoutControl(_addFirstMapArrowImage);
				Controls.Remove(_addFirstMapArrowImage);
				_addFirstMapArrowImage.PrepareSceneExecuted -= addFirstMapHint_PrepareSceneExecuted;
				_addFirstMapArrowImage.Dispose();
				_addFirstMapArrowImage = null;
			}

			if (_addFirstMapLabel != null)
			{
				_layout.RemoveLayoutControl(_addFirstMapLabel);
				Controls.Remove(_addFirstMapLabel);
				_addFirstMapLabel.SkinApplied -= addFirstMapLabel_SkinApplied;
				_addFirstMapLabel.Dispose();
				_addFirstMapLabel = null;
			}

			InvalidateLayout();
		}

		private void createAddFirstMapHint()
		{
			_addFirstMapArrowImage = _factory.CreateImageBox(ADD_FIRST_MAP_ARROW_SKIN_ID);
			_addFirstMapArrowImage.PrepareSceneExecuted += addFirstMapHint_PrepareSceneExecuted;
			_addFirstMapArrowImage.IsVisible = false;
			_addFirstMapArrowImage.Layer = Layer;

			_addFirstMapLabel = _factory.CreateLabel(ADD_FIRST_MAP_LABEL_SKIN_ID);
			_addFirstMapLabel.SkinApplied += addFirstMapLabel_SkinApplied;
			_addFirstMapLabel.IsVisible = false;
			_addFirstMapLabel.Layer = Layer;
			_addFirstMapLabel.Text = StringResources.AddFirstMap_Hint_Text;

			// The arrow sits at the bottom-left corner. The label's left edge meets the arrow's
			// right edge, and its top is raised by half the label's height at the moment of
			// creation.
			_layout.SetConstraint(Edge.Left, _addFirstMapArrowImage, 0, Edge.Left, this);
			_layout.SetConstraint(Edge.Bottom, _addFirstMapArrowImage, 0, Edge.Bottom, this);

			_layout.SetConstraint(Edge.Left, _addFirstMapLabel, 0, Edge.Right, _addFirstMapArrowImage);
			_layout.SetConstraint(Edge.Top, _addFirstMapLabel, -_addFirstMapLabel.Height/2, Edge.Top, _addFirstMapArrowImage);

			Controls.Add(_addFirstMapArrowImage);
			Controls.Add(_addFirstMapLabel);
		}

		private void hideAddFirstMapHint(int animationTime)
		{
			// Clearing _waitForAutoCloseHint makes PrepareSceneExecuted step the new fade instead
			// of checking the stopwatch.
			_isAddFirstMapHintShow = false;
			_waitForAutoCloseHint = false;

			var curAlpha = (int)_addFirstMapArrowImage.Alpha;
			// The duration is scaled to the remaining alpha; for example, auto-close from 255 with
			// 3000 ms lasts the full 3000 ms.
			var animationTimeAccordingToAlpha = (float) curAlpha*animationTime/VISIBLE_HINT_BACKGOUND_ALPHA;

			_valueChangeAnimation = ValueChangeAnimation<int>
				.Create<ValueChangeAnimationInt>(curAlpha, 0, animationTimeAccordingToAlpha);
		}

		private void addFirstMapHint_PrepareSceneExecuted(object sender, EventArgs e)
		{
			// Each scene preparation either steps the current fade or, once the hint is fully
			// shown, checks whether the open time has passed.
			if (_waitForAutoCloseHint == false)
			{
				performAnimation();
				return;
			}

			if (_swAutoCloseHint.ElapsedMilliseconds >= ADD_FIRST_MAP_HINT_TIME_IN_OPENED_STATE)
			{
				_swAutoCloseHint.Stop();
				hideAddFirstMapHint(ADD_FIRST_MAP_HINT_ANIMATION_TIME);
			}
		}

		private void addFirstMapLabel_SkinApplied(object sender, EventArgs e)
		{
			// Enlarges the skinned height by the factor; for example, 20 becomes 30.
			_addFirstMapLabel.Size = new Size(_addFirstMapLabel.Width, (int)(_addFirstMapLabel.Height * ADD_FIRST_MAP_LABEL_HEIGHT_FACTOR));
		}

		private void setVisibilityAndAnimationActive(bool flagValue)
		{
			_addFirstMapLabel.IsVisible = flagValue;
			_addFirstMapArrowImage.IsVisible = flagValue;
			_addFirstMapArrowImage.IsAnimationActive = flagValue;
		}

		private void setAddFirstMapHintAlpha(byte alpha)
		{
			_addFirstMapArrowImage.Alpha = alpha;
			_addFirstMapLabel.BackgroundAlpha = alpha;
			// Only the font colour's alpha is replaced; its red, green and blue stay the same.
			_addFirstMapLabel.Style.FontParams.Color = Color.FromArgb(alpha, _addFirstMapLabel.Style.FontParams.Color);
		}

		private void performAnimation()
		{
			if (_valueChangeAnimation == null)
				return;

			// While steps remain, the current value is applied. When the animation finishes, its
			// end value is applied exactly.
			if (_valueChangeAnimation.ProcessNextStep())
			{
				setAddFirstMapHintAlpha((byte) _valueChangeAnimation.CurrentValue);
			}
			else if (_valueChangeAnimation.IsFinished)
			{
				setAddFirstMapHintAlpha((byte) _valueChangeAnimation.FinishValue);

				// An end value other than 255 means a fade-out has finished, so the hint is hidden
				// and destroyed; reaching 255 means the fade-in has finished and the auto-close
				// wait starts.
				if (_valueChangeAnimation.FinishValue != VISIBLE_HINT_BACKGOUND_ALPHA)
				{
					setVisibilityAndAnimationActive(false);
					destroyAddFirstMapHint();
					_swAutoCloseHint.Reset();
				}
				else
				{
					_waitForAutoCloseHint = true;
					_swAutoCloseHint.Start();
				}

				// In both cases the finished animation is released, which makes later calls return
				// at once until a new fade is created.
				_valueChangeAnimation.Stop(false);
				_valueChangeAnimation = null;
			}
			InvalidateLayout();
		}

		#endregion

		#endregion

		/// <summary>
		/// Supplies MapView_UIAProvider as this view's UI automation provider.
		/// </summary>
		protected override FragmentProvider UIAProviderFabric()
		{
			return new MapView_UIAProvider(this);
		}
	}
}

/*
 * Builds a vertical zoom control from child widgets that the factory creates. A zoom-in button
 * sits at the top, a zoom-out button sits above a bottom slot shared by the default-zoom button
 * and the fit toggle, and a step scale with a background fills the space between them. Most public
 * events hand their subscriptions straight to the children's events, while FitRequested is raised
 * here with the toggle state. InitZoomSteps must load the steps before CurrentZoomValue is set or
 * the enabled state changes, because enabling the in and out buttons reads the first and last
 * step.
 */
using System;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DigitalZoom;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.UI.GraphicControls.DigitalZoom
{
	/// <summary>
	/// Композиция состоит из кнопок увеличения, умньшения и сброса зума, а также ползунка зума по шагам.
	/// </summary>
	public class DigitalZoom : Widget.Widget, IDigitalZoom
	{
		#region const
		/// <summary>
		/// Skin ids passed to the factory when the constructor creates each child control.
		/// </summary>
		public const string ZOOM_IN_SKIN = "{F498B54E-0E9D-4AF6-A543-28287B65F082}";
		public const string ZOOM_OUT_SKIN = "{9939F202-3927-46E4-8857-53CE8A5C733A}";
		public const string ZOOM_DEFAULT_SKIN = "{394C4324-120B-46EC-BD9B-4AA0F0628E2E}";
		public const string ZOOM_SCALE_SKIN = "{AA9CF73F-8EA3-4020-BC46-8522ED14A651}";
		public const string BACKGROUND_SKIN_ID = "{63663415-E937-4D5B-B738-78C6F7123980}";
		public const string FIT_BUTTON_SKIN_ID = "{2E84E519-5484-4AF5-95C6-3D28E0F1C4DA}";
		#endregion

		/// <summary>
		/// Kept as a field so setConstraints can add constraints to the same layout that is
		/// assigned to Layout.
		/// </summary>
		private readonly SpringLayout _layout;

		private readonly ISimpleButton _zoomIn;
		private readonly ISimpleButton _zoomOut;
		private readonly ISimpleButton _zoomDefault;
		private readonly IToggleButton _fitButton;
		private readonly IZoomScale _zoomScale;
		private readonly IImageBox _background;
		/// <summary>
		/// Chooses which of the fit toggle and the default-zoom button fills the shared bottom
		/// slot; the IsFitButtonUsing setter always shows exactly one of the two.
		/// </summary>
		private bool _isFitButtonUsing;

		public DigitalZoom(string skinId, IGraphicControlsFactory factory, IGraphicControlRenderer renderer)
			: base(skinId, renderer, factory.LayerFactory)
		{
			Guard.ArgumentNotNull(factory, "factory");

			_layout = new SpringLayout();

			Name = "DigitalZoom";
			Layout = _layout;

			_background = factory.CreateImageBox(BACKGROUND_SKIN_ID);
			// The widget's width follows the background image, and it is updated each time the
			// background gets its skin.
			_background.SkinApplied += background_SkinApplied;
			Controls.Add(_background);

			_zoomIn = factory.CreateSimpleButton(ZOOM_IN_SKIN);
			_zoomIn.ToolTipInfo.Title = StringResources.ZoomInButton_ToolTipTitle;
			Controls.Add(_zoomIn);
			_zoomOut = factory.CreateSimpleButton(ZOOM_OUT_SKIN);
			_zoomOut.ToolTipInfo.Title = StringResources.ZoomOutButton_ToolTipTitle;
			Controls.Add(_zoomOut);
			_zoomDefault = factory.CreateSimpleButton(ZOOM_DEFAULT_SKIN);
			_zoomDefault.ToolTipInfo.Title = StringResources.DigitalZoom_ZoomDefaultButton_ToolTip;
			Controls.Add(_zoomDefault);
			_fitButton = factory.CreateSimpleToggleButton(FIT_BUTTON_SKIN_ID);
			_fitButton.SkinApplied += fitButton_SkinApplied;
			_fitButton.Click += fitButton_Click;
			_fitButton.ToolTipInfo.Title = StringResources.DigitalZoom_FitSize_ToolTip;
			// Hidden at start, so the default-zoom button holds the bottom slot until
			// IsFitButtonUsing is set to true.
			_fitButton.IsVisible = false;
			Controls.Add(_fitButton);

			_zoomScale = factory.CreateZoomScale(ZOOM_SCALE_SKIN);
			Controls.Add(_zoomScale);
		}

		public DigitalZoomStyle Style { get; set; }

		/// <summary>
		/// Handlers are attached directly to the zoom scale's event; this class never raises it
		/// itself.
		/// </summary>
		public event DataEventHandler<float> ZoomChangeRequested
		{
			add { _zoomScale.ZoomChangeRequested += value; }
			remove { _zoomScale.ZoomChangeRequested -= value; }
		}

		/// <summary>
		/// Like the other button events, handlers are attached to the child button's Click, so this
		/// widget adds nothing between the click and the handler.
		/// </summary>
		public event EventHandler ZoomInRequested
		{
			add { _zoomIn.Click += value; }
			remove { _zoomIn.Click -= value; }
		}

		public event EventHandler ZoomOutRequested
		{
			add { _zoomOut.Click += value; }
			remove { _zoomOut.Click -= value; }
		}

		public event EventHandler DefaultZoomRequested
		{
			add { _zoomDefault.Click += value; }
			remove { _zoomDefault.Click -= value; }
		}

		/// <summary>
		/// Raised only from the fit toggle's click, and it carries the toggle state read at that
		/// moment.
		/// </summary>
		public event DataEventHandler<bool> FitRequested;

		public float CurrentZoomValue
		{
			get { return _zoomScale.CurrentValue; }
			set
			{
				// The value is stored in the scale first, so the enable check below compares the
				// new value against the end steps.
				_zoomScale.CurrentValue = value;
				updateButtonsByCurrentZoom();
			}
		}

		public bool IsFitButtonUsing
		{
			get { return _isFitButtonUsing; }
			set
			{
				_isFitButtonUsing = value;
				_fitButton.IsVisible = _isFitButtonUsing;
				_zoomDefault.IsVisible = !_isFitButtonUsing;
			}
		}

		public void SetFitButtonState(bool isToggle)
		{
			_fitButton.IsToggleOn = isToggle;
		}

		public void InitZoomSteps(global::System.Collections.Generic.IEnumerable<float> steps)
		{
			_zoomScale.InitZoomSteps(steps);
		}

		public void SetDefaultZoomState(bool isDefaultZoom)
		{
			_zoomDefault.IsEnabled = !isDefaultZoom;
		}

		public global::System.Collections.Generic.IList<IZoomScaleData> Steps
		{
			get { return _zoomScale.Steps; }
		}

		protected override void OnSizeChanged()
		{
			base.OnSizeChanged();

			// Example: if each of the three buttons is 24 high, a widget height of 72 hides the
			// scale and the in and out buttons, while 73 shows them; the default and fit buttons
			// are not touched here.
			var showScaleButtons = Height > _zoomDefault.Height + _zoomIn.Height + _zoomOut.Height;
			_zoomScale.IsVisible = showScaleButtons;
			_zoomIn.IsVisible = showScaleButtons;
			_zoomOut.IsVisible = showScaleButtons;
		}

		protected override void OnSkinApplied()
		{
			// Sizes are set before setConstraints so the layout works with the final button sizes;
			// the default button reuses the decrement size.
			_zoomIn.Size = Style.IncrementButtonSize;
			_zoomOut.Size = Style.DecrementButtonSize;
			_zoomDefault.Size = Style.DecrementButtonSize;

			setConstraints();

			base.OnSkinApplied();
		}

		protected override void OnEnabledChanged()
		{
			base.OnEnabledChanged();
			// The background alpha comes from Style, and the step buttons are checked again so
			// they follow the widget's enabled state.
			_background.Alpha = IsEnabled ? Style.NormalBackgoundAlpha : Style.DisableBackgroundAlpha;
			updateButtonsByCurrentZoom();
		}

		private void background_SkinApplied(object sender, EventArgs e)
		{
			// Only the width comes from the background image resource; the current height is kept.
			Size = new global::System.Drawing.Size(ResourceManager.GetResourceSize(_background.Image).Width, Size.Height);
		}

		private void fitButton_SkinApplied(object sender, EventArgs e)
		{
			_fitButton.Size = _fitButton.ToggleImageSize;
		}

		private void fitButton_Click(object sender, EventArgs e)
		{
			onFitRequested();
		}

		/// <summary>
		/// Zoom-in is pinned to the top, and the default and fit buttons are both pinned to the
		/// same bottom spot. Zoom-out rests on the default button, and the scale and background
		/// span the full width between zoom-in and zoom-out. All buttons are centred horizontally.
		/// </summary>
		private void setConstraints()
		{
			//zoomIn
			_layout.SetConstraint(Edge.Top, _zoomIn, 0, Edge.Top, this);
			_layout.SetConstraint(Edge.HorizontalCenter, _zoomIn, 0, Edge.HorizontalCenter, this);
			//zoomDefault
			_layout.SetConstraint(Edge.Bottom, _zoomDefault, 0, Edge.Bottom, this);
			_layout.SetConstraint(Edge.HorizontalCenter, _zoomDefault, 0, Edge.HorizontalCenter, this);
			//fitButton
			_layout.SetConstraint(Edge.Bottom, _fitButton, 0, Edge.Bottom, this);
			_layout.SetConstraint(Edge.HorizontalCenter, _fitButton, 0, Edge.HorizontalCenter, this);
			//zoomOut
			_layout.SetConstraint(Edge.Bottom, _zoomOut, 0, Edge.Top, _zoomDefault);
			_layout.SetConstraint(Edge.HorizontalCenter, _zoomOut, 0, Edge.HorizontalCenter, this);
			//zoomScale
			_layout.SetConstraint(Edge.Bottom, _zoomScale, 0, Edge.Top, _zoomOut);
			_layout.SetConstraint(Edge.Top, _zoomScale, 0, Edge.Bottom, _zoomIn);
			_layout.SetConstraint(Edge.Left, _zoomScale, 0, Edge.Left, this);
			_layout.SetConstraint(Edge.Right, _zoomScale, 0, Edge.Right, this);
			//background
			_layout.SetConstraint(Edge.Bottom, _background, 0, Edge.Top, _zoomOut);
			_layout.SetConstraint(Edge.Top, _background, 0, Edge.Bottom, _zoomIn);
			_layout.SetConstraint(Edge.Left, _background, 0, Edge.Left, this);
			_layout.SetConstraint(Edge.Right, _background, 0, Edge.Right, this);
		}

		private void updateButtonsByCurrentZoom()
		{
			// Zoom-out is disabled at the first step and zoom-in at the last, and both are
			// disabled while the widget is disabled. Example: with steps 1, 2, 4 and a current
			// value of 1, only zoom-in stays enabled. An empty step list makes the indexing throw.
			_zoomOut.IsEnabled = IsEnabled && (MathHelper.FloatCompare(CurrentZoomValue, Steps[0].Value, 4) != 0);
			_zoomIn.IsEnabled = IsEnabled && (MathHelper.FloatCompare(CurrentZoomValue, Steps[Steps.Count - 1].Value, 4) != 0);
		}

		private void onFitRequested()
		{
			// Copying the delegate to a local keeps the null check and the call on the same
			// instance, even if the last handler unsubscribes in between.
			var handler = FitRequested;
			if (handler != null)
				handler(this, new DataEventArgs<bool>(_fitButton.IsToggleOn));
		}
	}
}

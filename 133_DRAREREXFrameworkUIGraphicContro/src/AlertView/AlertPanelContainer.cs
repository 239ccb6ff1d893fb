/*
 * Widget that hosts one alert panel over a background image, with a bottom-line strip, laid out by
 * a spring layout. The constructor creates the two image boxes and pins them. AddPanel pins the
 * alert panel into the same area above the strip. SetControls must run before WorkingHeight,
 * IsAlertZoomed, IsFullScreen or SetViewStateParameters is used, because those dereference the
 * slider and toggle buttons. WorkingHeight sets the height and decides which side controls show.
 * OpeningState, MiddlePercent and slider changes raise StateChanged, and zoom clicks raise
 * AlertZoomChanged.
 */
using System;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.AlertView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Slider;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.System.Video.Contracts.Controls.AlertPanel;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.AlertView
{
	public class AlertPanelContainer : Widget.Widget, IAlertPanelContainer
	{
		/// <summary>
		/// Skin identifier for the background image box.
		/// </summary>
		public const string BACKGROUND_IMAGE_SKIN_ID = "{DB944A9D-ABD0-4798-BB66-665D713467B2}";
		private readonly IGraphicControlsFactory _factory;
		private readonly SpringLayout _layout;
		private IImageBox _backgroundBottomLine;
		private IImageBox _backgroundImage;
		private IAlertPanel _alertPanel;
		private AlertPanelOpeningState _openingState;
		private IDiscreteSlider _sizeControl;
		private IToggleButton _zoomButton;
		private IToggleButton _fullButton;
		private float _middlePercent;
		/// <summary>
		/// Starts at -1 so the first assignment of any other value passes the setter's equality
		/// check and runs the size and visibility update.
		/// </summary>
		private int _workingHeight = -1;

		public AlertPanelContainer(string skinId, IGraphicControlRenderer renderer, IGraphicControlsFactory factory)
			: base(skinId, renderer, factory.LayerFactory)
		{
			_factory = Guard.ArgumentNotNull(factory, "factory");
			_layout = new SpringLayout();
			Layout = _layout;
			// Controls must exist before setConstraints refers to them.
			createControls();
			setConstraints();
		}

		public void SetControls(IDiscreteSlider sizeControl, IToggleButton zoomButton, IToggleButton fullButton)
		{
			_sizeControl = sizeControl;
			_zoomButton = zoomButton;
			_fullButton = fullButton;
			// Slider moves raise StateChanged so listeners can read the new count per line.
			_sizeControl.DiscreteValueChanged += sizeControl_DiscreteValueChanged;

			_zoomButton.Click += zoomButton_Click;

			// Applies the current height rules to the new controls; with the initial -1, all three
			// are hidden.
			setSideControlsVisibility();
		}

		public event EventHandler AlertZoomChanged;

		public bool IsAlertZoomed
		{
			get { return _zoomButton.IsToggleOn; }
			set { _zoomButton.IsToggleOn = value; }
		}

		public bool IsFullScreen
		{
			get { return _fullButton.IsToggleOn; }
			set { _fullButton.IsToggleOn = value; }
		}

		public AlertViewContainerStyle Style { get; set; }

		public IDiscreteSlider SizeControl
		{
			get { return _sizeControl; }
		}

		#region IAlertPanelContainer Members

		public event EventHandler StateChanged;

		public void SetViewStateParameters(AlertPanelViewConfiguration state)
		{
			// A null configuration leaves every setting unchanged.
			if(state == null)
				return;

			OpeningState = state.OpeningState;
			MiddlePercent = state.MiddlePercent;
			_sizeControl.SetDiscreteValue(state.ControlCountInLine);
		}

		public AlertPanelOpeningState OpeningState
		{
			get { return _openingState; }
			set
			{
				// Only a real change raises StateChanged, unlike MiddlePercent, which raises it on
				// every set.
				if(_openingState != value)
				{
					_openingState = value;
					onStateChanged();
				}
			}
		}

		private void setSideControlsVisibility()
		{
			// Example: height 150 shows zoom and full but hides the slider and makes the panel
			// single-line; 250 shows all three and makes it multiline; 0 or -1 hides all.
			_zoomButton.IsVisible = WorkingHeight > 0;
			_fullButton.IsVisible = WorkingHeight > 0;
			Boolean isSliderVisible = WorkingHeight > 200;
			_sizeControl.IsVisible = isSliderVisible;
			if(_alertPanel != null)
			{
				_alertPanel.IsMultiline = isSliderVisible;
			}
		}

		public float MiddlePercent
		{
			get { return _middlePercent; }
			set
			{
				_middlePercent = value;
				onStateChanged();
			}
		}

		public void AddPanel(IGraphicControl panel)
		{
			// If the argument is not an IAlertPanel, the field becomes null and the method adds
			// nothing.
			_alertPanel = panel as IAlertPanel;
			if(_alertPanel != null && !Controls.Contains(_alertPanel))
			{
				Controls.Add(_alertPanel);
				// Same layer as the background image.
				_alertPanel.Layer = _factory.LayerFactory.GetVideoElementsLayer();

				_layout.SetConstraint(Edge.Left, _alertPanel, 0, Edge.Left, this);
				_layout.SetConstraint(Edge.Right, _alertPanel, 0, Edge.Right, this);
				_layout.SetConstraint(Edge.Top, _alertPanel, 0, Edge.Top, this);
				// Bottom edge meets the strip's top, as the background image's does, so the panel
				// covers the background area.
				_layout.SetConstraint(Edge.Bottom, _alertPanel, 0, Edge.Top, _backgroundBottomLine);
			}
		}

		public int WorkingHeight
		{
			get { return _workingHeight; }
			set
			{
				// Repeating the same height does nothing.
				if(_workingHeight == value)
					return;
				_workingHeight = value;
				// Size is set before visibility so the panel's visibility reflects the new height.
				setContainerSize();
				setSideControlsVisibility();
			}
		}


		#endregion

		protected override void OnSkinApplied()
		{
			base.OnSkinApplied();

			updateBackground();
		}

		private void createControls()
		{
			// Empty skin id; updateBackground supplies the image from Style.
			_backgroundBottomLine = _factory.CreateImageBox(string.Empty);
			Controls.Add(_backgroundBottomLine);
			_backgroundImage = _factory.CreateImageBox(BACKGROUND_IMAGE_SKIN_ID);
			_backgroundImage.Layer = _factory.LayerFactory.GetVideoElementsLayer();
			Controls.Add(_backgroundImage);
		}

		private void updateBackground()
		{
			// Without a Style the strip keeps whatever image and size it had.
			if(Style == null)
				return;
			
			_backgroundBottomLine.Image = Style.CurrentAlertImage;
			// The strip's height comes from its image, and its top edge bounds both the panel and
			// the background.
			_backgroundBottomLine.Size = ResourceManager.GetResourceSize(_backgroundBottomLine.Image);
		}

		private void setConstraints()
		{
			_layout.SetConstraint(Edge.Left, _backgroundBottomLine, 0, Edge.Left, this);
			_layout.SetConstraint(Edge.Right, _backgroundBottomLine, 0, Edge.Right, this);
			_layout.SetConstraint(Edge.Bottom, _backgroundBottomLine, 0, Edge.Bottom, this);

			_layout.SetConstraint(Edge.Left, _backgroundImage, 0, Edge.Left, this);
			_layout.SetConstraint(Edge.Right, _backgroundImage, 0, Edge.Right, this);
			_layout.SetConstraint(Edge.Top, _backgroundImage, 0, Edge.Top, this);
			_layout.SetConstraint(Edge.Bottom, _backgroundImage, 0, Edge.Top, _backgroundBottomLine);
		}

		private void onStateChanged()
		{
			CallHelper.Call(StateChanged, this);
		}

		private void zoomButton_Click(object sender, EventArgs e)
		{
			onZoomChanged();
		}

		private void sizeControl_DiscreteValueChanged(object sender, EventArgs e)
		{
			onStateChanged();
		}

		private void onZoomChanged()
		{
			CallHelper.Call(AlertZoomChanged, this);
		}

		private void setContainerSize()
		{
			if(_workingHeight > 0)
			{
				// Width is kept. The panel hides at 10 or less: a height of 8 hides it, and 40
				// shows it.
				Size = new Size(Width, _workingHeight);
				if(_alertPanel != null)
				{
					_alertPanel.IsVisible = Size.Height > 10;
				}
			}
			else
			{
				// Zero or negative heights collapse the container, leaving the panel's visibility
				// as it was.
				Size = new Size(Width, 0);
			}
		}
	}
}

/*
 * Hosts a video frame inside a graphic pane whose root pane is laid out by a spring layout, with
 * overlays stacked over the frame: a time box, a sound level, PTZ controls, an optional digital
 * zoom slider and an optional caller-supplied top control. SetPreviewSource detaches any previous
 * frame, rebuilds the root pane's children and constraints, subscribes to the new frame's events
 * and starts the pane. RemovePreviewSource removes and stops the pane and detaches the frame. The
 * control's own size follows the video aspect ratio, because every ratio change or min/max change
 * sets Size from PreferredSize. With digital zoom enabled, wheel turns and middle-button or
 * Ctrl+left drags on the frame drive the frame's zoom strategy, and the slider is kept in step
 * through VideoBoundsChanged.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DigitalZoom;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SoundLevel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.TimeBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Zoom;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.PTZ;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using OpenTK.Graphics;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel
{
	public class DevicePreview : Control, IDevicePreview
	{
		#region IWinFormsControl implementation

		Control IWinFormsControl.Control { get { return this; } }

		#endregion

		#region IDevicePreview implementation

		public Size PreviewSize
		{
			// Before any source is set, falls back to the client size corrected to the current
			// aspect ratio, which starts at 4:3.
			get { return _previewControl?.RequiredVideoSize ?? getPreviewControlPreferredSize(ClientSize); }
		}

		public event EventHandler PreviewSizeChanged;

		public bool ShowTrackingParams { get; set; }

		public ITimeBox TimeBox
		{
			get { return _timeBox; }
		}

		public ISoundLevel SoundLevel { get; }

		#region VideoFrameAspectRatio

		public float VideoAspectRatio
		{
			get => _videoAspectRatio;
			// Every assignment resizes the control before raising VideoAspectRatioChanged, so
			// handlers already see the new size.
			private set
			{
				_videoAspectRatio = value;
				adjustSize();
				VideoAspectRatioChanged.Call(this);
			}
		}

		public event EventHandler VideoAspectRatioChanged;

		#endregion

		/// <summary>
		/// The old top control is taken out of the root pane and the layout, and its mouse hook
		/// moved to the new one. With both a new top control and a frame present, the whole source
		/// is rebuilt, because setConstraints is where a top control is added and constrained.
		/// Passing null only removes the old one.
		/// </summary>
		public void SetTopControl(ITopControlForDevicePreview topControl)
		{
			if (_topControl == topControl)
				return;

			if (_topControl != null && rootPane != null)
			{
				rootPane.Controls.Remove(_topControl);
				_previewLayout.RemoveLayoutControl(_topControl);
			}

			if (_topControl != null)
				_topControl.BeforeMouseEvent -= topControl_BeforeMouseEvent;

			_topControl = topControl;

			if (_topControl != null)
				_topControl.BeforeMouseEvent += topControl_BeforeMouseEvent;

			if (_topControl != null && _previewControl != null)
			{
				SetPreviewSource(_previewControl);
			}
		}

		/// <summary>
		/// Returns silently once disposed. The order matters: the old frame is unsubscribed first,
		/// constraints and children are cleared before re-adding, setConstraints runs only after
		/// every child is in the pane, and updateAspectRatio runs last so the size follows the new
		/// frame.
		/// </summary>
		public void SetPreviewSource(IVideoFrame previewControl)
		{
			if (IsDisposed)
				return;

			removePreviewControl();

			_previewControl = previewControl.ArgumentNotNull("previewControl");

			_previewLayout.DiscardConstraints();
			rootPane.Controls.Clear();

			_previewControl.ShowTrackingParams = ShowTrackingParams;


			rootPane.Controls.Add(previewControl);
			rootPane.Controls.Add(_timeBox);
			rootPane.Controls.Add(SoundLevel);
			rootPane.Controls.Add(_videoFramePtzControlsSwitcher);
			rootPane.Controls.Add(_videoFramePtzPosition);
			rootPane.Controls.Add(_videoFramePtzZoom);
			// The slider joins the pane only when zoom is enabled; setConstraints constrains it
			// under the same flag.
			if (_isDigitalZoomEnabled)
			{
				rootPane.Controls.Add(_digitalZoom);
			}

			addGraphicPane();
			_graphicPane.Start();
			_previewControl.SizeChanged += previewControl_SizeChanged;
			_previewControl.VideoSourceSizeChanged += preview_ratioChanged;

			if (_isDigitalZoomEnabled)
			{
				_previewControl.MouseMove += previewControl_MouseMove;
				_previewControl.MouseUp += previewControl_MouseUp;
				_previewControl.MouseDown += previewControl_MouseDown;
				_previewControl.MouseWheel += previewControl_MouseWheel;
				_previewControl.MouseLeave += previewControl_MouseLeave;
				_previewControl.MouseEnter += previewControl_MouseEnter;

				_previewControl.ZoomStrategy.VideoBoundsChanged += zoomStrategy_VideoBoundsChanged;

				_digitalZoom.ZoomChangeRequested += digitalZoomSlider_ZoomChangeRequested;
				_digitalZoom.DefaultZoomRequested += digitalZoomSlider_DefaultZoomRequested;

				// The slider's steps come from the frame's zoom strategy, and it starts at the
				// first step, or at the element type's default when there are none.
				var zoomSteps = previewControl.ZoomStrategy.GetZoomSteps();
				_digitalZoom.InitZoomSteps(zoomSteps);
				_digitalZoom.CurrentZoomValue = zoomSteps.FirstOrDefault();
			}

			setConstraints();
			updateAspectRatio();
			// With zoom disabled, the strategy is stopped and set back to zoom 1, so the frame
			// shows unzoomed video even if its strategy had been zoomed.
			if (_isDigitalZoomEnabled)
			{
				_previewControl.ZoomStrategy.Start();
			}
			else
			{
				resetDigitalZoom();
			}
		}

		public IToggleButton VideoFramePtzControlsSwitcher
		{
			get { return _videoFramePtzControlsSwitcher; }
		}

		public IVideoFramePTZPosition VideoFramePtzPosition
		{
			get { return _videoFramePtzPosition; }
		}

		public IVideoFramePTZZoom VideoFramePtzZoom
		{
			get { return _videoFramePtzZoom; }
		}

		#endregion

		private IBaseRootPane rootPane => _graphicPane.RootPane;

		/// <summary>
		/// The frame fills the root pane. The time box sits 5 px in from the bottom-left, the
		/// switcher is centred 3 px above it, the PTZ position control is centred, and the PTZ zoom
		/// spans the top edge.
		/// </summary>
		private void setConstraints()
		{
			if (_previewControl == null)
				return;

			_previewLayout.SetConstraint(Edge.Left, _previewControl, 0, Edge.Left, rootPane);
			_previewLayout.SetConstraint(Edge.Top, _previewControl, 0, Edge.Top, rootPane);
			_previewLayout.SetConstraint(Edge.Right, _previewControl, 0, Edge.Right, rootPane);
			_previewLayout.SetConstraint(Edge.Bottom, _previewControl, 0, Edge.Bottom, rootPane);

			_previewLayout.SetConstraint(Edge.Left, _timeBox, 5, Edge.Left, rootPane);
			_previewLayout.SetConstraint(Edge.Bottom, _timeBox, -5, Edge.Bottom, rootPane);

			_previewLayout.SetConstraint(Edge.HorizontalCenter, _videoFramePtzControlsSwitcher, 0, Edge.HorizontalCenter, _timeBox);
			_previewLayout.SetConstraint(Edge.Bottom, _videoFramePtzControlsSwitcher, -3, Edge.Top, _timeBox);

			_previewLayout.SetConstraint(Edge.VerticalCenter, _videoFramePtzPosition, 0, Edge.VerticalCenter, rootPane);
			_previewLayout.SetConstraint(Edge.HorizontalCenter, _videoFramePtzPosition, 0, Edge.HorizontalCenter, rootPane);

			_previewLayout.SetConstraint(Edge.Left, _videoFramePtzZoom, 0, Edge.Left, rootPane);
			_previewLayout.SetConstraint(Edge.Right, _videoFramePtzZoom, 0, Edge.Right, rootPane);
			_previewLayout.SetConstraint(Edge.Top, _videoFramePtzZoom, 0, Edge.Top, rootPane);

			// Visibility is read only here, so a sound level shown after SetPreviewSource stays
			// unconstrained until the next rebuild.
			if (SoundLevel.IsVisible)
			{
				_previewLayout.SetConstraint(Edge.Top, SoundLevel, 1, Edge.Top, rootPane);
				_previewLayout.SetConstraint(Edge.Left, SoundLevel, 5, Edge.Left, rootPane);
			}

			if (_topControl != null)
			{
				// The top control is re-added here, since SetPreviewSource cleared the root pane.
				// It is pinned to the frame's edges and brought to the front so it draws over the
				// video.
				_topControl.DrawingArea = _previewControl.DrawingArea;
				rootPane.Controls.Add(_topControl);

				_previewLayout.SetConstraint(Edge.Left, _topControl, 0, Edge.Left, _previewControl);
				_previewLayout.SetConstraint(Edge.Right, _topControl, 0, Edge.Right, _previewControl);
				_previewLayout.SetConstraint(Edge.Top, _topControl, 0, Edge.Top, _previewControl);
				_previewLayout.SetConstraint(Edge.Bottom, _topControl, 0, Edge.Bottom, _previewControl);

				rootPane.Controls.BringToFront(_topControl);
			}

			if (_isDigitalZoomEnabled)
			{
				_previewLayout.SetConstraint(Edge.HorizontalCenter, _digitalZoom, 0, Edge.HorizontalCenter, _previewControl);
				_previewLayout.SetConstraint(Edge.Top, _digitalZoom, 4, Edge.Top, _previewControl);
			}
		}

		/// <summary>
		/// Does nothing without a frame or a zoom strategy.
		/// </summary>
		private void resetDigitalZoom()
		{
			if (_previewControl?.ZoomStrategy == null)
				return;

			_previewControl.ZoomStrategy.Stop();
			_previewControl.ZoomStrategy.ExecuteZoom(1);
		}

		#region View

		private void addGraphicPane()
		{
			// Guards against adding the pane twice when SetPreviewSource is called repeatedly.
			if (Controls.Contains(_graphicPane))
				return;

			Controls.Add(_graphicPane);
			_graphicPane.Dock = DockStyle.Fill;
		}

		private void removeGraphicPane()
		{
			Controls.Remove(_graphicPane);
		}

		/// <summary>
		/// Mirrors the subscriptions made in SetPreviewSource under the same flag. The two must
		/// stay in step, or a replaced frame keeps calling these handlers.
		/// </summary>
		private void removePreviewControl()
		{
			if (_previewControl == null)
				return;

			if (_isDigitalZoomEnabled)
			{
				_previewControl.ZoomStrategy.Stop();
				_previewControl.MouseMove -= previewControl_MouseMove;
				_previewControl.MouseUp -= previewControl_MouseUp;
				_previewControl.MouseDown -= previewControl_MouseDown;
				_previewControl.MouseWheel -= previewControl_MouseWheel;
				_previewControl.MouseLeave -= previewControl_MouseLeave;
				_previewControl.MouseEnter -= previewControl_MouseEnter;

				_previewControl.ZoomStrategy.VideoBoundsChanged -= zoomStrategy_VideoBoundsChanged;

				_digitalZoom.ZoomChangeRequested -= digitalZoomSlider_ZoomChangeRequested;
				_digitalZoom.DefaultZoomRequested -= digitalZoomSlider_DefaultZoomRequested;
				stopMouseDrag();
			}
			else
			{
				resetDigitalZoom();
			}
			_previewControl.SizeChanged -= previewControl_SizeChanged;
			_previewControl.VideoSourceSizeChanged -= preview_ratioChanged;
			_previewControl = null;
		}

		#endregion

		/// <summary>
		/// The pane is removed and stopped before the frame is detached. The root pane keeps its
		/// children until the next SetPreviewSource clears them, and the top control keeps its
		/// mouse hook.
		/// </summary>
		public void RemovePreviewSource()
		{
			removeGraphicPane();
			_graphicPane.Stop();
			removePreviewControl();
		}

		#region Circular reference

		/// <summary>
		/// Creates every overlay up front, hidden and disabled, so that SetPreviewSource only has
		/// to add them and lay them out. Only the rendering context and the controls factory are
		/// checked with ArgumentNotNull.
		/// </summary>
		public DevicePreview(IUIControlsFactory controlsFactory, IRootPaneLayerDrawerFactory rootPaneLayerDrawerFactory, IFrameTimer frameTimer, IRenderingContext renderingContext, bool enableDigitalZoom = true)
		{
			renderingContext.ArgumentNotNull("renderingContext");
			controlsFactory.ArgumentNotNull("controlsFactory");

			_isDigitalZoomEnabled = enableDigitalZoom;

			_graphicPane = new GraphicPane(controlsFactory, rootPaneLayerDrawerFactory, renderingContext, frameTimer, null, controlsFactory.CreateToolTipProcessor(), GraphicsMode.Default);
			_graphicPane.Dock = DockStyle.Fill;

			_previewLayout = new SpringLayout();
			_graphicPane.RootPane.Layout = _previewLayout;

			_timeBox = controlsFactory.CreateTimeBox("{7D0A4B9F-365F-4481-9122-7077171134B0}");
			// Only the height is fixed here; the width is left at 0.
			_timeBox.Size = new Size(0, 23);
			_timeBox.IsEnabled = false;

			_videoFramePtzPosition = controlsFactory.CreateVideoFramePTZPositionControl("{A5D01B36-47FA-4B85-94B9-97DF5388AC71}");
			_videoFramePtzPosition.IsVisible = false;
			_videoFramePtzPosition.IsEnabled = false;

			_videoFramePtzZoom = controlsFactory.CreateVideoFramePTZZoomControl("{0C8B85ED-A86E-4537-AB4E-3F7D149B4859}");
			_videoFramePtzZoom.IsVisible = false;
			_videoFramePtzZoom.IsEnabled = false;

			_videoFramePtzControlsSwitcher = controlsFactory.CreateSimpleToggleButton("{322D0C37-CE15-4032-A607-E05E103AD71E}");
			_videoFramePtzControlsSwitcher.AutoSize = true;
			_videoFramePtzControlsSwitcher.IsVisible = false;
			_videoFramePtzControlsSwitcher.IsEnabled = false;

			SoundLevel = controlsFactory.CreateSoundLevel("{31DFD18E-8571-4160-B014-DE0A49C45E14}", StringResources.SoundLevel_MuteButton_ToolTipTitle, "{6E0D55C5-D3E5-4A9D-A289-00E43F95DF61}", 0f, 100f, 50f);
			SoundLevel.IsVisible = SoundLevel.IsEnabled = false;

			_digitalZoom = controlsFactory.CreateDigitalOnScreenZoomControl();
		}

		#region DevicePreviewSize

		/// <summary>
		/// Zero dimensions become unbounded, and the size is clamped to MinimumSize and
		/// MaximumSize, with negatives turned to zero. It is then fitted to the aspect ratio and
		/// clamped again, so the ratio correction cannot push the result outside the limits.
		/// </summary>
		public override Size GetPreferredSize(Size proposedSize)
		{
			proposedSize = LayoutUtils.ConvertZeroToUnbounded(proposedSize);

			var preferredSize = applySizeConstraints(proposedSize);
			preferredSize = LayoutUtils.ConvertNegativeToZero(preferredSize);
			preferredSize = getPreviewControlPreferredSize(preferredSize);

			return applySizeConstraints(preferredSize);
		}

		public override Size MaximumSize
		{
			get { return base.MaximumSize; }
			// Changing a limit resizes the control at once, not on the next layout pass.
			set { base.MaximumSize = value; adjustSize(); }
		}

		public override Size MinimumSize
		{
			get { return base.MinimumSize; }
			set { base.MinimumSize = value; adjustSize(); }
		}

		/// <summary>
		/// Disposes the sound level, the PTZ position and zoom, the digital zoom and the graphic
		/// pane created in the constructor. The frame and top control come from callers and are not
		/// disposed here.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (disposing)
			{
				SoundLevel.Dispose();
				_videoFramePtzPosition.Dispose();
				_videoFramePtzZoom.Dispose();
				_digitalZoom.Dispose();
				_graphicPane.Dispose();
			}
		}

		#endregion

		#endregion

		#region privates

		#region PreviewSizeChanging

		private void previewControl_SizeChanged(object sender, EventArgs e)
		{
			updatePreviewSize();
		}

		private void updatePreviewSize()
		{
			PreviewSizeChanged.Call(this);
		}

		#endregion

		/// <summary>
		/// The ratio is updated first, so the control is resized before PreviewSizeChanged
		/// listeners read PreviewSize.
		/// </summary>
		private void preview_ratioChanged(object sender, EventArgs e)
		{
			updateAspectRatio();
			updatePreviewSize();
		}

		private void updateAspectRatio()
		{
			// Without video data the previous ratio is kept.
			if (_previewControl?.VideoData != null)
			{
				VideoAspectRatio = _previewControl.GetAspectRatio(false);
			}
		}

		private void adjustSize()
		{
			// PreferredSize passes an empty size to GetPreferredSize, so the result is bounded
			// only by MinimumSize and MaximumSize, then fitted to the ratio.
			Size = PreferredSize;
		}

		private Size getPreviewControlPreferredSize(Size proposedSize)
		{
			// An unbounded size is returned as is, since there is nothing to fit to the ratio.
			return proposedSize == LayoutUtils.MaxSize ? proposedSize : VideoHelper.CorrectVideoSize(proposedSize, _videoAspectRatio);
		}

		private Size applySizeConstraints(Size proposedSize)
		{
			return LayoutUtils.UnionSizes(LayoutUtils.IntersectSizes(proposedSize, MaximumSize), MinimumSize);
		}

		private void digitalZoomSlider_ZoomChangeRequested(object sender, DataEventArgs<float> e)
		{
			if (!zoomOperationsAvailable())
				return;
			// Ignores a request for 0, or for the value the strategy is already heading to,
			// compared with FloatEqual at 2. No point is passed, so the single-argument
			// ExecuteZoom is used.
			if (e.Data.FloatEqual(0f, 2) ||
				_previewControl.ZoomStrategy.FinalZoomValue.FloatEqual(e.Data, 2))
				return;

			executeZoom(e.Data, null);
		}

		private void digitalZoomSlider_DefaultZoomRequested(object sender, EventArgs e)
		{
			if (!zoomOperationsAvailable())
				return;

			// Point.Empty still takes the point overload, so (0,0) is converted to root
			// coordinates.
			executeZoom(1f, Point.Empty);
		}

		private void zoomStrategy_VideoBoundsChanged(object sender, EventArgs e)
		{
			if (!zoomOperationsAvailable())
			{
				return;
			}

			// Mirrors the strategy's current, possibly animating, value on the slider and
			// repositions the top control's primitives when it is an IPrimitiveView.
			_digitalZoom.CurrentZoomValue = _previewControl.ZoomStrategy.CurrentZoomValue;
			updateLocationsOfPrimitives();
		}

		private void viewMouseWheelProcess(MouseEventArgs e)
		{
			if (!zoomOperationsAvailable())
				return;

			// Only the sign of Delta is used, so each wheel event moves one whole step, however
			// large the delta.
			var sensitivity = 1d;
			zoomToNext(e.Delta > 0, e.Location, sensitivity);
		}

		private bool zoomOperationsAvailable()
		{
			return _isDigitalZoomEnabled &&
				_previewControl != null &&
				_previewControl.IsContentReceived &&
				_previewControl.IsVisible &&
				_previewControl.ZoomStrategy != null;
		}

		/// <summary>
		/// Steps are taken from FinalZoomValue, the target of any running animation. For example,
		/// with final 2 and current 1.5 the animation is rising (+1); a wheel-down picks the
		/// previous step, say 1.5, giving −1. The signs differ, so the animation is stopped and no
		/// new zoom starts: reversing the wheel halts rather than reverses.
		/// </summary>
		private void zoomToNext(bool toNextStep, Point? mousePoint, double sensitivity)
		{
			var changing = (float)(sensitivity * (toNextStep ? 1 : -1));

			IUniversalZoomStrategy zoomStrategy = _previewControl.ZoomStrategy;

			var currentChangingSign = Math.Sign(zoomStrategy.FinalZoomValue - zoomStrategy.CurrentZoomValue);

			var zoomStep = changing > 0 ?
				_digitalZoom.GetNextZoomStep(zoomStrategy.FinalZoomValue) :
				_digitalZoom.GetPreviousZoomStep(zoomStrategy.FinalZoomValue);
			var newChangingSign = Math.Sign(zoomStep - zoomStrategy.FinalZoomValue);

			if (currentChangingSign != 0 && newChangingSign != 0 && currentChangingSign != newChangingSign)
			{
				zoomStrategy.StopAnimation();
				return;
			}

			// With sensitivity 1 this yields the step itself. Smaller sensitivities scale the move
			// from the current value, e.g. current 1, step 2 and sensitivity 0.5 give 1.5.
			zoomStep = zoomStrategy.CurrentZoomValue + (zoomStep - zoomStrategy.CurrentZoomValue) * Math.Abs(changing);

			executeZoom(zoomStep, mousePoint);
		}

		private void executeZoom(float zoomValue, Point? zoomPoint)
		{
			if (zoomPoint != null)
			{
				// Passes the client point together with the same point converted to root
				// coordinates.
				_previewControl.ZoomStrategy.ExecuteZoom(zoomValue, zoomPoint, _previewControl.ClientPointToRoot(zoomPoint.Value));
			}
			else
			{
				_previewControl.ZoomStrategy.ExecuteZoom(zoomValue);
			}
		}

		private void executeDrag(Point newLocation, Point oldLocation)
		{
			_previewControl.ZoomStrategy.ExecuteDrag(newLocation, oldLocation);
		}

		private void updateLocationsOfPrimitives()
		{
			var zoomablePrimitivesView = _topControl as IPrimitiveView;
			zoomablePrimitivesView?.UpdateLocationsOfPrimitives();
		}

		#region MouseCommands

		private void previewControl_MouseMove(object sender, MouseEventArgs e)
		{
			if (!zoomOperationsAvailable())
				return;

			// Pans only while zoomed, but always records the location, so the next drag delta is
			// measured from the latest position.
			if (_isZoomDragButtonPressed)
			{
				if (_previewControl.ZoomStrategy.IsZoomed())
				{
					executeDrag(e.Location, _lastMouseLocation);
				}
				_lastMouseLocation = e.Location;
			}
		}

		private void previewControl_MouseUp(object sender, MouseEventArgs e)
		{
			if (!zoomOperationsAvailable())
				return;

			// The drag flag is cleared on every button release, zoomed or not.
			stopMouseDrag();
		}

		private void previewControl_MouseDown(object sender, MouseEventArgs e)
		{
			// Only a middle press, or a left press with Ctrl held, starts a drag; any other press
			// clears a drag in progress.
			if (!zoomOperationsAvailable() || !isMouseArgsZoomMatch(e))
			{
				stopMouseDrag();
				return;
			}
			_isZoomDragButtonPressed = true;
			_lastMouseLocation = e.Location;
		}

		private void topControl_BeforeMouseEvent(object sender, CancelDataEventArgs<ChainedMouseEventArgs> e)
		{
			// While zoomed, sets Cancel on zoom-drag gestures the top control is about to handle,
			// unless they are already Trapped.
			if (!zoomOperationsAvailable() || !_previewControl.ZoomStrategy.IsZoomed() || e.Data.Trapped)
				return;

			if (isMouseArgsZoomMatch(e.Data))
				e.Cancel = true;
		}

		private bool isMouseArgsZoomMatch(MouseEventArgs e)
		{
			return e.Button == MouseButtons.Middle ||
				   e.Button == MouseButtons.Left && KeyboardHelper.IsControlKeyPressed;
		}

		private void previewControl_MouseWheel(object sender, ChainedMouseEventArgs e)
		{
			viewMouseWheelProcess(e);
		}

		private void previewControl_MouseLeave(object sender, EventArgs e)
		{
			// Leaving or entering the frame clears the drag, so a button released outside the
			// frame cannot leave panning stuck on.
			stopMouseDrag();
		}

		private void previewControl_MouseEnter(object sender, EventArgs e)
		{
			stopMouseDrag();
		}

		private void stopMouseDrag()
		{
			_isZoomDragButtonPressed = false;
			_lastMouseLocation = Point.Empty;
		}

		#endregion

		#region fields

		/// <summary>
		/// Null whenever no source is attached; every zoom handler checks it through
		/// zoomOperationsAvailable.
		/// </summary>
		private IVideoFrame _previewControl;

		private readonly ITimeBox _timeBox;

		private readonly IVideoFramePTZPosition _videoFramePtzPosition;
		private readonly IToggleButton _videoFramePtzControlsSwitcher;

		private readonly GraphicPane _graphicPane;

		private readonly IDigitalOnScreenZoom _digitalZoom;
		private readonly IVideoFramePTZZoom _videoFramePtzZoom;
		private ITopControlForDevicePreview _topControl;
		/// <summary>
		/// Starts at 4:3 and is replaced only when the frame has video data.
		/// </summary>
		private float _videoAspectRatio = 1.3333334f;
		private bool _isZoomDragButtonPressed;
		/// <summary>
		/// Point.Empty whenever no drag is in progress.
		/// </summary>
		private Point _lastMouseLocation;
		private readonly SpringLayout _previewLayout;
		/// <summary>
		/// Fixed at construction; SetPreviewSource and removePreviewControl both branch on it to
		/// subscribe and unsubscribe symmetrically.
		/// </summary>
		private readonly bool _isDigitalZoomEnabled;

		#endregion
		#endregion
	}
}

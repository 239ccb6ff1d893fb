/*
 * Shows one camera's video as a selectable tile that is sized to the video's aspect ratio and can
 * carry a checkbox and a favourite star. The injected video frame becomes a child pinned to the
 * tile's top-right corner. CalcSize resizes it whenever the tile resizes, and again on the next
 * rendered frame while no texture is available. Checkbox changes and star clicks are re-raised as
 * this tile's events, and the checkbox also writes its state back into the camera info.
 * Video-frame resizes are reported together with the camera's viewport id, and Dispose detaches
 * the handlers that the constructor and the VideoData setter attach.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Norvivio.Bl.Security;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.Thumbnail;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.CameraSelector;
using CheckBox = DRAREREX.Framework.UI.GraphicControls.UniversalControls.CheckBox;
using FontParams = DRAREREX.Framework.UI.Utility.FontParams;
namespace DRAREREX.System.Video.Controls.CameraSelector
{
	public class CameraThumbnail : Thumbnail, ICameraThumbnail
	{
		public const string VIDEO_FRAME_SKIN_ID = "{ABC6BB22-963F-4eb4-BFA0-2D81FFDD73F0}";
		public const string CONNECTION_BROKEN_LOGO_IMAGE_BOX_SKIN_ID = "{76D6F88E-36FE-4941-B6BC-FA96F4EA9449}";

		public const string NO_CONTENT_LOGO_CONTROL_NAME = "No content logo";
		public const string CONNECTION_BROKEN_CONTROL_NAME = "Connection broken logo";

		#region Fields

		private readonly ICameraInfo _cameraInfo;

		/// <summary>
		/// Always created, but added to Controls and wired only when the constructor's check flag
		/// is set; otherwise TextLabel shows the caption.
		/// </summary>
		private readonly CheckBox _checkBox = new CheckBox("Button.CheckBox", (FontParams)null);

		/// <summary>
		/// Exposed to subclasses, which can override CalcSize to size it differently.
		/// </summary>
		protected readonly IVideoFrame VideoFrame;

		#endregion Fields

		#region Events

		public event DataEventHandler<(bool, CancelEventArgs)> CheckedChanging;

		public event EventHandler CheckedChanged;

		#endregion Events

		#region Properties

		public IVideoData VideoData
		{
			// Reads straight through to the frame, so the old value in the setter is whatever the
			// frame currently holds.
			get { return VideoFrame.VideoData; }
			set
			{
				// Both handlers are detached from the old data, including the one-shot frame-time
				// handler that GetCurrentAspectRatio may have armed, so a replaced source no
				// longer triggers resizing of this tile.
				if (VideoData != null)
				{
					VideoData.ActualVideoSourceSizeChanged -= videoData_ActualVideoSourceSizeChanged;
					VideoData.LastRenderedFrameTimeChanged -= videoData_LastRenderedFrameTimeChanged;
				}

				VideoFrame.VideoData = value;

				if (value != null)
				{
					value.ActualVideoSourceSizeChanged += videoData_ActualVideoSourceSizeChanged;
					// Called for its side effect: if the new data has no texture yet, it arms the
					// one-shot frame-time handler so the tile resizes once video arrives. The
					// returned ratio is discarded.
					GetCurrentAspectRatio();
				}
			}
		}
		#endregion Properties

		#region Constructor

		public CameraThumbnail(string skinId, IUIControlsFactory factory, IVideoFrame videoFrame, ICameraInfo cameraInfo,
			IImageButtonRenderer renderer, string caption, bool check = false, bool? favorite = null)
			: base(skinId, factory, caption, renderer, string.Empty)
		{
			_cameraInfo = cameraInfo.ArgumentNotNull(nameof(cameraInfo));
			VideoFrame = videoFrame.ArgumentNotNull(nameof(videoFrame));
			// Assigns the frame's own data through the setter only to attach the handlers to it.
			// It must follow the VideoFrame assignment because the getter reads VideoFrame.
			VideoData = VideoFrame.VideoData;
			SizeChanged += this_SizeChanged;
			VideoFrame.SizeChanged += videoFrame_SizeChanged;
			VideoFrame.IsVideoSourceLinked = true;
			VideoFrame.IsEnabled = false;
			// Privacy video is shown only to users with power-user feature access on the main
			// domain; for everyone else it is set to Hide.
			VideoFrame.AllowShowPrivacyVideo = SecurityPermissionChecker.CheckFeatureAccessForMainDomain(EFeatureAccess.Feature_PowerUser)
				? PrivacyVideoShowing.Show
				: PrivacyVideoShowing.Hide;

			Controls.Add(VideoFrame);
			// Keeps the video beneath the checkbox, caption and star that are placed over or next
			// to it.
			Controls.SendToBack(VideoFrame);
			// Assumes the base Thumbnail uses a SpringLayout; any other layout makes this cast
			// throw.
			var layout = (SpringLayout)Layout;
			// Only the top and right edges are pinned; the frame's width and height come from
			// CalcSize.
			layout.SetConstraint(Edge.Top, VideoFrame, 0, Edge.Top, this);
			layout.SetConstraint(Edge.Right, VideoFrame, 0, Edge.Right, this);

			// In check mode the checkbox takes the caption text and the camera's stored checked
			// state, sits directly under the video's left edge and replaces the text label.
			if (check)
			{
				_checkBox.Text = Text;
				_checkBox.ZOrder = 1;
				_checkBox.IsChecked = _cameraInfo.Checked;
				_checkBox.CheckedChanging += checkBox_CheckedChanging;
				_checkBox.CheckedChanged += checkBox_CheckedChanged;
				layout.SetConstraint(Edge.Top, _checkBox, 0, Edge.Bottom, VideoFrame);
				layout.SetConstraint(Edge.Left, _checkBox, 0, Edge.Left, VideoFrame);
				TextLabel.IsVisible = false;
				Controls.Add(_checkBox);
			}

			// A non-null flag shows the star at the video's top-left corner and sets its toggle
			// state. With null the star is not created here.
			if (favorite.HasValue)
			{
				layout.SetConstraint(Edge.Top, FavoriteButton, 0, Edge.Top, VideoFrame);
				layout.SetConstraint(Edge.Left, FavoriteButton, 0, Edge.Left, VideoFrame);

				IsFavoriteButtonVisible = true;
				IsFavoriteButtonToggleOn = favorite.Value;
			}

			IsFocusable = false;
		}

		#endregion Constructor

		#region Public members

		public override void Dispose()
		{
			SizeChanged -= this_SizeChanged;
			VideoFrame.SizeChanged -= videoFrame_SizeChanged;
			// Going through the setter detaches both video-data handlers and clears the frame's
			// data before base disposal.
			VideoData = null;

			base.Dispose();
		}


		public ICameraInfo CameraInfo
		{
			get { return _cameraInfo; }
		}

		/// <summary>
		/// Gives the size of the video area, not of the whole tile, so it follows each resize done
		/// by CalcSize.
		/// </summary>
		public Size ViewportSize
		{
			get { return VideoFrame.Size; }
		}
		#endregion Public members

		#region ICameraThumbnail Members

		public event EventHandler<ViewportSizeChangedEventArgs> ViewportSizeChanged;

		#endregion ICameraThumbnail Members

		#region Favourite star

		// Declared nowhere else (133's Thumbnail keeps only the star's skin ids): a toggle button, hidden until the
		// constructor is given a favourite flag, whose clicks are reported as this tile's.
		public event EventHandler FavoriteButtonClicked;

		private IToggleButton _favoriteButton;

		protected IToggleButton FavoriteButton
		{
			get
			{
				// Created lazily and hidden, and added to Controls on first access, so merely
				// reading this property puts the star into the tile.
				if (_favoriteButton == null)
				{
					_favoriteButton = ControlsFactory.CreateSimpleToggleButton(FAVORITE_BUTTON_SKIN_ID);
					_favoriteButton.IsVisible = false;
					_favoriteButton.Click += (sender, e) => CallHelper.Call(FavoriteButtonClicked, this);
					Controls.Add(_favoriteButton);
				}
				return _favoriteButton;
			}
		}

		protected bool IsFavoriteButtonVisible
		{
			get { return FavoriteButton.IsVisible; }
			set { FavoriteButton.IsVisible = value; }
		}

		protected bool IsFavoriteButtonToggleOn
		{
			get { return FavoriteButton.IsToggleOn; }
			set { FavoriteButton.IsToggleOn = value; }
		}

		#endregion Favourite star

		public void SetConnectionBrokenState(bool isConnectionBroken)
		{
			VideoFrame.IsConnectionBroken = isConnectionBroken;
		}

		public void ProcessContentUpdate()
		{
			VideoFrame.ProcessContentUpdate();
		}

		#region Private members

		private void checkBox_CheckedChanging(object sender, DataEventArgs<(bool, CancelEventArgs)> e)
		{
			// The same CancelEventArgs object reaches this tile's subscribers, so any Cancel they
			// set is seen by the checkbox that raised it.
			CallHelper.Call(CheckedChanging, this, e.Data);
		}

		private void checkBox_CheckedChanged(object sender, EventArgs e)
		{
			// The camera info is updated before CheckedChanged is raised, so subscribers already
			// read the new state from CameraInfo.
			_cameraInfo.Checked = _checkBox.IsChecked;
			CallHelper.Call(CheckedChanged, this);
		}

		private void this_SizeChanged(object sender, EventArgs e)
		{
			CalcSize();
		}

		/// <summary>
		/// Offers the video the tile's client width and the height left after the caption row, then
		/// lets VideoHelper fit that box to the current aspect ratio. For example, a tile 150
		/// pixels high with a 20-pixel label and a 10-pixel vertical margin offers 120 pixels.
		/// </summary>
		protected virtual void CalcSize()
		{
			// There is nothing to fit while either dimension is zero.
			if (Size.Width == 0 || Size.Height == 0)
				return;

			// A tile too short for the caption row leaves the frame at its previous size.
			int height = Size.Height - TextLabel.Height - SimpleButtonStyle.TextMargin.Vertical;
			if (height <= 0)
				return;

			VideoFrame.Size = VideoHelper.CorrectVideoSize(new Size(ClientSize.Width, height), GetCurrentAspectRatio());
		}

		protected float GetCurrentAspectRatio()
		{
			// Falls back to 16:9 (about 1.778) when there is no data, no texture or an empty
			// texture; otherwise it takes the ratio of the texture's source size.
			if (VideoData?.Texture?.IsEmpty ?? true)
			{
				// The handler is removed before it is added, so repeated calls keep one subscription.
				if (VideoData != null)
				{
					VideoData.LastRenderedFrameTimeChanged -= videoData_LastRenderedFrameTimeChanged;
					VideoData.LastRenderedFrameTimeChanged += videoData_LastRenderedFrameTimeChanged;
				}
				// The fallback holds until a frame renders; the armed handler then calls CalcSize
				// again to pick up the real ratio.
				return 16f / 9f;
			}

			return VideoHelper.GetAspectRatio(VideoFrame.VideoData.Texture.VideoSourceSize);
		}

		/// <summary>
		/// One-shot: the handler detaches itself first, and CalcSize re-arms it through
		/// GetCurrentAspectRatio only if the texture is still empty.
		/// </summary>
		private void videoData_LastRenderedFrameTimeChanged(object sender, EventArgs e)
		{
			((IVideoData)sender).LastRenderedFrameTimeChanged -= videoData_LastRenderedFrameTimeChanged;
			CalcSize();
		}

		private void videoData_ActualVideoSourceSizeChanged(object sender, EventArgs e)
		{
			// Only marks the layout for recomputation; the frame is not resized here.
			InvalidateLayout();
		}

		private void videoFrame_SizeChanged(object sender, EventArgs e)
		{
			// Sends the new video size together with the camera's viewport id, so listeners can
			// match the size to their viewport.
			CallHelper.Call(ViewportSizeChanged, this, new ViewportSizeChangedEventArgs(_cameraInfo.ViewportId, VideoFrame.Size));
		}

		#endregion Private members
	}
}

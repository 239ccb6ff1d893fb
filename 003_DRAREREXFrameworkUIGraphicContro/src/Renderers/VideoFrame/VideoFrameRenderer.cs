using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Norvivio.Bl.Security;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.Renderer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer;
using DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.VideoFrame.VideoDrawer;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark.Primitive.Renderer;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Utility;
using OpenTK.Graphics.OpenGL;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.VideoFrame
{
	public class VideoFrameRenderer : GraphicControlRenderer, IVideoFrameRenderer
	{
		private readonly List<string> _overlayKeys = new List<string>();

		private IVideoFilter _activeFilter;
		private ShaderProgram _activeProgram;
		/// <summary>
		/// Created lazily from the first frame passed to Draw and reused for all later frames.
		/// </summary>
		private IPrivacyMaskRendererManager _privacyMaskRendererManager;
		private readonly IWatermarkRenderer _watermarkRenderer;
		private readonly IFastSearchMaskRenderer _searchMaskRenderer;
		/// <summary>
		/// Snapshot shown instead of live video while the frame is frozen or shows its last frame.
		/// It is copied from the current texture or loaded from _rememberedFrame, and
		/// _freezeDetectorTrackingObjects holds the tracking objects cloned at the same moment.
		/// </summary>
		private ITexture _freezeTexture;
        private ICollection<IDetectorTrackingObject> _freezeDetectorTrackingObjects;
		private Bitmap _rememberedFrame;
		private VideoFrameDetectorTrackingDrawer _detectorTrackingDrawer;
		private DetectorMetadataDrawer _metadataDrawer;
		private DetectorMetadataDrawParams _detectorMetadataDrawParams;
		private readonly bool _allowShowPrivacyVideo;
		private readonly PrivacyRestrictions _privacyRestrictions;
		private IVideoRenderer _videoRenderer;

		public VideoFrameRenderer(IVideoRenderer videoRenderer, IWatermarkRenderer watermarkRenderer)
		{
			VideoRenderer = videoRenderer;
			_watermarkRenderer = Guard.ArgumentNotNull(watermarkRenderer, "watermarkRenderer");
			_searchMaskRenderer = new FastSearchMaskRenderer();
			// Permission values are read once here and used by Draw to decide which tracking
			// objects must be kept for masking.
			_allowShowPrivacyVideo = SecurityPermissionChecker.CheckFeatureAccessForMainDomain(EFeatureAccess.AllowShowPrimaryStream);
			_privacyRestrictions = SecurityPermissionChecker.PrivacyRestrictions;
		}

		public virtual void Draw(IVideoFrame videoFrame)
		{
			if (IsDisposed)
				return;

			Guard.ArgumentNotNull(videoFrame, "videoFrame");
			if (videoFrame.VideoData == null)
				return;

		    // When Tracks is non-empty, only objects that must be masked or whose detector name is
		    // listed are kept; otherwise all results pass through. The result is null when
		    // DetectorTrackingResult is null.
		    var trackingObjects = !videoFrame.Tracks.IsNullOrEmpty()
		                              ? videoFrame.DetectorTrackingResult?.Where(
		                                                                         tr => tr.ShouldBeMasked(_allowShowPrivacyVideo, _privacyRestrictions)
		                                                                               || videoFrame.Tracks.Contains(tr.Detector.Name))
		                                          .ToList()
		                              : videoFrame.DetectorTrackingResult;

			checkStyle(videoFrame, trackingObjects);

			if (_privacyMaskRendererManager == null)
			    _privacyMaskRendererManager = new PrivacyMaskRendererManager(videoFrame);
			Rectangle drawingArea = videoFrame.DrawingArea.GetVideoRectangle();
		    // The background is drawn outside the rotation, so it always fills the unrotated
		    // rectangle.
		    drawVideoBackground(videoFrame, drawingArea);
			// Video and every overlay drawn in draw share one rotation transform, so the overlays
			// stay aligned with the rotated picture.
			rotateAndDraw(videoFrame, () => draw(videoFrame, drawingArea, trackingObjects));

			// In time-compressor mode the timestamps replace the tracking drawing that draw skips.
			// They are drawn unrotated, and the drawer receives the angle instead.
			if (videoFrame.VideoData.TimeCompressorMode)
				drawTimestamps(videoFrame, trackingObjects);

			// Watermark and fast-search mask are drawn last, so they sit on top and are not
			// rotated.
			drawWatermark(videoFrame, drawingArea);
			drawFastSearch(videoFrame, drawingArea);
		}

		public virtual void DrawNc(IVideoFrame videoFrame)
		{
		}

		#region Properties

		public IVideoRenderer VideoRenderer
		{
			get { return _videoRenderer; }
			set
			{
				(_videoRenderer as IDisposable)?.Dispose();
				_videoRenderer = Guard.ArgumentNotNull(value, "videoRenderer");
			}
		}

		#endregion
		public override void Dispose()
		{
			// Repeated calls do nothing once the renderer is disposed.
			if (IsDisposed)
				return;

			if (_activeFilter != null)
			{
				_activeProgram?.Dispose();
				_activeProgram = null;
				_activeFilter = null;
			}
			(_freezeTexture as IDisposable)?.Dispose();
			_rememberedFrame?.Dispose();

		    (_videoRenderer as IDisposable)?.Dispose();
			_detectorTrackingDrawer?.Dispose();
			_metadataDrawer?.Dispose();
			(_privacyMaskRendererManager as IDisposable)?.Dispose();

			base.Dispose();
		}

		public Bitmap GetFrozenOrCurrentImage(IVideoFrame videoFrame)
		{
			// The frozen snapshot is used when present, and the image is rotated by the video's
			// angle with black filling the uncovered corners.
			return VideoHelper.RotateImage(_freezeTexture != null
						? (Image)_freezeTexture.GetTextureImage()
						: (Image)videoFrame.VideoData.CurrentTexture.GetTextureImage(),
					videoFrame.VideoData.RotationAngle, Color.Black);
		}

		public void SetFrozenImage(Bitmap rememberedFrame)
		{
			_rememberedFrame?.Dispose();
			_rememberedFrame = rememberedFrame;
		}

		private void draw(IVideoFrame frame, Rectangle drawingArea,
                          ICollection<IDetectorTrackingObject> trackingObjects)
		{
			if (shouldShowFreezeTexture(frame))
			{
                // An opaque white current colour keeps an earlier GL colour from tinting the
                // texture.
                GL.Color4(1f, 1f, 1f, 1f);
				_freezeTexture.Draw(drawingArea);
				// Overlays use the objects captured at freeze time, so their boxes match the
				// frozen picture.
				trackingObjects = _freezeDetectorTrackingObjects;
			}
			else
			{
				// shader should be applied only to a real image
				if (_activeFilter != null)
				{
					_activeProgram.Enable();
					_activeProgram.SetLocalParameter(0, _activeFilter.ParameterList);
					Size textureSize = frame.VideoData.CurrentTexture.TextureSize;
					// Parameter 1 is the texel size: for a 640x480 texture it is 0.0015625 by
					// about 0.00208. The empty check avoids dividing by zero.
					if (!textureSize.IsEmpty)
						_activeProgram.SetLocalParameter(1, 1d/textureSize.Width, 1d/textureSize.Height, 0d, 0d);
				}
				
				drawVideo(frame);

				// Disabling the program keeps the filter off the overlays drawn next. With no
				// filter the program is null and nothing happens.
				_activeProgram?.Disable();
			}

			if (!frame.IsDetectorVisualsRenderingDisabled)
				if (frame.VideoData.ShowDetectorsParams || frame.ShowVideoMetadata)
				{
                    // Texturing is switched off so the metadata is drawn in plain colour, and it
                    // is switched back on for the texture draws that follow.
                    GL.Disable(EnableCap.Texture2D);
					drawVideoMetadata(frame);
                    GL.Enable(EnableCap.Texture2D);
				}

			// Skipped in time-compressor mode, where Draw draws timestamps for these objects
			// instead.
			if (trackingObjects != null && !frame.VideoData.TimeCompressorMode)
			{
				bool facesOnly = !SecurityPermissionChecker.CheckAccessAllowShowFaces();
				bool showTrackingObjects = frame.ShowTrackingObjects || frame.ExportMaskingActive;
				// && binds before ||, so this is (!showTrackingObjects && facesOnly) ||
				// ShowOnlyFaces. For example, hidden tracking without face permission gives true.
				bool showMaskObjects = !showTrackingObjects && facesOnly || frame.ShowOnlyFaces;
				// Argument order matters: frame.ShowMaskObjects fills the showMaskObjects
				// parameter, and the local showMaskObjects fills the last parameter, facesOnly.
				drawDetectorTracking(frame, _freezeTexture, trackingObjects, showTrackingObjects, frame.ShowMaskObjects, showMaskObjects);
			}

			drawLPRCollection(frame);
			
			// The mask is drawn over whichever texture is on screen, frozen or live, and is
			// skipped in panomorph mode.
			if (frame.AllowShowPrivacyVideo == PrivacyVideoShowing.BeMasked && !frame.Panomorph.IsPanomorphModeActive)
				getMetadataDrawer(frame, frame.Style)
				    .DrawPrivacyMaskIfNeeded(frame, shouldShowFreezeTexture(frame) ? _freezeTexture : frame.VideoData.CurrentTexture, _privacyMaskRendererManager.GetRenderer());

		    if (frame.OverlayTextSettings?.Texts.Any() == true && frame.IsOverlayTextEnabled && !frame.Panomorph.IsPanomorphModeActive)
		        drawOverlayText(frame);
		}

		/// <summary>
		/// Copies the style values into _detectorMetadataDrawParams, which is kept so
		/// isMetaDataDrawParamsChanged can compare later styles with it.
		/// </summary>
		private void createMetadataDrawer(IVideoFrame videoFrame, IVideoFrameStyle videoFrameStyle)
		{
			_detectorMetadataDrawParams = new DetectorMetadataDrawParams
			{
				LineDashMask = videoFrameStyle.DetectorLineDashMask,
				LineWidth = videoFrameStyle.DetectorLineWidth,
				MaskColor = videoFrameStyle.MetadataMaskColor,
				InclusionZoneLineColor = videoFrameStyle.InclusionZoneLineColor,
				InclusionZoneLineSecondaryColor = videoFrameStyle.InclusionZoneLineSecondaryColor,
				IgnoreZoneLineColor = videoFrameStyle.IgnoreZoneLineColor,
				IgnoreZoneLineSecondaryColor = videoFrameStyle.IgnoreZoneLineSecondaryColor,
				InsideColor = videoFrameStyle.InsideColor

			};
			_metadataDrawer = new DetectorMetadataDrawer(videoFrame.DrawingArea, _detectorMetadataDrawParams);
		}

		private DetectorMetadataDrawer getMetadataDrawer(IVideoFrame videoFrame, IVideoFrameStyle videoFrameStyle)
		{
			// DrawingArea is compared by reference, so a new instance with equal values still
			// forces a rebuild.
			if (_metadataDrawer == null || !ReferenceEquals(_metadataDrawer.DrawingArea, videoFrame.DrawingArea) ||
				isMetaDataDrawParamsChanged(videoFrameStyle))
			{
				_metadataDrawer?.Dispose();
				createMetadataDrawer(videoFrame, videoFrameStyle);
			}
			return _metadataDrawer;
		}

		private bool isMetaDataDrawParamsChanged(IVideoFrameStyle videoFrameStyle)
		{
			if (_detectorMetadataDrawParams == null)
				return true;
			
			// Only dash mask, line width and mask colour are compared. A change to the zone or
			// inside colours alone does not rebuild the drawer.
			return _detectorMetadataDrawParams.LineDashMask != videoFrameStyle.DetectorLineDashMask ||
			       _detectorMetadataDrawParams.LineWidth != videoFrameStyle.DetectorLineWidth ||
			       _detectorMetadataDrawParams.MaskColor != videoFrameStyle.MetadataMaskColor;
		}

		private bool shouldShowFreezeTexture(IVideoFrame videoFrame)
		{
			return _freezeTexture != null && (videoFrame.IsVideoFrozen || videoFrame.ShowLastFrame);
		}

		private VideoFrameDetectorTrackingDrawer getTrackingDrawer(IVideoFrame videoFrame)
		{
			// Rebuilt only when the DrawingArea instance changes. The style's detector image
			// settings are taken when the drawer is created and are not rechecked.
			if (_detectorTrackingDrawer == null || !ReferenceEquals(_detectorTrackingDrawer.DrawingArea, videoFrame.DrawingArea))
			{
				_detectorTrackingDrawer?.Dispose();
				_detectorTrackingDrawer = new VideoFrameDetectorTrackingDrawer(videoFrame.DrawingArea, videoFrame.Style.DetectorObjectWidthImage, videoFrame.Style.DetectorObjectHeightImage,
				                                                               videoFrame.Style.DetectorObjectColorImage, videoFrame.Style.DetectorObjectLifetimeImage);
			}
			return _detectorTrackingDrawer;
		}

		public Rectangle? GetObjectRect(IVideoFrame videoFrame, IDetectorTrackingObject trackingObject)
		{
			// Hit-testing goes through the same cached drawer as drawing, so the rectangles match
			// what is on screen.
			VideoFrameDetectorTrackingDrawer drawer = getTrackingDrawer(videoFrame);
			return drawer.GetObjectRect(trackingObject);
		}

		public Rectangle GetObjectLabel(IVideoFrame videoFrame, Rectangle objectRect)
		{
			VideoFrameDetectorTrackingDrawer drawer = getTrackingDrawer(videoFrame);
			return drawer.GetObjectLabel(objectRect);
		}
        
		public void DropOverlayTextures()
		{
			_overlayKeys.ForEach(key => TextureManager.Remove(key));
			_overlayKeys.Clear();
		}

		private void drawFastSearch(IVideoFrame videoFrame, Rectangle drawingArea)
		{
			_searchMaskRenderer.Draw(videoFrame, drawingArea);
		}
		
        private void drawTimestamps(IVideoFrame videoFrame, ICollection<IDetectorTrackingObject> trackingObjects)
		{
			if (trackingObjects == null)
				return;

			VideoFrameDetectorTrackingDrawer drawer = getTrackingDrawer(videoFrame);
			drawer.DrawTimestamps(trackingObjects, videoFrame.RotationAngle);
		}

		private void drawWatermark(IVideoFrame videoFrame, Rectangle drawingArea)
		{
			_watermarkRenderer.Draw(drawingArea, videoFrame.VideoData.CameraAdapter.Watermark);
		}

		private void drawDetectorTracking(IVideoFrame videoFrame, ITexture freezeTexture, ICollection<IDetectorTrackingObject> trackingResults,
                                          bool showTrackingObjects, bool showMaskObjects, bool facesOnly)
		{
			VideoFrameDetectorTrackingDrawer drawer = getTrackingDrawer(videoFrame);
			drawer.Draw(videoFrame, freezeTexture, trackingResults, showTrackingObjects, showMaskObjects, videoFrame.ShowTrackingParams, facesOnly,
						videoFrame.AllowShowPrivacyVideo, videoFrame.ExportMaskingActive, videoFrame.UnmaskedTracks, _privacyMaskRendererManager.GetRenderer());
		}

		private void drawVideoMetadata(IVideoFrame videoFrame)
		{ 
		    getMetadataDrawer(videoFrame, videoFrame.Style)
		        .DrawDetectorMetadata(videoFrame.VideoData.Metadata, _privacyMaskRendererManager.GetRenderer());
		}

		private void drawLPRCollection(IVideoFrame videoFrame)
		{
			TimeSpan diff = videoFrame.VideoData.TimelineTrackFlagTime - videoFrame.VideoData.LastRenderedFrameTime;
			// 50000000/10 is 5,000,000 ticks, i.e. 0.5 s. The collection is drawn only when the
			// flag time is strictly within ±0.5 s of the last rendered frame: 10.3 s against 10.0
			// s draws, 10.6 s does not.
			if (diff > new TimeSpan(-50000000/10) && diff < new TimeSpan(50000000/10))
			    getMetadataDrawer(videoFrame, videoFrame.Style)
			        .DrawLprCollection(videoFrame.VideoData.Metadata.LprCollection);
		}

        private void drawOverlayText(IVideoFrame videoFrame)
		{
		    DetectorMetadataDrawer drawer = getMetadataDrawer(videoFrame, videoFrame.Style);
		    // Rectangles whose texture cannot be found are skipped.
		    videoFrame.OverlayTextRectangles
		              .ForEach(textRectangle =>
		                       {
								   if (TryGetTexture(textRectangle.Key, out ITexture texture))
							        drawer.DrawOverlayText(textRectangle.Value, texture);
		                       });
		}

		private void checkStyle(IVideoFrame videoFrame, ICollection<IDetectorTrackingObject> trackingObjects)
		{
			// Filters are compared by reference. On a change the old program is disposed, and a
			// new one is compiled if the frame has a filter.
			if (_activeFilter != videoFrame.Filter)
			{
					if (_activeFilter != null)
					{
						_activeFilter = null;
						_activeProgram?.Dispose();
						_activeProgram = null;
					}
					if (videoFrame.Filter != null)
					{
						_activeFilter = videoFrame.Filter;
						_activeProgram = new ShaderProgram(_activeFilter.Program);
					}
				}
			if (videoFrame.OverlayTextSettings != null)
			{
                // Textures are rebuilt when the number of texts differs from the stored keys or
                // the frame reports a size change. The flag is cleared here so the rebuild happens
                // once.
                if (videoFrame.OverlayTextSettings.Texts.Count != _overlayKeys.Count || videoFrame.IsOverlayTextSizeChanged)
                {
                    videoFrame.IsOverlayTextSizeChanged = false;
                    DropOverlayTextures();
                    ITexture txt = videoFrame.VideoData.CurrentTexture;
                    videoFrame.RecalculateOverlayTextRectangles();
                    videoFrame.OverlayTextSettings.Texts.ForEach(text =>
                                                                 {
                                                                     if (!TryGetTexture(text.Key, out ITexture tex))
                                                                     {
	                                                                     tex = CreateTextureByName(text.Key, true);
                                                                         // New text textures take the target and sizes of the
                                                                         // current video texture.
                                                                         tex.Setup(txt.TextureTarget, txt.OriginalImageSize, txt.TextureSize,
                                                                                   false);
                                                                         Color textColor = videoFrame.OverlayTextSettings.Colors[text.Key];
                                                                         Rectangle textRectangle = videoFrame.OverlayTextRectangles[text.Key];
                                                                         // Font size is the rectangle height times the theme
                                                                         // coefficient, rounded, and at least 1: height 20
                                                                         // with 0.8 gives 16, and height 1 with 0.3 gives 0,
                                                                         // which becomes 1.
                                                                         ThemeFont font =
                                                                             FontFactory.MakeShortSpaceThemeFont(Math.Max(
                                                                                 (int) Math.Round(textRectangle.Height *
                                                                                                  FontFactory.CurrentTheme
                                                                                                      .TextSizeLocalizationCoefficient),
                                                                                 1));

                                                                         Size textSize = TextureManager.MeasureText(text.Value, font);

                                                                         using (IBitmapWrapper bitmap = TextureManager.CreateTextImage(text.Value, textSize, font, textColor))
                                                                         {
	                                                                         tex.LoadImage(bitmap);
	                                                                         // The name is recorded so DropOverlayTextures can
	                                                                         // remove this texture later.
	                                                                         _overlayKeys.Add(tex.Name);
                                                                         }
                                                                     }
                                                                 });
                }
			}

			// The snapshot is taken once, when freezing starts, together with clones of the
			// tracking objects at that moment.
			if (videoFrame.IsVideoFrozen && _freezeTexture == null)
			{
                _freezeTexture = TextureManager.Copy(videoFrame.VideoData.CurrentTexture);
				(_freezeTexture as IVideoTexture)?.CaptureTexture(nameof(VideoFrameRenderer));
                _freezeDetectorTrackingObjects = null;
                if (trackingObjects != null)
                    _freezeDetectorTrackingObjects = trackingObjects.Select(o => o.Clone()).ToList();
			}

			if (_rememberedFrame != null && _freezeTexture == null)
			{
                // A remembered frame is loaded only when no snapshot exists, and it has no
                // tracking objects.
                _freezeTexture = CreateTexture();
                _freezeDetectorTrackingObjects = null;
                _freezeTexture.LoadImage(_rememberedFrame);
			}

		    // The snapshot is released once the video is no longer frozen and no remembered frame
		    // is held. ShowLastFrame does not keep it alive.
		    if (_freezeTexture != null && !videoFrame.IsVideoFrozen && _rememberedFrame == null)
			{
				_freezeTexture.Dispose();
				_freezeTexture = null;
				_freezeDetectorTrackingObjects = null;
			}
		}

		private void drawVideo(IVideoFrame frame)
		{
			drawVideo(frame.DrawingArea.GetVideoRectangle(), frame.VideoData, frame.BackgroundAlpha);
		}

		private void rotateAndDraw(IVideoFrame frame, Action action)
		{
			// Panomorph mode suppresses rotation even when an angle is set.
			bool rotate = frame.RotationAngle != 0 && !frame.Panomorph.IsPanomorphModeActive;

			if (rotate)
			{
                GL.PushMatrix();

				Rectangle rect = frame.DrawingArea.GetVideoRectangle();
				PointF center = new PointF((rect.Left + rect.Right) / 2f, (rect.Top + rect.Bottom) / 2f);

                // GL applies these to vertices in reverse order: move the centre to the origin,
                // scale, rotate, then move back. The scale maps the rectangle to the size it had
                // before rotation, so the rotated picture fits.
                GL.Translate(center.X, center.Y, 0);
                GL.Rotate(frame.RotationAngle, 0.0f, 0.0f, 1.0f);

				SizeF size = VideoHelper.CalcSizeBeforeRotate(rect.Size, frame.RotationAngle);
                GL.Scale(size.Width / rect.Width, size.Height / rect.Height, 1.0f);
                GL.Translate(center.X * -1, center.Y * -1, 0);
			}

			action();

			// Pop restores the matrix pushed above, so later drawing is unrotated.
			if (rotate)
                GL.PopMatrix();
		}

		private void drawVideo(Rectangle videoRectangle, IVideoData videoData, byte alpha)
		{
			_videoRenderer.DrawVideo(videoRectangle, videoData, alpha);
		}

		private void drawVideoBackground(IVideoFrame videoFrame, Rectangle videoRectangle)
		{
			// An empty video rectangle falls back to the whole client rectangle.
			if (videoRectangle.IsEmpty)
				videoRectangle = videoFrame.ClientRectangle;
			_videoRenderer.DrawVideoBackground(videoRectangle, videoFrame.BackgroundAlpha);
		}
	}
}

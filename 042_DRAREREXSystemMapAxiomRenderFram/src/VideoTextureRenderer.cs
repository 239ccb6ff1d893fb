/*
 * Copies video frames from an IVideoData source into a manually created Axiom texture of its own
 * material. Every scene FrameStarted event calls update. When the source has a new, non-empty
 * frame and the renderer is enabled, the frame is copied. An FBO render pass is used where
 * available, otherwise a readback through system memory. A change of source size recreates the
 * texture and raises VideoSizeChanged. The first real frame after a source change raises
 * ContentReceived.
 */
using System;
using System.Drawing;
using Axiom.Graphics;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.GraphicControls.OpenGL;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Map.Contracts;
using OpenTK.Graphics.OpenGL;
using TextureTarget = OpenTK.Graphics.OpenGL.TextureTarget;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
	internal class VideoTextureRenderer : Axiom.Core.DisposableObject, IVideoTextureRenderer
	{
		#region Constants

		private const float DEFAULT_VIDEO_TRANSPARENCY = 0.8f;
		/// <summary>
		/// Fallback texture size when the source reports no positive size.
		/// </summary>
		private static readonly Size _defaultVideoSize = new Size(1, 1);

		#endregion

		#region Fields

		#region -----------{Injections}----------------

		private IVideoData _videoData;
		private readonly IMapScene _scene;


		#endregion


		#region -----------{GL Resources}--------------

		private Axiom.Core.Texture _texture;
		private int _fboHandle;
		private uint _textureId;
		/// <summary>
		/// Null means no frame copied since the current source was set; also compared with the
		/// source's frame time to detect new frames.
		/// </summary>
		private DateTime? _lastRenderedFrameTime;
		private float _transparency = DEFAULT_VIDEO_TRANSPARENCY;
		private readonly TextureTarget _textureTarget;


		#endregion


		#endregion

		public VideoTextureRenderer(IMapScene scene, IVideoData videoData)
		{
			_scene = Guard.ArgumentNotNull(scene, nameof(scene));
			// VideoData must be set before createMaterial, because createTexture reads the source
			// size.
			VideoData = videoData;
			_textureTarget = TextureTarget.Texture2D;
			createMaterial();

			_scene.FrameStarted += scene_FrameStarted;
		}

		public bool IsContentReceived => _lastRenderedFrameTime != null;
		public string MaterialName { get; private set; }

		public IVideoData VideoData
		{
			get { return _videoData; }
			set
			{
				Guard.ArgumentNotNull(value, nameof(VideoData));

				// Assigning the same source does nothing; a new source clears the frame time and
				// resets the zoom to the whole frame (0,0)-(1,1).
				if (_videoData == value)
				{
					return;
				}

				_videoData = value;

				_lastRenderedFrameTime = null;
				ZoomedAreaBounds = RectangleF.FromLTRB(0, 0, 1, 1);
			}
		}

		public float Transparency
		{
			get { return _transparency; }
			set
			{
				// Only a real change pushes the alpha to the material.
				if (!MathHelper.FloatEqual(_transparency, value))
				{
					_transparency = value;
					setTextureTransparency();
				}
			}
		}

		public RectangleF ZoomedAreaBounds { get; set; }
		public Size VideoSize { get; private set; }
		public bool IsValidVideoSize => tryGetVideoSourceSize(out _);
		public bool IsEnabled { get; set; }

		private void setTextureTransparency()
		{
			MaterialManager.Instance.SetTextureAlpha(MaterialName, Transparency);
		}

		public event EventHandler VideoSizeChanged;
		public event EventHandler ContentReceived;

		#region Texture/Material creation

		private void createTexture()
		{
			tryGetVideoSourceSize(out var videoSize);
			VideoSize = videoSize;

			// The texture is named after the material and sized to the source, or 1x1 if the
			// source has no size yet.
			_texture = Axiom.Core.TextureManager.Instance.CreateManual(
				MaterialName, VideoSize,
				TextureUsage.DynamicWriteOnlyDiscardable);
			_texture.IsUniqueForEntity = true;

			// The GL texture name is kept so the FBO path can attach it directly.
			_textureId = Convert.ToUInt32(_texture["id"]);

			setTextureTransparency();
		}

		private void createMaterial()
		{
			MaterialName = MaterialManager.Instance
			                              .CreateMaterial(TextureFiltering.Anisotropic, (string)null, false);

			createTexture();
		}

		#endregion

		#region Texture/Material update

		private bool needUpdate()
		{
			// A frame is copied only if the renderer is enabled, the source frame time differs
			// from the last copied one and the source texture is not empty.
			return IsEnabled
			       && _lastRenderedFrameTime != _videoData.LastRenderedFrameTime
			       && !_videoData.Texture.IsEmpty;
		}

		private void update()
		{
			if (!needUpdate())
			{
				return;
			}

			// Call VideoSizeChanged event in case of video texture size change

			var isVideoSizeChanged = updateTextureContent();

			if (isVideoSizeChanged)
			{
				CallHelper.Call(this, VideoSizeChanged);
			}

			OnTextureUpdated(isVideoSizeChanged);
		}

		protected virtual void OnTextureUpdated(bool isVideoSizeChanged)
		{
			// Do nothing by default.
		}

		private bool updateTextureContent()
		{
			// Marks the first copy after a reset, or after a MinValue time. ContentReceived fires
			// only once the new time is not MinValue: null then T fires; MinValue then MinValue
			// waits; a later T fires.
			var isContentReceived = !_lastRenderedFrameTime.HasValue
			                        || _lastRenderedFrameTime == DateTime.MinValue;

			_lastRenderedFrameTime = _videoData.LastRenderedFrameTime;

			tryGetVideoSourceSize(out var videoSize);

			var isVideoSizeChanged = false;

			// A size change destroys and rebuilds the texture before copying, so the frame is
			// drawn into a texture of matching size.
			if (VideoSize != videoSize)
			{
				recreateTexture();
				isVideoSizeChanged = true;
			}

			copyVideoTexture();

			if (isContentReceived && _lastRenderedFrameTime != DateTime.MinValue)
			{
				CallHelper.Call(this, ContentReceived);
			}

			return isVideoSizeChanged;
		}

		private void copyVideoTexture()
		{
			if (OpenGlCapabilitiesChecker.IsFboExtensionAvailable())
			{
				copyVideoTextureUsingFbo();
				return;
			}

			copyVideoTextureUsingSystemMemory();
		}

		private void copyVideoTextureUsingSystemMemory()
		{
			var sourceVideoSize = _videoData.Texture.TextureSize;
			// A zero-sized source has nothing to read back.
			if (sourceVideoSize.Width == 0 || sourceVideoSize.Height == 0)
			{
				return;
			}

			GL.BindTexture(_videoData.Texture.TextureTarget, _videoData.Texture.Id);

			// Buffer holds 4 bytes per pixel, read back as BGRA; a 640x480 frame takes 1,228,800
			// bytes.
			var recipientData = new byte[Axiom.Media.PixelUtil.GetMemorySize(sourceVideoSize.Width,
				sourceVideoSize.Height, 1, Axiom.Media.PixelFormat.A8R8G8B8)];

			GL.GetTexImage(_videoData.Texture.TextureTarget, 0,
				OpenTK.Graphics.OpenGL.PixelFormat.Bgra,
				PixelType.UnsignedByte, recipientData);

			var wrappedData = Axiom.CrossPlatform.BufferBase.Wrap(recipientData);

			var sourcePixelBox = new Axiom.Media.PixelBox(sourceVideoSize.Width,
				sourceVideoSize.Height, 1, Axiom.Media.PixelFormat.A8R8G8B8, wrappedData);

			_texture.GetBuffer(0, 0).BlitFromMemory(sourcePixelBox);
		}

		private void copyVideoTextureUsingFbo()
		{
			// The framebuffer is created once, reused on later frames and deleted in dispose.
			if (_fboHandle == 0)
			{
				GL.Ext.GenFramebuffers(1, out _fboHandle);
			}

			GL.Ext.BindFramebuffer(FramebufferTarget.Framebuffer, _fboHandle);
			GL.Ext.FramebufferTexture2D(FramebufferTarget.Framebuffer,
				FramebufferAttachment.ColorAttachment0,
				_textureTarget, _textureId, 0);

			GL.DrawBuffer(DrawBufferMode.ColorAttachment0);

			// GL state is saved so the disabled tests, viewport and identity matrices do not
			// affect the rest of scene rendering.
			OpenGLHelper.SaveFullState();

			GL.Disable(EnableCap.AlphaTest);
			GL.Disable(EnableCap.DepthTest);
			GL.Disable(EnableCap.ScissorTest);
			GL.Disable(EnableCap.CullFace);

			GL.Viewport(0, 0, _texture.Width, _texture.Height);

			GL.MatrixMode(MatrixMode.Projection);
			GL.LoadIdentity();
			GL.MatrixMode(MatrixMode.Modelview);
			GL.LoadIdentity();
			GL.Color4(1.0f, 1.0f, 1.0f, 1.0f);

			// Draws the zoomed source region into all of clip space (-1..1), so that region fills
			// the target texture.
			_videoData.Texture.Draw(ZoomedAreaBounds, new RectangleF(-1, -1, 2, 2));

			OpenGLHelper.RestoreFullState();

			GL.BindTexture(_videoData.Texture.TextureTarget, 0);

			// Detaching the texture and binding framebuffer 0 sends later drawing back to the
			// default framebuffer.
			GL.Ext.FramebufferTexture2D(FramebufferTarget.Framebuffer,
				FramebufferAttachment.ColorAttachment0, _textureTarget,
				0, 0);
			GL.Ext.BindFramebuffer(FramebufferTarget.Framebuffer, 0);

			// Drawing into level 0 does not update the lower mip levels, so they are rebuilt when
			// the texture uses AutoMipMap.
			if (_texture.Usage.HasFlag(TextureUsage.AutoMipMap))
			{
				GL.BindTexture(_textureTarget, _textureId);
				GL.Ext.GenerateMipmap(GenerateMipmapTarget.Texture2D);
				GL.BindTexture(_textureTarget, 0);
			}
		}

		private void recreateTexture()
		{
			MaterialExtensions.DestroyTexture(MaterialName, true);
			createTexture();
		}

		private bool tryGetVideoSourceSize(out Size videoSize)
		{
			// Reads the size from CurrentTexture; a zero or negative dimension gives the 1x1
			// fallback and false.
			videoSize = _videoData.CurrentTexture.OriginalImageSize;

			if (videoSize.Width > 0 && videoSize.Height > 0)
			{
				return true;
			}

			videoSize = _defaultVideoSize;

			return false;
		}

		#endregion

		private void scene_FrameStarted(object sender, FrameTimeEventArgs e)
		{
			update();
		}

		protected override void dispose(bool disposeManagedResources)
		{
			// The event subscription and material are released only for managed disposal; the
			// framebuffer is deleted in both cases.
			if (!IsDisposed)
			{
				if (disposeManagedResources)
				{
					if (_scene != null)
					{
						_scene.FrameStarted -= scene_FrameStarted;
					}

					MaterialExtensions.DestroyMaterial(MaterialName);
					_videoData = null;
				}

				if (_fboHandle != 0)
				{
					GL.Ext.DeleteFramebuffers(1, ref _fboHandle);
				}
			}

			base.dispose(disposeManagedResources);
		}
	}
}

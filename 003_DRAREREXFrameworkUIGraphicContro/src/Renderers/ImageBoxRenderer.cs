/*
 * Draws an image box with OpenGL. A Texture set from outside is drawn straight into the client
 * rectangle on every call. Otherwise the Image resource is turned into a texture, and its drawing
 * is recorded in a display list that later calls replay. InvalidateImageCache and RemoveImageCache
 * make the next Draw rebuild that list. Dispose deletes the list and disposes the owned texture.
 */
using System;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using OpenTK.Graphics.OpenGL;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers
{   
    /// <summary>
    /// OpenGl render for image box control. Contains texture, third-party component to work with OpenGl.
    /// </summary>
    public class ImageBoxRenderer : GraphicControlRenderer, IImageBoxRenderer
    {
        #region Fields
        
        /// <summary>
        /// This list id and cached size are separate from the private ones GraphicControlRenderer
        /// keeps for the background; -1 means no list has been generated yet.
        /// </summary>
        private int _glListId;
        private Size _glListCachedSize;
        private bool _shouldUpdateCallList = true;
        private ITexture _texture;
        #endregion

        #region Properties
        
        /// <summary>
        /// Texture draws image.
        /// </summary>
        public ITexture Texture
        {
            get { return _texture;}
            // The renderer owns the texture: replacing it disposes the previous one, assigning the
            // same instance does nothing, and assigning null disposes the current one.
            set
            {
                if (_texture == value)
                {
                    return;
                }

                _texture?.Dispose();
                _texture = value;
            }
        }

        public global::System.Collections.Generic.IEnumerable<IDetectorTrackingObject> TrackingObjects { get; set; }

        public IPrivacyMaskSettings PrivacyMaskSettings { get; set; }
        
        public String Watermark { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public ImageBoxRenderer()
        {
            _glListId = -1;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Draws the given image box.
        /// </summary>
        /// <param name="imageBox">Image box to draw.</param>
        public virtual void Draw(IImageBox imageBox)
        {
            if (IsDisposed)
            {
                return;
            }

            Guard.ArgumentNotNull(imageBox, "imageBox");

            // Nothing is drawn when the client area has zero width or height, or when neither an
            // Image nor a Texture is available.
            if (LayoutUtils.IsZeroWidthOrHeight(imageBox.ClientRectangle) || (imageBox.Image == null && _texture == null))
            {
                return;
            }

            // White with the control's alpha, so textures keep their colors and only their
            // transparency changes; an Alpha of 51 gives 0.2.
            GL.Color4(1f, 1f, 1f, imageBox.Alpha / 255.0f);

            // A set Texture takes precedence over Image and bypasses the display list entirely.
            if (_texture != null)
            {
                _texture.Draw(imageBox.ClientRectangle);
                drawWatermarkIfNeed(imageBox.Bounds);
                return;
            }

            if (_glListId == -1)
                _glListId = GL.GenLists(1);

            // The recorded list is replayed only if nothing invalidated it, the client size
            // matches the size it was built for, and TryCallList succeeds; otherwise the list is
            // rebuilt.
            if (!_shouldUpdateCallList &&
                _glListCachedSize.Equals(imageBox.ClientSize) &&
                OpenGLHelper.TryCallList(_glListId))
                return;

            var fit = imageBox.ImageLayout == ImageLayoutType.Tile;
            var texture = CreateTextureFromResource(imageBox.Image, fit);

            GL.NewList(_glListId, ListMode.Compile);

            if (imageBox.ImageLayout == ImageLayoutType.Tile)
            {
                texture.DrawTiled(imageBox.ClientRectangle);
                drawWatermarkIfNeed(imageBox.Bounds);
            }
            else
            {
                // Any exception from layout or drawing is swallowed, so EndList still runs and the
                // list is marked current.
                try
                {
                    var imageSize = (ResourceManager.ContainResource(imageBox.Image)) ? ResourceManager.GetResourceSize(imageBox.Image) : texture.OriginalImageSize;
                    var rect = LayoutUtils.CalculateImageRectangle(imageBox.ClientRectangle, imageSize, imageBox.ImageLayout, imageBox.Fit);
                    texture.Draw(rect);
                    drawWatermarkIfNeed(rect);
                }
                catch
                {
                }
            }

            GL.EndList();

            // The list is now reused until an invalidation or a ClientSize change; the watermark
            // is drawn only during this rebuild.
            _shouldUpdateCallList = false;
            _glListCachedSize = imageBox.ClientSize;
        }

        /// <summary>
        /// Removes the cached texture for this image and invalidates the list, so the next Draw
        /// creates a fresh texture from the resource.
        /// </summary>
        public void RemoveImageCache(IImageBox imageBox)
        {
            TextureManager.Remove(imageBox.Image);
            InvalidateImageCache();
        }

        /// <summary>
        /// Release used resources.
        /// </summary>
        public override void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }

            OpenGLHelper.DeleteCallList(_glListId);
            _glListId = -1;

            Texture = null;

            base.Dispose();
        }

        /// <summary>
        /// Invalidates cached image texture (needs to force reload the image)
        /// </summary>
        public void InvalidateImageCache()
        {
            _shouldUpdateCallList = true;
        }
        #endregion

        /// <summary>
        /// Nothing is drawn for a null or empty Watermark. A negative X or Y is moved to 0, and the
        /// matching width or height is recomputed from the original bounds.
        /// </summary>
        private void drawWatermarkIfNeed(Rectangle bounds)
        {
            if (!Watermark.IsNullOrEmpty())
            {
                var wmBounds = new Rectangle(bounds.Location, bounds.Size);
                if (wmBounds.Location.X < 0)
                {
                    wmBounds.Width = bounds.Width - bounds.X;
                    wmBounds.X = 0;
                }
                if (wmBounds.Location.Y < 0)
                {
                    wmBounds.Height = bounds.Height - bounds.Y;
                    wmBounds.Y = 0;
                }
                OpenGL.Renderers.VideoFrame.WatermarkRenderer.Instance.Draw(wmBounds, Watermark);
            }
        }
    }
}

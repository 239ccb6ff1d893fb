/*
 * Renders an SVG resource as a bitmap in an image box. One LoadImage overload rasterizes at the
 * current client size, wraps the bitmap under a key unique to this instance, and sets the result
 * as Texture. It also keeps the name and color so a resize rasterizes again at the new size. The
 * other overload rasterizes at a given size, copies the bitmap and hands it to the base LoadImage
 * as the Image key; it also clears the stored name, so resizing does not reload it. Failures in
 * the first overload are logged and clear the wrapper, Image and Texture, and Dispose does the
 * same before base disposal.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility.Dependency;

namespace DRAREREX.Framework.UI.GraphicControls.ImageBox
{
    /// <summary>
    /// Image box for rendering SVG.
    /// </summary>
    public class SvgImageBox : ImageBox, ISvgImageBox
    {
        /// <summary>
        /// A GUID in N format, appended to every key so two boxes showing the same SVG at the same
        /// size and color still get distinct keys.
        /// </summary>
        private readonly string _uniqueId;
        private string _resourceName;
        /// <summary>
        /// Kept so OnSizeChanged can rasterize again with the same fill.
        /// </summary>
        private Color? _svgColor;
        /// <summary>
        /// Owned by this control and disposed in clearResources.
        /// </summary>
        private Contracts.IBitmapWrapper _currentBitmapWrapper;

        /// <summary>
        /// Internal constructor.
        /// </summary>
        /// <param name="skinId">Skin identifier</param>
        /// <param name="renderer">Renderer</param>
        /// <param name="layerFactory">Layer factory</param>
        [GraphicControlConstructor("{0A4EC149-282E-4BC3-9068-8757D524DB2E}")]
        public SvgImageBox([NotNull][GraphicControlResource] string skinId, [NotNull][GraphicControlDependency] IImageBoxRenderer renderer, [NotNull] IGraphicControlLayerFactory layerFactory)
            : base(skinId, renderer, layerFactory)
        {
            _uniqueId = Guid.NewGuid().ToString("N");
        }

        /// <param name="resourceName">SVG resource name</param>
        /// <param name="color">Use this color to fill <see cref="ImageBox.Image"/></param>
        public void LoadImage(string resourceName, Color? color = null)
        {
            // A null or empty name returns at once and leaves the current image in place.
            if (resourceName.IsNullOrEmpty()) { return; }

            try
            {
                // Client size drives the rasterization; for example, a 24x24 client area requests
                // a 24x24 bitmap.
                var size = ClientSize;
                var bitmapWrapper = ResourceManager.GetSvgResource(size.Width, size.Height, resourceName, color);
                if (bitmapWrapper != null && !bitmapWrapper.IsEmpty)
                {
                    var uniqueKey = getUniqueKey(resourceName, size, color);
                    _currentBitmapWrapper = new BitmapWrapper(uniqueKey, bitmapWrapper.Bitmap); // We should not wrap existing BitmapWrapper, as it will be shared between widgets with this icon and may be disposed.

                    var newTexture = TextureManager.CreateFromImage(_currentBitmapWrapper, false);
                    if (newTexture != null && !newTexture.IsEmpty)
                    {
                        // Name and color are recorded only on success. After a failure they keep
                        // their earlier values, so the next resize retries the last name that
                        // loaded.
                        _svgColor = color;
                        _resourceName = resourceName;
                        Texture = newTexture; 
                    }
                    else
                    {
                        Log.Warn($"Failed to create texture for SVG resource: {resourceName}");
                        clearResources();
                    }
                }
                else
                {
                    Log.Warn($"Failed to get SVG resource: {resourceName}, size: {size}");
                    clearResources();
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and swallowed, and the box is left with no image or
                // texture.
                Log.Error(ex, $"Error loading SVG icon: {resourceName}");
                clearResources();
            }
        }

        /// <param name="resourceName">SVG resource name</param>
        /// <param name="size">The size of the <see cref="ImageBox.Image"/></param>
        /// <param name="color">Use this color to fill <see cref="ImageBox.Image"/></param>
        public void LoadImage(string resourceName, Size size, Color? color = null)
        {
            if (resourceName.IsNullOrEmpty()) { return; }

            // This overload has no try block, so exceptions from the resource lookup reach the
            // caller.
            var bitmapWrapper = ResourceManager.GetSvgResource(size.Width, size.Height, resourceName, color);

            if (bitmapWrapper == null || bitmapWrapper.IsEmpty)
            {
                Log.Warn($"Failed to get SVG resource: {resourceName}, size: {size}");
                // Unlike the client-size overload, a failure here leaves the current image and
                // texture untouched.
                return;
            }

            // Clearing the name stops OnSizeChanged from reloading at client size, so the given
            // size is kept.
            _resourceName = null;
            // A copy of the bitmap goes to the base LoadImage, which registers it under the key
            // and marks this box as owner of that image.
            LoadImage(new Bitmap(bitmapWrapper.Bitmap), getUniqueKey(resourceName, size, color));
        }

        private string getUniqueKey(string resourceName, Size size, Color? color)
        {
            // Example: "icon" at 16x16 with no color gives "icon_16x16_0_" plus the GUID; a color
            // whose ARGB value is 0 gives the same key as no color.
            return $"{resourceName}_{size.Width}x{size.Height}_{color?.ToArgb() ?? 0}_{_uniqueId}";
        }

        public override void Dispose()
        {
            // Repeated calls return here, so resources are cleared only once.
            if (IsDisposed)
            {
                return;
            }

            clearResources();
            
            base.Dispose();
        }

        protected override void OnSizeChanged()
        {
            base.OnSizeChanged();
            // Only SVGs loaded through the client-size overload are reloaded here; the
            // explicit-size overload clears _resourceName.
            if (!_resourceName.IsNullOrEmpty())
            {
                LoadImage(_resourceName, _svgColor);
            }
        }

        private void clearResources()
        {
            _currentBitmapWrapper?.Dispose();
            _currentBitmapWrapper = null;
            Image = null;
            // Setting Texture to null also requests a redraw through the base setter.
            Texture = null;
        }
    }
}

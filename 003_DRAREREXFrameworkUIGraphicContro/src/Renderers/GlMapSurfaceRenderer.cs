/*
 * Keeps one texture per map layer and fills the textures with tile images from the surface's map
 * provider. A raster map rebuilds every texture on each call: it creates one texture per tile,
 * sized to that tile's image, and copies whole images. A geo map keeps textures the size of the
 * surface and recreates them only when that size changes. It also matches their count to
 * LayerCount and copies each tile's visible part into the tile's VisibleBounds. On both paths the
 * nth image of a tile goes to the nth texture in _layers, and fill errors are logged, not thrown.
 */
namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers
{
    using DRAREREX.BusinessLayer.Contracts.Map;
    using DRAREREX.Framework.UI.Component;
    using DRAREREX.Framework.UI.Contracts;
    using DRAREREX.Framework.UI.Contracts.Map;
    using DRAREREX.Framework.Utility;

    using global::System;
    using global::System.Collections.Generic;
    using global::System.Drawing;
    using global::System.Linq;

    /// <summary>
    /// Определяет класс, предоставляющий функционал для работы с рендерером картографического слоя.
    /// </summary>
    public class GlMapSurfaceRenderer : BaseGraphicRenderer, IMapSurfaceRenderer
    {
        #region Fields

        /// <summary>
        /// Textures in layer order; index n receives the nth image of each tile, and each texture's
        /// name is what Layers returns.
        /// </summary>
        private readonly List<ITexture> _layers;

        /// <summary>
        /// On the geo path this is the surface size of the current textures. On the raster path it
        /// is combined with each tile size through MathHelper.Max.
        /// </summary>
        private Size _lastTextureSize;
        #endregion

        #region Init

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="GlMapSurfaceRenderer"/>.
        /// </summary>
        public GlMapSurfaceRenderer()
        {
            _layers = new List<ITexture>();
        }

        #endregion

        /// <summary>
        /// Возвращает список текстур слоев.
        /// </summary>
        public IEnumerable<string> Layers => _layers.Select(layer => layer.Name);

        #region Methods

        /// <summary>
        /// Создает текстуру слоя из растра за один вызов.
        /// </summary>
        public void RenderToTexture(IMapSurface mapSurface)
        {
            // Geo and raster maps follow different texture life cycles, so only one path runs per
            // call.
            if (mapSurface.IsGeoMap)
            {
                renderGeoMap(mapSurface);
                return;
            }

            renderRasterMap(mapSurface);
        }

        private void renderRasterMap(IMapSurface mapSurface)
        {
            // All previous textures are removed first, so a null provider leaves the renderer with
            // no layers.
            destroyLayers();

            if (mapSurface.MapProvider == null)
            {
                return;
            }

            // Materialized once because the tiles are iterated twice, first to create textures and
            // then to fill them.
            var tiles = mapSurface.MapProvider.SurfaceTiles.ToList();
            foreach (var tile in tiles)
            {
                // One texture per tile, sized to that tile's image, even for tiles the fill loop
                // later skips.
                createLayer(tile.ImageSize);
                _lastTextureSize = MathHelper.Max(_lastTextureSize, tile.ImageSize);
            }

            // Each texture is cleared over its own original size before anything is filled in.
            cleanLayers();

            foreach (ITile tile in tiles)
            {
                // Tiles with a zero-width or zero-height image rectangle, or with empty visible
                // bounds, are not filled.
                if (tile.ImageRect.Height == 0 || tile.ImageRect.Width == 0 || tile.VisibleBounds.IsEmpty)
                {
                    continue;
                }

                int layerNumber = 0;
                foreach (var tileImage in tile.Layers)
                {
                    // At most LayerCount images are used per tile: with LayerCount 2, a tile's
                    // third image is logged and ignored.
                    if (layerNumber > mapSurface.LayerCount - 1)
                    {
                        Log.Error("A tile contains more layers than specified by map provider.");
                        break;
                    }

                    try
                    {
                        // If there are fewer textures than this index, the list lookup throws, and
                        // the catch below logs the error and moves on to the next image.
                        var tileImageLayer = _layers[layerNumber];
                        // The whole tile image is copied to the same rectangle at the texture
                        // origin.
                        var tileImageRect = new Rectangle(new Point(), tile.ImageSize);
                        tileImageLayer.Fill(new BitmapWrapper(tileImage.Image, true), tileImageRect, tileImageRect);
                    }
                    catch (Exception exc)
                    {
                        Log.Error(exc, "Cannot fill texture. Invalid tile data.");
                    }

                    layerNumber++;
                }
            }
        }

        private void renderGeoMap(IMapSurface mapSurface)
        {
            // A zero width or height, or a missing provider, draws nothing and leaves the existing
            // textures untouched.
            if (!isValidMapSurfaceSize(mapSurface.Size) || mapSurface.MapProvider == null)
            {
                return;
            }

            // On a size change the new size is stored and every texture is destroyed, so
            // checkLayers recreates them at the new size.
            if (isMapSurfaceSizeChanged(mapSurface.Size))
            {
                _lastTextureSize = mapSurface.Size;
                destroyLayers();
            }

            // Adds or removes textures to match LayerCount; when the size has not changed, the
            // existing textures are reused.
            checkLayers(mapSurface.LayerCount, mapSurface.Size);
            // Every texture is cleared over the full surface area on each call before tiles are
            // written.
            cleanLayers(mapSurface.Size);

            var tiles = mapSurface.MapProvider.SurfaceTiles.ToList();
            foreach (ITile tile in tiles)
            {
                if (tile.ImageRect.Height == 0 || tile.ImageRect.Width == 0 || tile.VisibleBounds.IsEmpty)
                {
                    continue;
                }

                int layerNumber = 0;
                foreach (var tileImage in tile.Layers)
                {
                    if (layerNumber > mapSurface.LayerCount - 1)
                    {
                        Log.Error("A tile contains more layers than specified by map provider.");
                        break;
                    }

                    try
                    {
                        var srcRect = tile.ImageRect;
                        var imageToFill = tileImage.Image;

                        // When the image rectangle covers only part of the bitmap, the bitmap is
                        // cropped and srcRect is reset to the cropped image at the origin.
                        cropPartiallyVisibleTileImage(ref srcRect, ref imageToFill);

                        var fillingLayer = _layers[layerNumber];
                        // The source is placed at the tile's VisibleBounds within the
                        // surface-sized texture.
                        fillingLayer.Fill(new BitmapWrapper(imageToFill, true), srcRect, tile.VisibleBounds);
                    }
                    catch (Exception exc)
                    {
                        Log.Error(exc, "Cannot fill texture. Invalid tile data.");
                    }

                    layerNumber++;
                }
            }
        }


        private bool isMapSurfaceSizeChanged(Size mapSurfaceSize)
        {
            return mapSurfaceSize.Width != _lastTextureSize.Width ||
                   mapSurfaceSize.Height != _lastTextureSize.Height;
        }

        private static bool isValidMapSurfaceSize(Size mapSurfaceSize)
        {
            return mapSurfaceSize.Width != 0 && mapSurfaceSize.Height != 0;
        }

        /// <summary>
        /// Crops only when srcRect differs in size from the bitmap. Example: a 256×256 bitmap with
        /// srcRect (0,128,256,128) becomes a 256×128 image, and srcRect becomes (0,0,256,128). If
        /// an OutOfMemoryException is raised, it is logged and both arguments keep their original
        /// values.
        /// </summary>
        private void cropPartiallyVisibleTileImage(ref Rectangle srcRect, ref Bitmap image)
        {
            if (srcRect.Width != image.Width || srcRect.Height != image.Height)
            {
                try
                {
                    // The region is cloned from a temporary copy, and the copy is disposed at the
                    // end of this block.
                    using (Bitmap clone = new Bitmap(image))
                    {
                        image = clone.Clone(srcRect, clone.PixelFormat);
                    }

                    srcRect = new Rectangle(0, 0, image.Width, image.Height);
                }
                catch (OutOfMemoryException ex)
                {
                    Log.Error(ex, $"CropVisibleImage: {ex.Message}");
                }
            }
        }

        /// <summary>
        /// Освобождает неуправляемые ресурсы.
        /// </summary>
        public override void Dispose()
        {
            // A second Dispose call does nothing.
            if (IsDisposed)
            {
                return;
            }

            destroyLayers();

            base.Dispose();
        }


        private void createLayer(Size textureSize)
        {
            // A fresh Guid gives each texture its own name in TextureManager.
            _layers.Add(TextureManager.CreateByName(Guid.NewGuid().ToString(), textureSize, false));
        }

        /// <summary>
        /// Проверяет кол-во слоев и при необходимости добавляет\удаляет их.
        /// </summary>
        /// <param name="requiredLayerCount">Необходимое кол-во слоев.</param>
        /// <param name="mapSurfaceSize">Размер области управления.</param>
        private void checkLayers(int requiredLayerCount, Size mapSurfaceSize)
        {
            // Surplus textures are removed from the end of the list, so the lower layer indices
            // keep their textures.
            while (_layers.Count > requiredLayerCount) // Remove layers
            {
                destroyLayer(_layers.Last());
            }

            while (_layers.Count < requiredLayerCount) // Add layers
            {
                createLayer(mapSurfaceSize);
            }
        }

        private void destroyLayers()
        {
            // Iterates over a copy, because destroyLayer removes items from _layers during the
            // loop.
            foreach (var layer in _layers.ToList())
            {
                destroyLayer(layer);
            }
        }

        private void destroyLayer(ITexture layer)
        {
            // The texture is released in the manager and then dropped from the list, so neither
            // holds a stale entry.
            TextureManager.Remove(layer);
            _layers.Remove(layer);
        }

        private void cleanLayers(Size mapSurfaceSize)
        {
            var rect = new Rectangle(new Point(), mapSurfaceSize);
            _layers.ForEach(layer => layer.Clear(rect));
        }

        /// <summary>
        /// Used by the raster path; each texture is cleared over its own size, while the geo
        /// overload uses the surface size for all of them.
        /// </summary>
        private void cleanLayers()
        {
            _layers.ForEach(layer => layer.Clear(new Rectangle(new Point(), layer.OriginalImageSize)));
        }

        #endregion
    }
}

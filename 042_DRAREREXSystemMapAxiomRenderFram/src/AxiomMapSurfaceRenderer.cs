/*
 * Composites a map surface's tiles into one Axiom material made of stacked dynamic textures, one
 * texture per map layer. The constructor builds the material with a 1×1 placeholder texture. Each
 * RenderToTexture call then resizes or rebuilds the layer textures to the surface size and layer
 * count, clears them to transparent, blits each tile image into the texture at its layer index,
 * and touches them. _layers and the material's first pass share one ordering: texture unit state i
 * belongs to _layers[i], and destroyLayer relies on this when it removes units by index. Layers
 * exposes only the material name to callers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Axiom.Core;
using Axiom.Graphics;
using Axiom.Media;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.Map;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.System.Map.Contracts;
using Rectangle = System.Drawing.Rectangle;
using Size = System.Drawing.Size;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    public class AxiomMapSurfaceRenderer : IMapSurfaceRenderer
    {
        public IEnumerable<String> Layers
        {
            // Callers get the single material that stacks all layer textures, not the textures
            // themselves; its name is a random GUID set in createMaterial.
            get { return new String[] { _material.Name }; }
        }

        private Material _material;
        /// <summary>
        /// Textures in the same order as the texture unit states of the material's pass 0; index 0
        /// is drawn without per-unit alpha blending, and later ones blend over it.
        /// </summary>
        private readonly List<Texture> _layers;
        /// <summary>
        /// Starts as 0×0, so the first valid surface always counts as a size change and drops the
        /// 1×1 placeholder texture.
        /// </summary>
        private Size _lastTextureSize;


        public AxiomMapSurfaceRenderer()
        {
            _layers = new List<Texture>();
            createMaterial();
        }


        public void RenderToTexture(IMapSurface mapSurface)
        {
            // A zero width or height returns before any texture is touched, so the previous
            // contents stay as they were.
            if (!isValidMapSurfaceSize(mapSurface.Size))
            {
                return;
            }
            if (isMapSurfaceSizeChanged(mapSurface.Size))
            {
                _lastTextureSize = mapSurface.Size;
                // Textures are created with a fixed size, so a new surface size means rebuilding
                // all of them, and checkLayers then recreates them at the new size. Example: going
                // from 512×256 to 640×480 with 2 layers destroys both textures and creates two
                // 640×480 ones.
                destroyLayers();
            }
            checkLayers(mapSurface.LayerCount, mapSurface.Size);
            // Every layer is cleared to transparent before drawing, so areas not covered by this
            // call's tiles keep nothing from the previous render.
            cleanLayers();

            var tiles = mapSurface.Tiles.ToList();
            foreach (ITile tile in tiles)
            {
                // A tile whose ImageRect has no area contributes nothing and is skipped before any
                // conversion.
                if (tile.ImageRect.Height == 0 || tile.ImageRect.Width == 0)
                {
                    continue;
                }
                int layerNumber = 0;
                foreach (ITileImage image in tile.Layers)
                {
                    // The n-th image of a tile goes to layer n; images beyond LayerCount are
                    // reported and the rest of this tile is dropped. With LayerCount 0 the first
                    // image already fails.
                    if (layerNumber > (mapSurface.LayerCount - 1))
                    {
                        Guard.LogAndFail("[{0}] A tile contains more layers than specified by map provider.", GetType().Name);
                        break;
                    }
                    try
                    {
                        var tileImageToRender = toAxiomImage(image);
                        // Если в ImageRect выбран не весь видимый участок картинки, то обрезать эту картинцк по ImageRect.
                        if (image.Width != tile.ImageRect.Width || image.Height != tile.ImageRect.Height)
                        {
                            tileImageToRender = Axiom.Media.Image.CropImage(tileImageToRender, (uint)tile.ImageRect.Left,
                                (uint)tile.ImageRect.Top,
                                tile.ImageRect.Width, tile.ImageRect.Height);
                        }
                        PixelBox pf = tileImageToRender.GetPixelBox();
                        Rectangle r = tile.VisibleBounds;
                        // The destination region in the layer texture is the tile's VisibleBounds;
                        // Front and Back are copied from the source pixel box because the textures
                        // are 2D.
                        var box = new BasicBox { Left = r.Left, Right = r.Right, Top = r.Top, Bottom = r.Bottom, Back = pf.Back, Front = pf.Front };
                        _layers[layerNumber].GetBuffer().BlitFromMemory(pf, box);                        
                    }
                    catch (Exception ex)
                    {
                        // A failing image is logged and skipped; layerNumber still advances below,
                        // so later images of the tile keep their own layer index.
                        Log.Error(ex, "[AxiomMapSurfaceRenderer]: Cannot fill texture. Invalid tile data.");
                    }
                    layerNumber++;
                }
            }
            touchLayers();
        }

        /// <summary>
        /// The map providers' tiles carry a decoded bitmap (095's TileImage); an Axiom tile image carries its own.
        /// </summary>
        private static Image toAxiomImage(ITileImage tileImage)
        {
            // Axiom tile images are used as they are; any other tile image is converted from its
            // bitmap below.
            if (tileImage is IAxiomTileImage axiomTileImage)
                return axiomTileImage.Image;
            var bitmap = tileImage.Image;
            // Locking with Format32bppArgb has GDI+ hand out 4 bytes per pixel whatever the
            // bitmap's own format, and these bytes are then read as A8R8G8B8.
            var data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), global::System.Drawing.Imaging.ImageLockMode.ReadOnly,
                global::System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            try
            {
                // The buffer holds Stride×Height bytes; for example, a 100×50 bitmap has a
                // 400-byte stride and gives 20,000 bytes.
                var bytes = new byte[data.Stride * data.Height];
                global::System.Runtime.InteropServices.Marshal.Copy(data.Scan0, bytes, 0, bytes.Length);
                return Image.FromDynamicImage(bytes, bitmap.Width, bitmap.Height, PixelFormat.A8R8G8B8);
            }
            finally
            {
                // Unlocking in finally releases the bitmap even if the copy or the image creation
                // throws.
                bitmap.UnlockBits(data);
            }
        }

        /// <summary>
        /// The layer textures are removed from TextureManager and released, then the material
        /// is destroyed.
        /// </summary>
        public void Dispose()
        {
            // Layers go first because destroyLayer still needs _material to remove their texture
            // unit states.
            destroyLayers();
            destroyMaterial();
        }

        private bool isMapSurfaceSizeChanged(Size mapSurfaceSize)
        {
            return mapSurfaceSize.Width != _lastTextureSize.Width || mapSurfaceSize.Height != _lastTextureSize.Height;
        }

        private static bool isValidMapSurfaceSize(Size mapSurfaceSize)
        {
            return mapSurfaceSize.Width != 0 && mapSurfaceSize.Height != 0;
        }

        private void cleanLayers()
        {
            foreach (Texture texture in _layers)
            {
                fillTransparentTexture(texture);
            }
        }

        private void touchLayers()
        {
            foreach (Texture texture in _layers)
            {
                texture.Touch();
            }
        }

        private void checkLayers(int requiredLayerCount, Size mapSurfaceSize)
        {
            // Surplus layers are removed from the end so the remaining textures keep their indexes
            // and their unit states; for example, going from 3 layers to 2 destroys only
            // _layers[2].
            while (_layers.Count > requiredLayerCount)
            {
                destroyLayer(_layers.Last());
            }
            while (_layers.Count < requiredLayerCount)
            {
                // New layers are appended at the given size; for example, going from 1 layer to 3
                // adds two textures and two unit states.
                createLayer(mapSurfaceSize);
            }
        }

        private void createLayer(Size size)
        {
            // Texture names must be unique in TextureManager, so each one gets a fresh GUID.
            // createTexture appends the texture to _layers before its unit state is created, which
            // keeps both lists in step.
            var textureName = Guid.NewGuid().ToString();
            createTexture(textureName, size);
            var pass = _material.GetTechnique(0).GetPass(0);
            createTextureUnitState(textureName, pass);
        }

        private void createMaterial()
        {
            var name = Guid.NewGuid().ToString();
            const int resSize = 1;
            // The material starts with one 1×1 texture so its pass has a texture unit from the
            // outset; that texture is also entered into _layers and is replaced on the first valid
            // render.
            createTexture(name, new Size(resSize, resSize));

            _material = Guard.ArgumentNotNull(MaterialManager.Instance.Create(name, "DefaultThemeResourceGroup") as Material, "material");
            var pass = _material.GetTechnique(0).GetPass(0);
            // Depth writes are off and the pass blends by alpha, so transparent parts of the
            // layers show what lies behind the surface.
            pass.DepthWrite = false;
            pass.SetSceneBlending(SceneBlendType.TransparentAlpha);
            createTextureUnitState(name, pass);
        }

        private void createTextureUnitState(string textureName, Pass pass)
        {
            var tus = pass.CreateTextureUnitState(textureName);

            // Clamp addressing keeps texture edges from wrapping onto the opposite side; trilinear
            // filtering with anisotropy 8 is set on every layer.
            tus.SetTextureAddressingMode(new UVWAddressing(TextureAddressing.Clamp));
            tus.SetTextureFiltering(TextureFiltering.Trilinear);
            tus.TextureAnisotropy = 8;

            // _layers already contains the new texture here, so the count is above 1 for every
            // layer after the first. Those units alpha-blend over the units below by their texture
            // alpha, while the first unit keeps the default operations.
            if (_layers.Count > 1)
            {
                tus.SetColorOperation(LayerBlendOperation.AlphaBlend);
                tus.SetAlphaOperation(LayerBlendOperationEx.BlendTextureAlpha);
            }
        }

        private void createTexture(string layerName, Size size)
        {
            // A manual 2D texture with mip count 0 and dynamic, write-only, discardable usage; it
            // is filled by blitting, not loaded from a file.
            var texture = TextureManager.Instance.CreateManual(
                layerName,
                "DefaultThemeResourceGroup",
                TextureType.TwoD,
                (int)(size.Width),
                (int)(size.Height),
                0,
                PixelFormat.A8B8G8R8,
                TextureUsage.DynamicWriteOnlyDiscardable);
            _layers.Add(texture);
        }

        private void destroyMaterial()
        {
            // After the first Dispose, _material is null and _layers is empty, so a second call
            // does nothing.
            if (_material != null)
            {
                MaterialManager.Instance.Remove(_material.Name);
                _material.Unload();
                _material.Dispose();
                _material = null;
            }
        }

        private void destroyLayers()
        {
            // Iterates a copy because destroyLayer removes entries from _layers.
            var layers = _layers.ToList();
            foreach (var layer in layers)
            {
                destroyLayer(layer);
            }
        }

        private void destroyLayer(Texture layer)
        {
            int index = _layers.IndexOf(layer);
            // Removes the unit at the texture's index in _layers, which hits the right unit only
            // because both lists are kept in the same order. The list entry is removed last, so
            // the index is read before it shifts.
            _material.GetTechnique(0).GetPass(0).RemoveTextureUnitState(index);
            TextureManager.Instance.Remove(layer);
            layer.Dispose();
            _layers.Remove(layer);
        }

        private static void fillTransparentTexture(Texture texture)
        {
            AxiomTextureExtensions.FillTransparent(texture);
        }
    }
}

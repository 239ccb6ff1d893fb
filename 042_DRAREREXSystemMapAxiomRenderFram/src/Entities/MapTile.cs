/*
 * Shows one map tile as a sprite whose material stacks one texture per tile layer, blending each
 * later layer over the earlier ones. The constructor builds the material and entity and leaves the
 * tile disabled. SetBounds later swaps in new tile bounds and recomputes position and size. At
 * image-plane level 0, the tile is mapped from map-surface pixels into plane coordinates. At
 * higher levels, it spans the whole plane. Transparency is written into the material as texture
 * alpha.
 */
using System;
using System.Drawing;
using System.Reactive.Disposables;

using Axiom.Core;
using Axiom.Graphics;
using Axiom.Media;
using Axiom.Math;

using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.Utility.Geometry;
using DRAREREX.System.Map.Contracts.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    internal class MapTile : SpriteBase, IMapTile
    {
        private string _material;
        private ITile _tile;
        private MapImagePlane _imagePlane;
        private float _transparency = 1;

        public MapTile(MapScene scene, ITile tile, MapImagePlane imagePlane) : base(scene)
        {
            TileName = tile.Name;
            // setTile must run first, because createMaterial and getSize read _tile. getSize also
            // needs _imagePlane, which is assigned just after.
            setTile(tile);
            _imagePlane = imagePlane;
            LocationOffset = new PointF(0, -1);
            createMaterial();
            CreateEntity(_material, getSize(), RenderQueueGroupID.One);
            IsEnabled = false;
        }

        public string TileName { get; private set; }

        public void SetBounds(ITile tile)
        {
            setTile(tile);
            // Position is recomputed before resizing, because both follow the new tile's visible
            // bounds at level 0.
            setLocalTransform();
            Resize(getSize(), raiseSizeChangedEvent: false);
        }

        private void setTile(ITile tile)
        {
            _tile = tile;
            TextureRectangle = _tile.ImageRect.Normalize(_tile.ImageSize);
        }

        private SizeF getSize()
        {
            // Above level 0, each tile covers the full image plane.
            if (_imagePlane.LevelIndex > 0)
            {
                return _imagePlane.Size;             
            }

            // The visible bounds are taken relative to the map surface and scaled to the plane.
            // For example, bounds covering a quarter of the surface width and half its height, on
            // a 100x50 plane, give 25x25.
            var rectangleF = _tile.VisibleBounds.Normalize(Scene.MapSurface.Size);
            return (SizeF)Vertex.MultiplyCoords((Vertex)_imagePlane.Size, (Vertex)rectangleF.Size);
        }

        public float Transparency
        {
            get { return _transparency; }
            set
            {
                if (_transparency != value)
                {
                    _transparency = value;
                    updateTransparency();;
                }
            }
        }

        private void createMaterial()
        {
            var materialPtr = MaterialManager.Instance.CreateMaterial();
            _material = materialPtr.Name;
            var pass = materialPtr.GetPass();
            // Layers become texture units in order, so the first layer is the base and later
            // layers draw over it.
            foreach (var tileImage in _tile.Layers)
            {
                createTextureUnitState(tileImage, pass);
            }
            updateTransparency();
        }

        private void createTextureUnitState(ITileImage tileImage, Pass pass)
        {
            var texture = createTileImageTexture(tileImage);
            var textureUnit = pass.CreateTextureUnitState(texture.Name);
            textureUnit.SetTextureAddressingMode(new UVWAddressing(TextureAddressing.Clamp));
            textureUnit.TextureAnisotropy = 16;
            textureUnit.SetTextureFiltering(TextureFiltering.Anisotropic);
            // Only units after the first alpha-blend onto the units below them.
            if (pass.TextureUnitStatesCount > 1)
            {
                textureUnit.SetColorOperation(LayerBlendOperation.AlphaBlend);
            }
        }

        private void updateTransparency()
        {
            MaterialManager.Instance.SetTextureAlpha(_material, _transparency);
        }

        private Texture createTileImageTexture(ITileImage tileImage)
        {
            // Each texture gets a fresh GUID name, so no two tiles share a texture in the manager.
            var texture = AxiomTextureManager.CreateManual(Guid.NewGuid().ToString(),
                "DefaultThemeResourceGroup",
                TextureType.TwoD,
                tileImage.Image.Width, tileImage.Image.Height, -1,
                PixelFormat.A8B8G8R8,
                TextureUsage.Static | TextureUsage.WriteOnly | TextureUsage.AutoMipMap);
            texture.IsUniqueForEntity = true;
            // Removing the texture is registered with the sprite's disposables, which ties the
            // texture's lifetime to the tile.
            AddDisposable(Disposable.Create(() => AxiomTextureManager.RemoveResource<Texture>(texture.Name)));
            texture.GetBuffer().WriteData(tileImage.Image);
            return texture;
        }

        private void setLocalTransform()
        {
            // Example: on a 1000x800 surface, location (250, 100) becomes (-250, 300), then
            // (-0.25, 0.375) after division, then (-50, 60) on a 200x160 plane. Y is flipped
            // because surface rows grow downward while plane Y grows upward.
            if (_imagePlane.LevelIndex == 0)
            {
                Point tileLocation = _tile.VisibleBounds.Location;
                Vertex vectorCoords = Vertex.DivideCoords(new Vertex(
                    tileLocation.X - Scene.MapSurface.Size.Width / 2,
                    Scene.MapSurface.Size.Height / 2 - tileLocation.Y), (Vertex)Scene.MapSurface.Size);
                LocalPosition = Vertex.MultiplyCoords(vectorCoords, (Vertex)_imagePlane.Size).ToVector3();
            }
            else
            {
                // (-width/2, height/2) is the plane's top-left corner in centred, Y-up
                // coordinates.
                LocalPosition = new Vector3(-_imagePlane.Size.Width / 2, _imagePlane.Size.Height / 2, 0);
            }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            setLocalTransform();
        }
    }
}

using System.Drawing;
using System.Linq;
using Axiom.Core;
using Axiom.Graphics;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.UI.Contracts.Map;
using DRAREREX.System.Map.AxiomRenderFramework;
using Moq;
using NUnit.Framework;

namespace Map.Tests
{
    [TestFixture]
    public class MapSurfaceRendererTests
    {
        // The geo map: the providers' tiles carry a decoded bitmap (TileImage); the renderer draws them into its
        // layer textures, cropping a tile whose image rectangle is part of it.
        [TestCase(0, 0, 256, 256)]
        [TestCase(10, 20, 100, 50)]
        public void RenderToTexture_DrawsTheProvidersBitmapTiles(int left, int top, int width, int height)
        {
            using (var bitmap = new Bitmap(256, 256))
            {
                var tile = new Mock<ITile>();
                tile.SetupGet(t => t.ImageRect).Returns(new Rectangle(left, top, width, height));
                tile.SetupGet(t => t.VisibleBounds).Returns(new Rectangle(0, 0, width, height));
                tile.SetupGet(t => t.Layers).Returns(new ITileImage[] { new TileImage(bitmap, bitmap.Size, ImageType.Bitmap) });
                var surface = new Mock<IMapSurface>();
                surface.SetupGet(s => s.Size).Returns(new Size(512, 512));
                surface.SetupGet(s => s.LayerCount).Returns(1);
                surface.SetupGet(s => s.Tiles).Returns(new[] { tile.Object });

                Assert.DoesNotThrow(() => new AxiomMapSurfaceRenderer().RenderToTexture(surface.Object));
            }
        }

        // A renderer disposed (its map surface closed) releases its layer textures from the texture manager.
        [Test]
        public void DisposeReleasesTheLayerTextures()
        {
            var surface = new Mock<IMapSurface>();
            surface.SetupGet(s => s.Size).Returns(new Size(64, 64));
            surface.SetupGet(s => s.LayerCount).Returns(2);
            surface.SetupGet(s => s.Tiles).Returns(new ITile[0]);
            var renderer = new AxiomMapSurfaceRenderer();
            renderer.RenderToTexture(surface.Object);
            var pass = ((Material)MaterialManager.Instance[renderer.Layers.Single()]).GetTechnique(0).GetPass(0);
            var textureNames = Enumerable.Range(0, pass.TextureUnitStatesCount).Select(i => pass.GetTextureUnitState(i).TextureName).ToList();

            renderer.Dispose();

            Assert.That(textureNames, Has.Count.EqualTo(2).And.None.Matches<string>(TextureManager.Instance.ResourceExists));
        }
    }
}

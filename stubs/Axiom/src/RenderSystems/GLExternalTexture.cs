// Stand-in for the OpenGL render system's external texture of the Axiom 3D engine: a texture whose pixels live in an
// OpenGL texture made elsewhere, known by its id (made by TextureManager.CreateManual with an "ExternalTextureId"
// parameter). Plain: the id and size are kept, nothing is drawn.
using Axiom.Core;

namespace Axiom.RenderSystems.OpenGL
{
    public class GLExternalTexture : Texture
    {
        public GLExternalTexture(string name, string group) : base(name, group)
        {
        }

        public int TextureId { get; private set; }

        public void Setup(uint textureId, int width, int height)
        {
            TextureId = (int)textureId;
            Width = SrcWidth = width;
            Height = SrcHeight = height;
        }
    }
}

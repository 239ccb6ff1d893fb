// Stand-in for Axiom.Core.Texture and TextureManager of the Axiom 3D engine: named textures with their source image
// size, found by name. Plain: nothing goes to a graphics card.
namespace Axiom.Core
{
    public class Texture : Resource
    {
        public Texture(string name, string group) : base(name, group)
        {
        }

        public int SrcWidth { get; set; }

        public int SrcHeight { get; set; }
    }

    public class TextureManager : ResourceManager
    {
        public static TextureManager Instance { get; } = new TextureManager();

        public int DefaultMipmapCount { get; set; }

        public Texture this[string name] => GetByName(name) as Texture;

        public Texture GetTexture(string name) => this[name];

        protected override Resource NewResource(string name, string group) => new Texture(name, group);
    }
}

// Stand-in for Axiom.Core.Texture and TextureManager of the Axiom 3D engine: named textures with their source image
// size, found by name. Plain: nothing goes to a graphics card.
namespace Axiom.Core
{
    public class Texture : Resource
    {
        public Texture(string name, string group) : base(name, group)
        {
        }

        private static int _lastHandle;

        /// <summary>
        /// The texture's custom attributes by name: "id", its handle (a number of its own per texture here).
        /// </summary>
        public object this[string attribute] => attribute == "id" ? (object)Handle : null;

        private int Handle { get; } = System.Threading.Interlocked.Increment(ref _lastHandle);

        public int SrcWidth { get; set; }

        public int SrcHeight { get; set; }

        public Axiom.Graphics.TextureType TextureType { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public Axiom.Media.PixelFormat Format { get; set; }

        public Axiom.Graphics.TextureUsage Usage { get; set; }

        private Axiom.Graphics.HardwarePixelBuffer _buffer;

        /// <summary>
        /// The texture's pixels (four bytes each), made on first use.
        /// </summary>
        public Axiom.Graphics.HardwarePixelBuffer GetBuffer(int face, int mipmap) => GetBuffer();

        public Axiom.Graphics.HardwarePixelBuffer GetBuffer() =>
            _buffer ?? (_buffer = new Axiom.Graphics.HardwarePixelBuffer(Width, Height, Axiom.Graphics.BufferUsage.Static));
    }

    public class TextureManager : ResourceManager
    {
        public static TextureManager Instance { get; } = new TextureManager();

        public int DefaultMipmapCount { get; set; }

        public Texture this[string name] => GetByName(name) as Texture;

        public Texture GetTexture(string name) => this[name];

        protected override Resource NewResource(string name, string group) => new Texture(name, group);

        /// <summary>
        /// A texture of the image's size.
        /// </summary>
        public Texture LoadImage(string name, string group, Axiom.Media.Image image)
        {
            var texture = (Texture)Create(name, group);
            texture.TextureType = Axiom.Graphics.TextureType.TwoD;
            texture.Width = texture.SrcWidth = image.Width;
            texture.Height = texture.SrcHeight = image.Height;
            texture.Load();
            return texture;
        }

        public Texture CreateManual(string name, string group, Axiom.Graphics.TextureType type, int width, int height,
            int numMipmaps, Axiom.Media.PixelFormat format, Axiom.Graphics.TextureUsage usage)
        {
            var texture = (Texture)Create(name, group);
            setup(texture, type, width, height, format);
            texture.Usage = usage;
            return texture;
        }

        /// <summary>
        /// With an "ExternalTextureId" parameter the texture is an OpenGL texture made elsewhere (GLExternalTexture).
        /// </summary>
        public Texture CreateManual(string name, string group, Axiom.Graphics.TextureType type, int width, int height,
            int numMipmaps, Axiom.Media.PixelFormat format, Axiom.Collections.NameValuePairList createParams)
        {
            if (createParams == null || !createParams.TryGetValue("ExternalTextureId", out var id))
                return CreateManual(name, group, type, width, height, numMipmaps, format, Axiom.Graphics.TextureUsage.Default);
            if (GetByName(name) != null)
                throw new System.ArgumentException("A resource named " + name + " already exists.");
            var texture = new Axiom.RenderSystems.OpenGL.GLExternalTexture(name, group);
            Add(texture);
            setup(texture, type, width, height, format);
            texture.Setup(uint.Parse(id), width, height);
            return texture;
        }

        private static void setup(Texture texture, Axiom.Graphics.TextureType type, int width, int height, Axiom.Media.PixelFormat format)
        {
            texture.TextureType = type;
            texture.Width = texture.SrcWidth = width;
            texture.Height = texture.SrcHeight = height;
            texture.Format = format;
        }
    }
}

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Diagnostics;
    using global::System.Drawing;
    using global::System.Drawing.Imaging;

    using DRAREREX.Framework.BaseUtils.Logging;
    using DRAREREX.Framework.UI.Contracts;

    using OpenTK.Graphics.OpenGL;

    using GlPixelFormat = OpenTK.Graphics.OpenGL.PixelFormat;
    using ImagingPixelFormat = global::System.Drawing.Imaging.PixelFormat;

    /// <summary>
    /// An OpenGL texture holding one image (BGRA, 8 bits a channel) or a frame that a video
    /// renderer draws into (see Setup). Texture coordinates given to the Draw methods are relative
    /// to the image (0..1); TextureDimensions maps them to the target: the image's share of the
    /// texture for Texture2D, its size in pixels for rectangle targets.
    /// A texture made with an expiring lifetime counts as expired once it has not been refreshed
    /// for EXPIRING_LIFETIME.
    /// </summary>
    public class Texture : ITexture
    {
        #region Constants

        private static readonly TimeSpan EXPIRING_LIFETIME = TimeSpan.FromMinutes(1);

        private const int BYTES_PER_PIXEL = 4;

        #endregion

        #region Fields

        private readonly bool _isExpiringLifetime;

        private readonly Stopwatch _lifetime = Stopwatch.StartNew();

        private uint _id;

        #endregion

        #region Constructors

        public Texture()
            : this(false)
        {
        }

        public Texture(bool genTexture)
            : this(Guid.NewGuid().ToString(), genTexture, false)
        {
        }

        public Texture(string name, bool genTexture, bool isExpiringLifetime)
        {
            this.Name = name;
            this._isExpiringLifetime = isExpiringLifetime;
            this.TextureTarget = TextureTarget.Texture2D;
            this.Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext(this.GetType());

            if (genTexture)
            {
                this.genTexture();
            }
        }

        /// <summary>
        /// Makes a new texture with the source's target, sizes and a copy of its pixels.
        /// </summary>
        protected Texture(string name, Texture source)
            : this(name, false, source._isExpiringLifetime)
        {
            this.IsTiled = source.IsTiled;

            if (!source.IsInitialized)
            {
                return;
            }

            var data = source.GetBitmapData(out _);
            this.genTexture();
            this.TextureTarget = source.TextureTarget;
            this.FlipY = source.FlipY;
            this.OriginalImageSize = source.OriginalImageSize;
            this.VideoSourceSize = source.VideoSourceSize;
            this.TextureSize = source.TextureSize;
            this.upload(data);
        }

        #endregion

        #region Events

        public event EventHandler Disposed;

        #endregion

        #region Properties

        public uint Id => this._id;

        public string Name { get; }

        public virtual bool IsExpired => this._isExpiringLifetime && this._lifetime.Elapsed > EXPIRING_LIFETIME;

        public bool IsDisposed { get; private set; }

        public TextureTarget TextureTarget { get; private set; }

        public SizeF TextureDimensions
        {
            get
            {
                if (this.TextureTarget != TextureTarget.Texture2D)
                {
                    return this.OriginalImageSize;
                }

                if (this.TextureSize.Width == 0 || this.TextureSize.Height == 0)
                {
                    return SizeF.Empty;
                }

                return new SizeF((float)this.OriginalImageSize.Width / this.TextureSize.Width,
                    (float)this.OriginalImageSize.Height / this.TextureSize.Height);
            }
        }

        public Size OriginalImageSize { get; private set; }

        public Size VideoSourceSize { get; private set; }

        public Size TextureSize { get; private set; }

        public bool IsEmpty => this._id == 0 || this.OriginalImageSize.IsEmpty;

        public bool IsInitialized => this._id != 0;

        public bool IsTiled { get; private set; }

        public bool FlipY { get; private set; }

        protected ILogger Log { get; }

        #endregion

        #region Public Methods and Operators

        public virtual ITexture Copy(string name)
        {
            return new Texture(name, this);
        }

        public bool CheckTexture()
        {
            return this.IsInitialized && GL.IsTexture(this._id);
        }

        public void Refresh()
        {
            this._lifetime.Restart();
        }

        public void Bind()
        {
            GL.BindTexture(this.TextureTarget, this._id);
        }

        public void Setup(TextureTarget target, Size imageSize, Size textureSize, bool flipY)
        {
            if (this._id == 0)
            {
                this.genTexture();
            }

            this.TextureTarget = target;
            this.OriginalImageSize = imageSize;
            this.VideoSourceSize = imageSize;
            this.TextureSize = textureSize;
            this.FlipY = flipY;
            this.Refresh();
        }

        public void LoadEmpty(Size textureSize)
        {
            this.setImageSize(textureSize, false);
            this.upload(null);
        }

        public void LoadImage(Bitmap bmp, bool shouldBeTiled = false)
        {
            if (bmp == null)
            {
                return;
            }

            this.setImageSize(bmp.Size, shouldBeTiled);
            this.upload(getPixels(bmp, new Rectangle(Point.Empty, bmp.Size)));
        }

        public void LoadImage(IBitmapWrapper bmp, bool shouldBeTiled = false)
        {
            if (bmp == null || bmp.IsEmpty)
            {
                return;
            }

            using (bmp.Capture())
            {
                this.LoadImage(bmp.Bitmap, shouldBeTiled);
            }
        }

        /// <summary>
        /// Takes the image of the bottom-left part of the current read buffer, for example what
        /// a pixel buffer has just drawn.
        /// </summary>
        public void LoadFromCurrentBuffer(Size size)
        {
            this.setImageSize(size, false);
            this.Bind();
            GL.CopyTexImage2D(this.TextureTarget, 0, PixelInternalFormat.Rgba, 0, 0, size.Width, size.Height, 0);
            // The read buffer's first row is its bottom one.
            this.FlipY = true;
        }

        public void Fill(IBitmapWrapper bmp, Point bmpLocation)
        {
            if (bmp == null || bmp.IsEmpty)
            {
                return;
            }

            using (bmp.Capture())
            {
                this.fill(bmp.Bitmap, new Rectangle(Point.Empty, bmp.Size), new Rectangle(bmpLocation, bmp.Size));
            }
        }

        public void Fill(IBitmapWrapper bmp, Rectangle srcRect, Rectangle dstRect)
        {
            if (bmp == null || bmp.IsEmpty)
            {
                return;
            }

            using (bmp.Capture())
            {
                this.fill(bmp.Bitmap, srcRect, dstRect);
            }
        }

        public void Clear(Rectangle dstRect)
        {
            dstRect.Intersect(new Rectangle(Point.Empty, this.TextureSize));
            if (!this.IsInitialized || dstRect.Width <= 0 || dstRect.Height <= 0)
            {
                return;
            }

            this.Bind();
            GL.TexSubImage2D(this.TextureTarget, 0, dstRect.X, dstRect.Y, dstRect.Width, dstRect.Height,
                GlPixelFormat.Bgra, PixelType.UnsignedByte, new byte[dstRect.Width * dstRect.Height * BYTES_PER_PIXEL]);
        }

        public void Draw(RectangleF rectangle)
        {
            this.Draw(new RectangleF(0, 0, 1, 1), rectangle, false);
        }

        public void Draw(RectangleF rectangle, bool isReversedImage)
        {
            this.Draw(new RectangleF(0, 0, 1, 1), rectangle, isReversedImage);
        }

        public void Draw(RectangleF texturePart, RectangleF rectangle)
        {
            this.Draw(texturePart, rectangle, false);
        }

        /// <summary>
        /// Draws the given part of the image (relative coordinates, top-left origin) into the
        /// rectangle; a reversed image is drawn upside down.
        /// </summary>
        public void Draw(RectangleF texturePart, RectangleF rectangle, bool isReversedImage)
        {
            if (this.IsEmpty)
            {
                return;
            }

            var top = isReversedImage ? texturePart.Bottom : texturePart.Top;
            var bottom = isReversedImage ? texturePart.Top : texturePart.Bottom;

            this.begin(TextureWrapMode.ClampToEdge);
            GL.Begin(PrimitiveType.Quads);
            this.vertex(texturePart.Left, top, rectangle.Left, rectangle.Top);
            this.vertex(texturePart.Right, top, rectangle.Right, rectangle.Top);
            this.vertex(texturePart.Right, bottom, rectangle.Right, rectangle.Bottom);
            this.vertex(texturePart.Left, bottom, rectangle.Left, rectangle.Bottom);
            GL.End();
            this.end();
        }

        public void DrawConvexPolygon(IList<Point> polygonPoints, IList<PointF> texturePoints)
        {
            if (this.IsEmpty || polygonPoints == null || texturePoints == null)
            {
                return;
            }

            this.begin(TextureWrapMode.ClampToEdge);
            GL.Begin(PrimitiveType.Polygon);
            for (var i = 0; i < polygonPoints.Count && i < texturePoints.Count; i++)
            {
                this.vertex(texturePoints[i].X, texturePoints[i].Y, polygonPoints[i].X, polygonPoints[i].Y);
            }

            GL.End();
            this.end();
        }

        /// <summary>
        /// Repeats the image at its own size over the bounds, starting at their top-left corner.
        /// </summary>
        public void DrawTiled(RectangleF bounds)
        {
            if (this.IsEmpty)
            {
                return;
            }

            var repeatX = bounds.Width / this.OriginalImageSize.Width;
            var repeatY = bounds.Height / this.OriginalImageSize.Height;

            this.begin(TextureWrapMode.Repeat);
            GL.Begin(PrimitiveType.Quads);
            this.vertex(0, 0, bounds.Left, bounds.Top);
            this.vertex(repeatX, 0, bounds.Right, bounds.Top);
            this.vertex(repeatX, repeatY, bounds.Right, bounds.Bottom);
            this.vertex(0, repeatY, bounds.Left, bounds.Bottom);
            GL.End();
            this.end();
        }

        /// <summary>
        /// Returns the whole texture's pixels, BGRA, rows as stored in the texture.
        /// </summary>
        public byte[] GetBitmapData(out int stride)
        {
            stride = this.TextureSize.Width * BYTES_PER_PIXEL;
            var data = new byte[stride * this.TextureSize.Height];
            if (!this.IsInitialized)
            {
                return data;
            }

            this.Bind();
            GL.PixelStore(PixelStoreParameter.PackAlignment, 1);
            GL.GetTexImage(this.TextureTarget, 0, GlPixelFormat.Bgra, PixelType.UnsignedByte, data);
            return data;
        }

        public Bitmap GetTextureImage()
        {
            return this.GetTextureImage(new Rectangle(Point.Empty, this.OriginalImageSize));
        }

        public Bitmap GetTextureImage(Size size)
        {
            using (var image = this.GetTextureImage())
            {
                return new Bitmap(image, size);
            }
        }

        /// <summary>
        /// Returns the given part of the image (pixels, top-left origin) as a bitmap.
        /// </summary>
        public Bitmap GetTextureImage(Rectangle texturePart)
        {
            texturePart.Intersect(new Rectangle(Point.Empty, this.OriginalImageSize));
            if (!this.IsInitialized || texturePart.Width <= 0 || texturePart.Height <= 0)
            {
                return null;
            }

            var data = this.GetBitmapData(out var stride);
            var bitmap = new Bitmap(texturePart.Width, texturePart.Height, ImagingPixelFormat.Format32bppArgb);
            var bitmapData = bitmap.LockBits(new Rectangle(Point.Empty, bitmap.Size), ImageLockMode.WriteOnly, ImagingPixelFormat.Format32bppArgb);
            try
            {
                for (var row = 0; row < texturePart.Height; row++)
                {
                    var imageRow = texturePart.Y + row;
                    var textureRow = this.FlipY ? this.OriginalImageSize.Height - 1 - imageRow : imageRow;
                    global::System.Runtime.InteropServices.Marshal.Copy(data, textureRow * stride + texturePart.X * BYTES_PER_PIXEL,
                        bitmapData.Scan0 + row * bitmapData.Stride, texturePart.Width * BYTES_PER_PIXEL);
                }
            }
            finally
            {
                bitmap.UnlockBits(bitmapData);
            }

            return bitmap;
        }

        public virtual void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }

            this.OnDisposing();
            this.IsDisposed = true;

            if (this._id != 0)
            {
                GL.DeleteTexture(this._id);
                this._id = 0;
            }

            this.Disposed?.Invoke(this, EventArgs.Empty);
        }

        public override string ToString()
        {
            return $"{this.Name} (texId={this._id}, {this.OriginalImageSize.Width}x{this.OriginalImageSize.Height})";
        }

        #endregion

        #region Methods

        protected virtual void OnDisposing()
        {
        }

        private static byte[] getPixels(Bitmap bitmap, Rectangle part)
        {
            var data = new byte[part.Width * part.Height * BYTES_PER_PIXEL];
            var bitmapData = bitmap.LockBits(part, ImageLockMode.ReadOnly, ImagingPixelFormat.Format32bppArgb);
            try
            {
                for (var row = 0; row < part.Height; row++)
                {
                    global::System.Runtime.InteropServices.Marshal.Copy(bitmapData.Scan0 + row * bitmapData.Stride, data,
                        row * part.Width * BYTES_PER_PIXEL, part.Width * BYTES_PER_PIXEL);
                }
            }
            finally
            {
                bitmap.UnlockBits(bitmapData);
            }

            return data;
        }

        private void genTexture()
        {
            this._id = (uint)GL.GenTexture();
        }

        private void setImageSize(Size size, bool shouldBeTiled)
        {
            if (this._id == 0)
            {
                this.genTexture();
            }

            this.TextureTarget = TextureTarget.Texture2D;
            this.OriginalImageSize = size;
            this.VideoSourceSize = size;
            this.TextureSize = size;
            this.IsTiled = shouldBeTiled;
            this.FlipY = false;
            this.Refresh();
        }

        private void upload(byte[] data)
        {
            this.Bind();
            GL.PixelStore(PixelStoreParameter.UnpackAlignment, 1);
            GL.TexParameter(this.TextureTarget, TextureParameterName.TextureMinFilter, (int)TextureMinFilter.Linear);
            GL.TexParameter(this.TextureTarget, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Linear);
            GL.TexImage2D(this.TextureTarget, 0, PixelInternalFormat.Rgba, this.TextureSize.Width, this.TextureSize.Height, 0,
                GlPixelFormat.Bgra, PixelType.UnsignedByte, data);
        }

        /// <summary>
        /// Copies the source part of the bitmap into the destination part of the texture, scaled
        /// when the two sizes differ; what lies outside the texture is cut off.
        /// </summary>
        private void fill(Bitmap bitmap, Rectangle srcRect, Rectangle dstRect)
        {
            if (!this.IsInitialized)
            {
                this.LoadEmpty(new Size(dstRect.Right, dstRect.Bottom));
            }

            var clipped = Rectangle.Intersect(dstRect, new Rectangle(Point.Empty, this.TextureSize));
            srcRect.Intersect(new Rectangle(Point.Empty, bitmap.Size));
            if (clipped.Width <= 0 || clipped.Height <= 0 || srcRect.Width <= 0 || srcRect.Height <= 0)
            {
                return;
            }

            byte[] data;
            using (var part = new Bitmap(dstRect.Width, dstRect.Height, ImagingPixelFormat.Format32bppArgb))
            {
                using (var graphics = global::System.Drawing.Graphics.FromImage(part))
                {
                    graphics.CompositingMode = global::System.Drawing.Drawing2D.CompositingMode.SourceCopy;
                    graphics.DrawImage(bitmap, new Rectangle(Point.Empty, dstRect.Size), srcRect, GraphicsUnit.Pixel);
                }

                data = getPixels(part, new Rectangle(clipped.X - dstRect.X, clipped.Y - dstRect.Y, clipped.Width, clipped.Height));
            }

            this.Bind();
            GL.PixelStore(PixelStoreParameter.UnpackAlignment, 1);
            GL.TexSubImage2D(this.TextureTarget, 0, clipped.X, clipped.Y, clipped.Width, clipped.Height,
                GlPixelFormat.Bgra, PixelType.UnsignedByte, data);
        }

        private void begin(TextureWrapMode wrapMode)
        {
            this.Refresh();
            GL.Enable((EnableCap)this.TextureTarget);
            this.Bind();
            GL.TexParameter(this.TextureTarget, TextureParameterName.TextureWrapS, (int)wrapMode);
            GL.TexParameter(this.TextureTarget, TextureParameterName.TextureWrapT, (int)wrapMode);
        }

        private void end()
        {
            GL.BindTexture(this.TextureTarget, 0);
            GL.Disable((EnableCap)this.TextureTarget);
        }

        /// <summary>
        /// One vertex with its image-relative texture coordinate mapped onto the texture.
        /// </summary>
        private void vertex(float u, float v, float x, float y)
        {
            var dimensions = this.TextureDimensions;
            var textureV = v * dimensions.Height;
            GL.TexCoord2(u * dimensions.Width, this.FlipY ? dimensions.Height - textureV : textureV);
            GL.Vertex2(x, y);
        }

        #endregion
    }
}

/*
 * An OpenGL texture that is set up, loaded from a bitmap or as an empty size, filled or cleared in
 * parts, bound and drawn as rectangles, polygons or tiles, and read back as a bitmap or raw bytes.
 * It reports its id, name, sizes and target, whether it is empty, initialized, tiled, flipped or
 * expired, and raises Disposed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using OpenTK.Graphics.OpenGL;

namespace DRAREREX.Framework.UI.Contracts
{
    public interface ITexture : IDisposable
	{
		uint Id { get; }
		string Name { get; }
        bool IsExpired { get; }

        event EventHandler Disposed;

		TextureTarget TextureTarget { get; }
		SizeF TextureDimensions { get; }
		Size OriginalImageSize { get; }
		Size VideoSourceSize { get; }
		Size TextureSize { get; }

		bool CheckTexture();

	    Bitmap GetTextureImage();
		Bitmap GetTextureImage(Size size);
		Bitmap GetTextureImage(Rectangle texturePart);

		void Fill(IBitmapWrapper bmp, Point bmpLocation);
		void Fill(IBitmapWrapper bmp, Rectangle srcRect, Rectangle dstRect);
		void Clear(Rectangle dstRect);

		bool IsEmpty { get; }
		bool IsInitialized { get; }
		bool IsTiled { get; }
		bool FlipY { get; }

		void Draw(RectangleF rectangle);
		void Draw(RectangleF texturePart, RectangleF rectangle);
		void Draw(RectangleF rectangle, bool isReversedImage);
		void Draw(RectangleF texturePart, RectangleF rectangle, bool isReversedImage);

		void DrawConvexPolygon(IList<Point> polygonPoints, IList<PointF> texturePoints);

		void DrawTiled(RectangleF bounds);

		void Bind();

		void LoadEmpty(Size textureSize);
		void LoadImage(Bitmap bmp, bool shouldBeTiled = false);
	    void LoadImage(IBitmapWrapper bmp, bool shouldBeTiled = false);

		/// <summary>
		/// Returns the pixel bytes and passes the length of one row in bytes back through stride.
		/// </summary>
		byte[] GetBitmapData(out int stride);

		void Setup(TextureTarget target, Size imageSize, Size textureSize, bool flipY);

		void Refresh();
	}
}

using System;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.Framework.UI.Utility.Theme;
using Svg;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.Contracts
{
    /// <summary>
    /// Disposable factory and registry for textures. Named textures can be found with TryGetTexture
    /// and removed either by name or by instance.
    /// </summary>
    public interface ITextureManager : IDisposable
	{
		/// <summary>
		/// Creates new (not initialized) texture.
		/// </summary>
		ITexture Create(bool genTexture = false, bool isExpiringLifetime = false);

        /// <summary>
        /// Creates new (not initialized) video texture.
        /// </summary>
        IVideoTexture CreateVideoTexture(IComponentIdentity component);

		/// <summary>
		/// Creates a texture with the given name.
		/// </summary>
		/// <param name="textureName">The name for a texture to create.</param>
		/// <param name="genTexture">The gen texture.</param>
		/// <returns>ITexture.</returns>
		ITexture CreateByName(string textureName, bool genTexture = false);

        /// <summary>
        /// Creates a texture with the given size.
        /// </summary>
        /// <param name="textureName">The name for a texture to create.</param>
		ITexture CreateByName(string textureName, Size textureSize, bool isExpiringLifetime = false);
		/// <summary>
		/// Rasterizes an SVG resource at the given pixel size. tuningColor is optional and may be
		/// null.
		/// </summary>
		ITexture CreateBySvgResource(int rasterWidth, int rasterHeight, Color? tuningColor, Enum resource);
		ITexture CreateBySvgResource(int rasterWidth, int rasterHeight, Color? tuningColor, string resourceName);
        /// <summary>
        /// Creates texture from resource.
        /// </summary>
	    ITexture CreateFromResource(string resourceName, bool shouldBeTiled, bool isExpiringLifetime = false);
        /// <summary>
        /// Creates texture from image.
        /// </summary>
        ITexture CreateFromImage(IBitmapWrapper bitmap, bool shouldBeTiled, bool isExpiringLifetime = false);
        ITexture CreateAutoSizeText(string text, int textHeight, Color color, FontStyle style, bool shouldBeTiled = false);
        /// <summary>
        /// The gaps are in pixels between repeats. Unlike the other text methods, this one is tiled
        /// by default.
        /// </summary>
        ITexture CreateWatermarkTileText(string text, int textHeight, Color color, FontStyle style, int horizontalGapPx, int verticalGapPx, bool shouldBeTiled = true);
		ITexture CreateText(string text, Size textArea, int textHeight, Color color, FontStyle style);
		/// <summary>
		/// The text image overloads default to TextFormatFlags.EndEllipsis, which trims overflowing
		/// text with an ellipsis.
		/// </summary>
		IBitmapWrapper CreateTextImage(string text, ThemeFont font, TextFormatFlags flags = TextFormatFlags.EndEllipsis, bool forceGDIPlus = false);
		IBitmapWrapper CreateTextImage(string text, Size size, ThemeFont font, TextFormatFlags flags = TextFormatFlags.EndEllipsis, bool forceGDIPlus = false);
		IBitmapWrapper CreateTextImage(string text, Size size, ThemeFont font, Color color, TextFormatFlags flags = TextFormatFlags.EndEllipsis, bool forceGDIPlus = false);
		IBitmapWrapper CreateTextImage(string text, Size size, ThemeFont font, Color color, Color backgroundColor, TextFormatFlags flags = TextFormatFlags.EndEllipsis, bool forceGDIPlus = false);
        IBitmapWrapper CreateSvgImage(string name, SvgDocument svg, int rasterWidth, int rasterHeight, bool isExpiringLifetime = false);

		/// <summary>
		/// Copies the given texture.
		/// </summary>
		/// <param name="texture">the texture to copy</param>
		/// <returns>the new copied texture</returns>
		ITexture Copy(ITexture texture);

		bool TryGetTexture(string textureName, out ITexture texture);

		void Remove(string textureName);
		void Remove(ITexture texture);

		/// <summary>
		/// Defaults to TextFormatFlags.Default; the second overload also bounds the measurement by
		/// a maximum size.
		/// </summary>
		Size MeasureText(string text, ThemeFont font, TextFormatFlags flags = TextFormatFlags.Default);
		Size MeasureText(string text, ThemeFont font, TextFormatFlags flags, Size maxSize);
	}
}

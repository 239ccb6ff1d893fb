namespace DRAREREX.Framework.UI.GraphicControls.OpenGL
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Drawing;
    using global::System.Linq;
    using global::System.Windows.Forms;

    using DRAREREX.BusinessLayer.Contracts.Domain.Component;
    using DRAREREX.Framework.UI.Component;
    using DRAREREX.Framework.UI.Contracts;
    using DRAREREX.Framework.UI.Contracts.ThemeManagement;
    using DRAREREX.Framework.UI.Utility.Theme;
    using DRAREREX.Framework.Utility.DependencyInjector;

    using Svg;

    /// <summary>
    /// The OpenGL texture factory and registry (ITextureManager). Every texture it makes is kept
    /// under its name until it is removed, disposed or, for expiring ones, found expired; making a
    /// texture under a taken name replaces the old one. Resource and SVG textures are made once a
    /// name and size and then found again. Text is drawn white on a transparent ground unless a
    /// colour is given, so a renderer can tint it.
    /// </summary>
    public class TextureManager : ITextureManager
    {
        #region Fields

        private readonly object _sync = new object();

        private readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();

        private bool _isDisposed;

        #endregion

        #region Properties

        private static IResourceManager ResourceManager => ServiceLocator.GetInstance<IResourceManager>();

        #endregion

        #region Public Methods and Operators

        public ITexture Create(bool genTexture = false, bool isExpiringLifetime = false)
        {
            return this.add(new Texture(Guid.NewGuid().ToString(), genTexture, isExpiringLifetime));
        }

        public IVideoTexture CreateVideoTexture(IComponentIdentity component)
        {
            return (IVideoTexture)this.add(new VideoTexture(Guid.NewGuid().ToString(), component));
        }

        public ITexture CreateByName(string textureName, bool genTexture = false)
        {
            return this.add(new Texture(textureName, genTexture, false));
        }

        public ITexture CreateByName(string textureName, Size textureSize, bool isExpiringLifetime = false)
        {
            var texture = new Texture(textureName, true, isExpiringLifetime);
            texture.LoadEmpty(textureSize);
            return this.add(texture);
        }

        public ITexture CreateBySvgResource(int rasterWidth, int rasterHeight, Color? tuningColor, Enum resource)
        {
            return this.getOrCreate($"{resource.GetType().FullName}.{resource}:{rasterWidth}x{rasterHeight}:{tuningColor}",
                () => ResourceManager.GetSvgResource(rasterWidth, rasterHeight, tuningColor, null, false, resource));
        }

        public ITexture CreateBySvgResource(int rasterWidth, int rasterHeight, Color? tuningColor, string resourceName)
        {
            return this.getOrCreate($"{resourceName}:{rasterWidth}x{rasterHeight}:{tuningColor}",
                () => ResourceManager.GetSvgResource(rasterWidth, rasterHeight, resourceName, tuningColor));
        }

        public ITexture CreateFromResource(string resourceName, bool shouldBeTiled, bool isExpiringLifetime = false)
        {
            lock (this._sync)
            {
                if (this.TryGetTexture(resourceName, out var found))
                {
                    return found;
                }

                var texture = new Texture(resourceName, true, isExpiringLifetime);
                texture.LoadImage(ResourceManager.GetResource(resourceName), shouldBeTiled);
                return this.add(texture);
            }
        }

        public ITexture CreateFromImage(IBitmapWrapper bitmap, bool shouldBeTiled, bool isExpiringLifetime = false)
        {
            var texture = new Texture(Guid.NewGuid().ToString(), true, isExpiringLifetime);
            texture.LoadImage(bitmap, shouldBeTiled);
            return this.add(texture);
        }

        public ITexture CreateAutoSizeText(string text, int textHeight, Color color, FontStyle style, bool shouldBeTiled = false)
        {
            var font = FontFactory.MakeNormalFont(textHeight, style);
            return this.createText(text, TextToBitmapConverter.Measure(text, font, TextFormatFlags.Default), font, color, shouldBeTiled);
        }

        public ITexture CreateWatermarkTileText(string text, int textHeight, Color color, FontStyle style, int horizontalGapPx, int verticalGapPx, bool shouldBeTiled = true)
        {
            // The gaps are blank room right and below the text, so repeats stand that far apart.
            var font = FontFactory.MakeNormalFont(textHeight, style);
            var textSize = TextToBitmapConverter.Measure(text, font, TextFormatFlags.Default);
            return this.createText(text, new Size(textSize.Width + horizontalGapPx, textSize.Height + verticalGapPx), font, color, shouldBeTiled);
        }

        public ITexture CreateText(string text, Size textArea, int textHeight, Color color, FontStyle style)
        {
            return this.createText(text, textArea, FontFactory.MakeNormalFont(textHeight, style), color, false);
        }

        public IBitmapWrapper CreateTextImage(string text, ThemeFont font, TextFormatFlags flags = TextFormatFlags.EndEllipsis, bool forceGDIPlus = false)
        {
            return this.CreateTextImage(text, this.MeasureText(text, font, flags), font, flags, forceGDIPlus);
        }

        public IBitmapWrapper CreateTextImage(string text, Size size, ThemeFont font, TextFormatFlags flags = TextFormatFlags.EndEllipsis, bool forceGDIPlus = false)
        {
            return this.CreateTextImage(text, size, font, Color.White, flags, forceGDIPlus);
        }

        public IBitmapWrapper CreateTextImage(string text, Size size, ThemeFont font, Color color, TextFormatFlags flags = TextFormatFlags.EndEllipsis, bool forceGDIPlus = false)
        {
            return this.CreateTextImage(text, size, font, color, Color.Transparent, flags, forceGDIPlus);
        }

        public IBitmapWrapper CreateTextImage(string text, Size size, ThemeFont font, Color color, Color backgroundColor, TextFormatFlags flags = TextFormatFlags.EndEllipsis, bool forceGDIPlus = false)
        {
            return TextToBitmapConverter.Convert(Guid.NewGuid().ToString(), text, size, font.GetFont(), color, backgroundColor, flags, false, forceGDIPlus);
        }

        public IBitmapWrapper CreateSvgImage(string name, SvgDocument svg, int rasterWidth, int rasterHeight, bool isExpiringLifetime = false)
        {
            return new BitmapWrapper(name, svg.Draw(rasterWidth, rasterHeight));
        }

        public ITexture Copy(ITexture texture)
        {
            return this.add((Texture)((Texture)texture).Copy(Guid.NewGuid().ToString()));
        }

        public bool TryGetTexture(string textureName, out ITexture texture)
        {
            lock (this._sync)
            {
                if (textureName != null && this._textures.TryGetValue(textureName, out var found) && !found.IsDisposed && !found.IsExpired)
                {
                    texture = found;
                    return true;
                }

                texture = null;
                return false;
            }
        }

        public void Remove(string textureName)
        {
            Texture texture;
            lock (this._sync)
            {
                if (textureName == null || !this._textures.TryGetValue(textureName, out texture))
                {
                    return;
                }

                this._textures.Remove(textureName);
            }

            texture.Dispose();
        }

        public void Remove(ITexture texture)
        {
            if (texture == null)
            {
                return;
            }

            lock (this._sync)
            {
                if (this._textures.TryGetValue(texture.Name, out var found) && ReferenceEquals(found, texture))
                {
                    this._textures.Remove(texture.Name);
                }
            }

            texture.Dispose();
        }

        public Size MeasureText(string text, ThemeFont font, TextFormatFlags flags = TextFormatFlags.Default)
        {
            return TextToBitmapConverter.Measure(text, font.GetFont(), flags);
        }

        public Size MeasureText(string text, ThemeFont font, TextFormatFlags flags, Size maxSize)
        {
            return TextToBitmapConverter.Measure(text, font.GetFont(), flags, maxSize);
        }

        public void Dispose()
        {
            List<Texture> textures;
            lock (this._sync)
            {
                if (this._isDisposed)
                {
                    return;
                }

                this._isDisposed = true;
                textures = this._textures.Values.ToList();
                this._textures.Clear();
            }

            textures.ForEach(texture => texture.Dispose());
        }

        #endregion

        #region Methods

        private ITexture createText(string text, Size size, Font font, Color color, bool shouldBeTiled)
        {
            using (var image = TextToBitmapConverter.Convert(Guid.NewGuid().ToString(), text, size, font, color, Color.Transparent, TextFormatFlags.Default))
            {
                return this.CreateFromImage(image, shouldBeTiled);
            }
        }

        private ITexture getOrCreate(string name, Func<IBitmapWrapper> getImage)
        {
            lock (this._sync)
            {
                if (this.TryGetTexture(name, out var found))
                {
                    return found;
                }

                var texture = new Texture(name, true, false);
                using (var image = getImage())
                {
                    texture.LoadImage(image);
                }

                return this.add(texture);
            }
        }

        /// <summary>
        /// Keeps the texture under its name, first dropping the expired ones and the one that
        /// held the name before; a texture leaves the registry when it is disposed.
        /// </summary>
        private Texture add(Texture texture)
        {
            List<Texture> dropped;
            lock (this._sync)
            {
                dropped = this._textures.Values.Where(item => item.IsExpired || item.Name == texture.Name).ToList();
                dropped.ForEach(item => this._textures.Remove(item.Name));
                this._textures[texture.Name] = texture;
            }

            texture.Disposed += this.onTextureDisposed;
            dropped.ForEach(item => item.Dispose());
            return texture;
        }

        private void onTextureDisposed(object sender, EventArgs e)
        {
            var texture = (Texture)sender;
            lock (this._sync)
            {
                if (this._textures.TryGetValue(texture.Name, out var found) && ReferenceEquals(found, texture))
                {
                    this._textures.Remove(texture.Name);
                }
            }
        }

        #endregion
    }
}

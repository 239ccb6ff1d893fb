/*
 * Packs bitmaps into one shared texture atlas, 1024 by 512 by default, and draws them by integer
 * index. Add places each bitmap to the right of the last one. When the row is full, it starts a
 * new row below the lowest bottom edge placed so far. Add records the bitmap's rectangle and
 * returns the next index, and Draw turns that rectangle into normalized texture coordinates. Clear
 * forgets placements but keeps the texture, so later additions paint over its old pixels.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Component;
using System.Linq;
using OpenTK.Graphics.OpenGL;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL
{
    public class ImageList : IDisposable
    {
        ITexture _imageTexture;
        /// <summary>
        /// Created lazily through the service locator, so no texture exists before the first
        /// successful Add or Bind.
        /// </summary>
        private ITexture imageTexture => _imageTexture ?? (_imageTexture = DependencyInjector.ServiceLocator.GetInstance<ITextureManager>().Create(false, false));

        private const int DEFAULT_CACHE_TEXTURE_WIDTH = 1024;
        private const int DEFAULT_CACHE_TEXTURE_HEIGHT = 512;

        private Size _textureSize;

        private readonly IDictionary<int, Pair<Bitmap, Rectangle> > _imageMap;
        /// <summary>
        /// Starting at -1 makes the first index 0. Each Add raises it by one.
        /// </summary>
        private int _lastImageIndex = -1;
        private int _currentTopY;

        private static readonly ILogger Log = BaseUtils.Logging.Log.WithContext<ImageList>();

        public ImageList()
            : this(new Size(DEFAULT_CACHE_TEXTURE_WIDTH, DEFAULT_CACHE_TEXTURE_HEIGHT))
        {
        }

        public ImageList(Size cacheTextureSize)
        {
            _textureSize = cacheTextureSize;
            _imageMap = new Dictionary<int, Pair<Bitmap, Rectangle> >();
        }

        public void Bind()
        {
            imageTexture.Bind();
        }

        public void Clear()
        {
            _imageMap.Clear();
            _lastImageIndex = -1;
            _currentTopY = 0;
        }

        public int Add(Bitmap bitmap)
        {
            Guard.ArgumentNotNull(bitmap, "bitmap");
            
            int width, height;
            try
            {
                width = bitmap.Width;
                height = bitmap.Height;
            }
            catch (ArgumentException ex)
            {
                Log.Error(ex, "Bitmap is invalid (possibly disposed), skipping Add");
                // An unreadable bitmap still uses up an index without recording an entry. Draw and
                // GetImageSize later report that index as wrong.
                return ++_lastImageIndex;
            }
            if (imageTexture.IsEmpty)
            {
                // The whole atlas is allocated once, when the texture is still empty.
                imageTexture.LoadEmpty(_textureSize);
            }

            var topX = 0;
            if (_imageMap.Count > 0)
            {
                // Takes the right edge of the last entry in the map's enumeration. Example: in a
                // 1024-wide atlas, last right edge 1000 and width 40 give 1040, so a new row
                // starts at x 0. Because Bottom is Y plus Height, the +1 leaves a one-pixel gap
                // between rows.
                topX = _imageMap.Values.Last().Second.Right;
                if (topX + width > _textureSize.Width)
                {
                    _currentTopY = _imageMap.Values.Max(pair => pair.Second.Bottom) + 1;
                    topX = 0;
                }
            }

            imageTexture.Fill(new BitmapWrapper(bitmap, true), new Point(topX, _currentTopY));

            var topY = height;
            // Only the height is clipped to the room left. Example: row top 500 and height 30 in a
            // 512-high atlas record a height of 12, while the width stays unclipped.
            if (_currentTopY + topY > _textureSize.Height)
            {
                Log.Error("Insufficient texture size");
                topY = _textureSize.Height - _currentTopY;
            }

            var index = ++_lastImageIndex;

            var imageRect = new Rectangle(topX, _currentTopY, width, topY);

            _imageMap.Add(index, new Pair<Bitmap, Rectangle>(bitmap, imageRect));
            return index;
        }

        public void Draw(int index, Rectangle drawRectangle)
        {
            if(drawRectangle.Width <= 0 || drawRectangle.Height <= 0)
            {
                Guard.LogAndFailWithTimeout("[ImageList]: Can't draw image with zero or negative with or height.");
                
                return;
            }

            if (_imageMap.TryGetValue(index, out var pair))
            {
                var imageRect = pair.Second;
                // Example: rectangle (256, 128, 64, 32) in a 1024 by 512 atlas gives (0.25, 0.25,
                // 0.0625, 0.0625).
                var textureRect = new RectangleF((float)imageRect.X / _textureSize.Width, (float)imageRect.Y / _textureSize.Height, (float)imageRect.Width / _textureSize.Width, (float)imageRect.Height / _textureSize.Height);
                // An entry exists only after a successful Add, and that Add created the texture.
                _imageTexture.Draw(textureRect, drawRectangle, false);

                return;
            }
            
            Guard.LogAndFailWithTimeout("[ImageList]: Wrong image index {0}. Rendering for this image will be skipped.", index);
        }

        public int IndexOf(Bitmap image)
        {
            KeyValuePair<int, Pair<Bitmap, Rectangle>> record;
            try
            {
                // Bitmaps are compared by reference. Single throws when no entry or more than one
                // entry holds this bitmap, and both cases return -1.
                record = _imageMap.Single(pair => pair.Value.First == image);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Can't draw image");
                return -1;
            }
            return record.Key;
        }

        public Size GetImageSize(int imageIndex)
        {
            if(_imageMap.TryGetValue(imageIndex, out var pair))
            {
                return pair.Second.Size;
            }

            Guard.LogAndFailWithTimeout("[ImageList]: Wrong image index {0}. Rendering for this image will be skipped.", imageIndex);
            // An unknown index yields Size.Empty after logging.
            return Size.Empty;
        }

        public void Dispose()
        {
            // Only the texture is disposed; the stored bitmaps are not.
            _imageTexture?.Dispose();
            _imageMap.Clear();
        }
    }
}

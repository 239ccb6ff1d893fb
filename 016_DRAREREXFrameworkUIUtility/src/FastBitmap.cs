using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace DRAREREX.Framework.UI.Utility
{
    /// <summary>
    /// Wrapper around System.Drawing.Bitmap.
    /// Keeps the bitmap locked and copies regions row by row through Marshal.Copy.
    /// </summary>
    public class FastBitmap : IDisposable
    {
        /// <summary>
        /// Stays locked from construction until Dispose, so the bitmap cannot be drawn on or saved
        /// elsewhere while this wrapper is alive.
        /// </summary>
        private readonly Bitmap _bitmap;
        private readonly BitmapData _bitmapData;
        private readonly bool _disposeBitmapOnDispose;

        /// <summary>
        /// Source rows cached by the last copy, one array per row; reused only while the requested
        /// source rectangle is unchanged.
        /// </summary>
        private readonly List<byte[]> _internalBuffer = new List<byte[]>();
        private Rectangle _copyRect;

        /// <summary>
        /// Initialize a fastbitmap. The whole bitmap is locked for reading and writing.
        /// </summary>
        /// <param name="bitmap">Bitmap you want to work with.</param>
        /// <param name="disposeBitmapOnDispose">If true, then call of FastBitmap.Dispose will call underlying Bitmap.Dispose as well.
        /// If false, then Bitmap.Dispose method leaves open. </param>
        public FastBitmap(Bitmap bitmap, bool disposeBitmapOnDispose)
        {
            _bitmap = bitmap;
            // Locks in the bitmap's own pixel format, so Stride and Scan0 describe its native
            // layout and no format conversion happens on copy.
            _bitmapData = bitmap.LockBits(new Rectangle(Point.Empty, bitmap.Size), ImageLockMode.ReadWrite, bitmap.PixelFormat);
            _disposeBitmapOnDispose = disposeBitmapOnDispose;
        }

        public Size Size { get { return _bitmap.Size; } }

        #region Implementation of IDisposable

        /// <summary>
        /// Calls underlying Bitmap.Dispose if disposeBitmapOnDispose constructor parameter was set to True.
        /// </summary>
        public void Dispose()
        {
            // Unlocks even when the bitmap is not owned, so the caller's bitmap is usable again
            // after Dispose.
            _bitmap.UnlockBits(_bitmapData);
            if (_disposeBitmapOnDispose)
            {
                _bitmap.Dispose();
            }
        }

        #endregion

        /// <summary>
        /// Copy whole bitmap to the specified point of the target bitmap.
        /// </summary>
        /// <param name="dstBitmap">Destination bitmap.</param>
        /// <param name="dstLocation">Destination location.</param>
        public void CopyTo(FastBitmap dstBitmap, Point dstLocation)
        {
            CopyTo(new Rectangle(0, 0, _bitmap.Width, _bitmap.Height), dstBitmap, dstLocation);
        }

        /// <summary>
        /// Copy source bitmap's region to destination bitmap's specified location.
        /// </summary>
        /// <param name="srcRect">Region of source bitmap to be copied.</param>
        /// <param name="dstBitmap">Destination bitmap.</param>
        /// <param name="dstLocation">Location on destination bitmap where copy begins.</param>
        public void CopyTo(Rectangle srcRect, FastBitmap dstBitmap, Point dstLocation)
        {
            // Only the source is checked in full; the destination is clipped below instead of
            // rejected.
            if (srcRect.X < 0 || srcRect.Y < 0 || srcRect.X + srcRect.Width > _bitmap.Width || srcRect.Y + srcRect.Height > _bitmap.Height)
            {
                throw new ArgumentException("Source rectangle isn't within the image bounds.");
            }
            if (dstLocation.X < 0 || dstLocation.Y < 0)
            {
                throw new ArgumentException("Destination must be within the image.");
            }

            // Clip the copied region at the right/bottom bound of destination bitmap.
            if (dstLocation.X > dstBitmap._bitmap.Width - srcRect.Width)
            {
                srcRect.Width = dstBitmap._bitmap.Width - dstLocation.X;
                if (srcRect.Width <= 0)
                {
                    return;
                }
            }
            if (dstLocation.Y > dstBitmap._bitmap.Height - srcRect.Height)
            {
                srcRect.Height = dstBitmap._bitmap.Height - dstLocation.Y;
                    if (srcRect.Height <= 0)
                {
                    return;
                }
            }
            
            // Both bitmaps must have the same bytes per pixel; row length is sized from the source
            // and then written unchanged into the destination.
            fastCopyRegion(_bitmapData, srcRect,
                        dstBitmap._bitmapData, dstLocation);
        }

        /// <summary>
        /// Copies a region row by row, caching the source rows while the region stays the same.
        /// </summary>
        /// <param name="bmpDataSrc">Source bitmap.</param>
        /// <param name="srcRect">Rectangle of source that will be copied.</param>
        /// <param name="bmpDataDst">Destination bitmap.</param>
        /// <param name="dstLocation">Destination location where the top-left corner of the region is placed.</param>
        private void fastCopyRegion(BitmapData bmpDataSrc, Rectangle srcRect,
                                           BitmapData bmpDataDst, Point dstLocation)
        {
            // Integer division by 8, so formats under 8 bits per pixel yield 0 and copy no bytes.
            int pixelByteSizeSrc = Image.GetPixelFormatSize(bmpDataSrc.PixelFormat) / 8;
            int pixelByteSizeDst = Image.GetPixelFormatSize(bmpDataDst.PixelFormat) / 8;
            if (pixelByteSizeSrc != pixelByteSizeDst)
            {
                throw new ArgumentException("Source and destination must have the same bytes per pixel.");
            }

            // The cache is keyed only by the rectangle, not by pixel content, so changes to the
            // source after the first copy of a given rectangle are not seen by later copies of
            // that same rectangle.
            if (!_copyRect.Equals(srcRect))
            {
                _internalBuffer.Clear();                
            }

            _copyRect = srcRect;

            if (_internalBuffer.Count == 0)
            {
                for (int dstRowCounter = 0; dstRowCounter < _copyRect.Height; dstRowCounter++)
                {
                    // Byte offset of row start: for a 32bpp source with stride 400 and srcRect (5,
                    // 2), row 0 begins at 2*400 + 5*4 = 820.
                    int srcRowOffset = (srcRect.Y + dstRowCounter) * bmpDataSrc.Stride + srcRect.X * pixelByteSizeSrc;
                    byte[] buffer = new byte[_copyRect.Width * pixelByteSizeSrc];
                    Marshal.Copy(new IntPtr(bmpDataSrc.Scan0.ToInt64() + srcRowOffset), buffer, 0, buffer.Length);
                    _internalBuffer.Add(buffer);
                }
            }

            int rowCounter = 0;
            foreach (var buffer in _internalBuffer)
            {
                // The destination offset uses its own stride, so source and destination may differ
                // in width.
                int dstRowOffset = (dstLocation.Y + rowCounter) * bmpDataDst.Stride + dstLocation.X * pixelByteSizeDst;
                Marshal.Copy(buffer, 0, new IntPtr(bmpDataDst.Scan0.ToInt64() + dstRowOffset), buffer.Length);
                rowCounter++;
            }
        }
    }

}

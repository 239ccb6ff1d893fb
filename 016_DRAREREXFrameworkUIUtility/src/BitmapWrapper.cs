using System;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.UI.Utility
{
    /// <summary>
    /// A wrapper class for <see cref="System.Drawing.Bitmap"/> that indicates whether 
    /// the Bitmap should be disposed when the BitmapWrapper is disposed.
    /// </summary>
    public class BitmapWrapper : IDisposable
    {
        /// <summary>
        /// When IsDisposeRequired is false, the bitmap belongs to someone else and has to stay
        /// usable after this wrapper is disposed.
        /// </summary>
        public readonly System.Drawing.Bitmap Bitmap;
        public bool IsDisposeRequired { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="BitmapWrapper"/> class.
        /// </summary>
        /// <param name="bitmap">The bitmap.</param>
        /// <param name="isDisposeRequired">if set to <c>true</c> [is dispose required].</param>
        public BitmapWrapper(System.Drawing.Bitmap bitmap, bool isDisposeRequired)
        {
            // A null bitmap is rejected, so Bitmap is never null.
            Bitmap = Guard.ArgumentNotNull(bitmap, nameof(bitmap));
            IsDisposeRequired = isDisposeRequired;
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            // Without ownership, disposing leaves the bitmap untouched; calling this twice
            // disposes an owned bitmap twice.
            if (!IsDisposeRequired)
            {
                return;
            }

            Bitmap.Dispose();
        }
    }
}

/*
 * Wraps a bitmap with a name and reference-counted disposal. Capture hands out tokens, and under
 * RefCountDisposable the bitmap is released only after Dispose and every outstanding token have
 * been disposed. Cleanup disposes the bitmap only when the wrapper owns it. It then clears the
 * reference, so the size properties report zero.
 */
using System;
using System.Drawing;
using System.Reactive.Disposables;
using DRAREREX.Framework.UI.Contracts;

namespace DRAREREX.Framework.UI.Component
{
    public class BitmapWrapper : IBitmapWrapper
    {
        private readonly bool _isDisposeRequired;
        private RefCountDisposable _refCount;

        /// <summary>
        /// Equals is not overridden here, so this is reference equality with the shared empty
        /// instance.
        /// </summary>
        public bool IsEmpty => Equals(Empty) || Bitmap == null;

        public string Name { get; }

        public Bitmap Bitmap { get; private set; }

        /// <summary>
        /// Turns false once the reference count has been disposed, even if the bitmap is owned.
        /// </summary>
        public bool IsDisposeRequired => _isDisposeRequired && !_refCount.IsDisposed;

        public int Width => Bitmap?.Width ?? 0;

        public int Height => Bitmap?.Height ?? 0;

        public Size Size => Bitmap?.Size ?? Size.Empty;

        public BitmapWrapper(string name, Bitmap bitmap, bool isDisposeRequired = true)
        {
            Name = name;
            Bitmap = bitmap;
            _isDisposeRequired = isDisposeRequired;
            _refCount = new RefCountDisposable(Disposable.Create(cleanup));
        }

        /// <summary>
        /// Without a name, a new GUID string makes each wrapper's name unique.
        /// </summary>
        public BitmapWrapper(Bitmap bitmap, bool isDisposeRequired = true) : this(Guid.NewGuid().ToString(), bitmap,  isDisposeRequired){}

        public IDisposable Capture()
        {
            return _refCount.GetDisposable();
        }

        public void Dispose()
        {
            _refCount.Dispose();
        }

        private void cleanup()
        {
            if(_isDisposeRequired)
                Bitmap?.Dispose();
            Bitmap = null;
        }

        public static IBitmapWrapper Empty { get; } = new BitmapWrapper("", null, true);
    }
}

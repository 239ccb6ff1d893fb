/*
 * Supplies the GMap.NET image factory that builds TileImage objects. It also offers a lazily
 * created tile cache and one shared failed-load placeholder image, built from the stream that
 * IMapManager returns.
 */
using System.Drawing;
using System.IO;
using DRAREREX.Framework.UI.Utility;
using GMap.NET;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.BusinessLayer.Contracts.Map
{
    public class TileImageFactory : PureImageFactory, ICacheSupported
    {
        private readonly object _locker = new object();

        #region Singleton

        /// <summary>
        /// Default instance
        /// </summary>
        public static readonly TileImageFactory Instance = new TileImageFactory();

        #endregion Singleton

        #region PureImageFactory implementation

        private ITileImageCache _tileImageCache;
        private PureImage _failedLoadImage;

        /// <summary>
        /// Created on first access, and the same cache is returned afterwards.
        /// </summary>
        public ITileImageCache ImageCache => _tileImageCache ?? (_tileImageCache = new TileImageCache());

        #endregion

        protected override PureImage CreateTileImage(Bitmap bitmap, Size dimensions, int sizeInBytes,
            ImageType type)
        {
            return new TileImage(bitmap, dimensions, type, sizeInBytes);
        }

        public override PureImage GetFailedLoadImage()
        {
            lock (_locker)
            {
                // The placeholder is built once under the lock, and every later call returns the
                // same instance.
                if (_failedLoadImage != null)
                    return _failedLoadImage;

                var stream = ServiceLocator.GetInstance<IMapManager>().GetFailedLoadImage();
                _failedLoadImage = FromStream(stream, ImageType.Data);
                // The stream is kept as the image data and rewound so the next reader starts at
                // its beginning; the IsFailedLoad flag makes TileImage.Dispose keep its bitmap.
                _failedLoadImage.Data = stream;
                stream.Seek(0, SeekOrigin.Begin);
                _failedLoadImage.IsFailedLoad = true;

                return _failedLoadImage;
            }
        }
    }
}

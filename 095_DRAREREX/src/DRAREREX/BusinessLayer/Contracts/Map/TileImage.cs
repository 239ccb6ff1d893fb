/*
 * Wraps a Bitmap as a GMap.NET PureImage, together with its pixel size, image type and byte size,
 * and exposes it through ITileImage for the tile cache. Dispose releases the bitmap unless the
 * image is flagged as a failed load, then disposes the base.
 */
using System;
using System.Drawing;
using System.IO;
using DRAREREX.Framework.UI.Utility;
using GMap.NET;

namespace DRAREREX.BusinessLayer.Contracts.Map
{
    public class TileImage : PureImage, ITileImage
    {
        #region Properties

        public Bitmap Image { get; private set; }

        public long SizeInBytes { get; }

        public int Width { get; }

        public int Height { get; }

        public ImageType Type { get; }


        #endregion

        #region Constructors

        public TileImage(Bitmap image, Size dimensions, ImageType type = ImageType.Data, long sizeIbBytes = 0) : base()
        {
            Image = image;
            Width = dimensions.Width;
            Height = dimensions.Height;
            Type = type;
            // Defaults to 0 when no size is given, and the cache then counts this image as freeing
            // no memory.
            SizeInBytes = sizeIbBytes;
        }

        #endregion

        #region Public

        public override void Dispose()
        {
            // The failed-load image is one instance that the factory hands out repeatedly, so its
            // bitmap is kept when it is disposed.
            if (Image != null && !IsFailedLoad)
            {
                Image.Dispose();
                Image = null;
            }
            base.Dispose();
        }

        #endregion

        #region ITileImage implementation

        /// <summary>
        /// Explicit members forward to the PureImage Data and IsParent, so the cache can reach them
        /// through the interface.
        /// </summary>
        MemoryStream ITileImage.Data => Data;
        bool ITileImage.IsParent
        {
            get { return IsParent; }
            set { IsParent = value; }
        }

        #endregion
    }
}

/*
 * Wraps a GDI+ Bitmap as a GMap.NET PureImage that also implements IGlTileImage, carrying a
 * byte-size figure and a rectangle beside the pixels. Data and IsParent are forwarded explicitly
 * to the base class members. Dispose releases the bitmap unless IsFailedLoad is set, then always
 * disposes the base.
 */
using System.Drawing;
using System.IO;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.UI.Contracts.Map;
using DRAREREX.Framework.UI.Utility;
using GMap.NET;

namespace DRAREREX.Framework.UI.Component.Map
{
    public class GlTileImage : PureImage, IGlTileImage
    {
        public Bitmap Image { get; set; }

        public long SizeInBytes { get; set; }

        /// <summary>
        /// Width and Height report 0 rather than throwing when no bitmap is attached, for example
        /// after Dispose.
        /// </summary>
        public int Width
        {
            get
            {
                if (Image == null)
                {
                    return 0;
                }
                return Image.Width;
            }
        }

        public int Height
        {
            get
            {
                if (Image == null)
                {
                    return 0;
                }
                return Image.Height;
            }
        }

        public Rectangle ImageRect { get; set; }

        /// <summary>
        /// A decoded raster tile, as PureImageFactory.FromStream(stream) types it.
        /// </summary>
        public ImageType Type => ImageType.Data;

        public override void Dispose()
        {
            if (Image != null && !IsFailedLoad)
            {
                Image.Dispose();
                // Clearing the reference makes Width and Height fall back to 0 and keeps a second
                // Dispose from disposing the bitmap again.
                Image = null;
            }

            base.Dispose();
        }

        #region Explicit implementation ITileImage members

        MemoryStream ITileImage.Data => base.Data;

        bool ITileImage.IsParent
        {
            get { return base.IsParent; }
            set { base.IsParent = value; }
        }

        #endregion

    }

}

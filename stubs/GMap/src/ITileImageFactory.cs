// Stand-in for the tile image factory interface of the GMap.NET map library the product uses (not served by any
// registry): decoding raster tiles and rasterizing vector (SVG) map images.
using System.Drawing;
using System.IO;
using DRAREREX.Framework.UI.Utility;

namespace GMap.NET
{
    public interface ITileImageFactory
    {
        PureImage FromStream(Stream stream, ImageType type);

        /// <summary>
        /// Renders the vector image as large as fits in maxSize, keeping its proportions.
        /// </summary>
        PureImage FromVectorStream(Stream stream, ImageType type, Size maxSize);
    }
}

using DRAREREX.Framework.UI.Utility;
using System;
using System.Drawing;
using System.IO;
namespace DRAREREX.BusinessLayer.Contracts.Map
{
    /// <summary>
    /// Represents layer entity for a tile.
    /// </summary>
    public interface ITileImage : IDisposable
    {
        /// <summary>
        /// Decoded bitmap, released with Dispose.
        /// </summary>
        Bitmap Image { get; }

        /// <summary>
        /// Encoded bytes of the image.
        /// </summary>
        MemoryStream Data { get; }

        /// <summary>
        /// Memory used by this image.
        /// </summary>
        long SizeInBytes { get; }

        /// <summary>
        /// Pixel width.
        /// </summary>
        int Width { get; }
        /// <summary>
        /// Pixel height.
        /// </summary>
        int Height { get; }

        /// <summary>
        /// Attribute of a layer for a tile. Indicates, whether the layer is a parent or a child.
        /// </summary>
        bool IsParent { get; set; }

        /// <summary>
        /// Image format.
        /// </summary>
        ImageType Type { get; }
    }
}

/*
 * A map tile with a name, its bounds, visible bounds and image rectangle, the image size, a set of
 * image layers and a flag for an updated image.
 */
using System.Collections.Generic;
using System.Drawing;

namespace DRAREREX.BusinessLayer.Contracts.Map
{
    /// <summary>
    /// Represents tile entity.
    /// </summary>
    public interface ITile
    {
        string Name { get; }

        Rectangle Bounds { get; set; }

        Rectangle VisibleBounds { get; set; }

        Rectangle ImageRect { get; set; }

        Size ImageSize { get; }

        IEnumerable<ITileImage> Layers { get; set; }

        bool IsImageUpdated { get; }
    }
}

/*
 * Data holder for one drawable tile: its screen rectangle, its visible part and the matching image
 * rectangle, set by MapProviderBase.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Map;

namespace DRAREREX.BusinessLayer.Model.Map
{
    public class Tile : ITile
    {
        public Point PosXY { get; set; }

        public int Zoom { get; set; }

        public string Name { get; set; }

        public Rectangle Bounds { get; set; }

        public Rectangle VisibleBounds { get; set; }

        public Rectangle ImageRect { get; set; }

        /// <summary>
        /// Size of the first layer's image, or empty when there are no layers or no image;
        /// UpdateTileVisibleBounds uses it to scale ImageRect.
        /// </summary>
        public Size ImageSize => Layers?.FirstOrDefault()?.Image?.Size ?? Size.Empty;

        public IEnumerable<ITileImage> Layers { get; set; }

        public bool IsImageUpdated { get; set; }
    }
}

using System.Drawing;

namespace DRAREREX.BusinessLayer.Contracts.Map
{
    /// <summary>
    /// Represents map render transformation values
    /// </summary>
    public class MapRenderTransform
    {
        /// <summary>
        /// All three rectangles stay RectangleF.Empty until a caller assigns them.
        /// </summary>
        public RectangleF ZoomedBounds { get; set; }

        public RectangleF Transform { get; set; }
        
        public RectangleF TextureBounds { get; set; }
    }
}

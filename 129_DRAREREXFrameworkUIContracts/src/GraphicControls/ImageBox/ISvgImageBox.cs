/*
 * Image box that can load an SVG resource by name, with an optional color.
 */
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox {
    public interface ISvgImageBox : IImageBox {
        void LoadImage(string svgResourceName, Color? color = null);
    }
}

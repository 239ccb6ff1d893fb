/*
 * Colors and sizes for drawing a zoom area: normal and disabled colors for lines and corners,
 * matching the renderer's isShowDisabled flag, plus corner and center-cross side lengths.
 */
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.AreaZoomView
{
    /// <summary>
    /// Определяет стиль для <see cref="IAreaZoomView"/>.
    /// </summary>
    public interface IAreaZoomViewStyle
    {
        Color LineColor { get; }
        Color LineDisabledColor { get; }
        Color CornerColor { get; }
        Color CornerDisabledColor { get; }
        int CornerSideLength { get; }
        int CenterCrossSideLength { get; }
    }
}

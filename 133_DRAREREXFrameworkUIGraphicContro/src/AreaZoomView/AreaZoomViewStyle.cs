/*
 * Plain serializable bag of drawing settings shared by the zoom-area views, with no defaults or
 * checks, so colours start as the empty Color and both lengths at zero.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.AreaZoomView;

namespace DRAREREX.Framework.UI.GraphicControls.AreaZoomView
{
    [Serializable]
    public class AreaZoomViewStyle : IAreaZoomViewStyle
    {
        public Color LineColor { get; set; }

        public Color LineDisabledColor { get; set; }

        public Color CornerColor { get; set; }

        public Color CornerDisabledColor { get; set; }

        public int CornerSideLength { get; set; }

        public int CenterCrossSideLength { get; set; }
    }
}

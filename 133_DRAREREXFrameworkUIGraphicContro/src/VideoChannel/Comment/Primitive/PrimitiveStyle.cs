/*
 * PrimitiveStyle holds the drawing settings that every comment primitive's Draw call hands to its
 * renderer: two colors plus a normal and a highlighted line width.
 */
namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Comment.Primitive
{
    using global::System;
    using global::System.Drawing;

    using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive;

    [Serializable]
    public class PrimitiveStyle : IPrimitiveStyle
    {
        public Color FirstColor { get; set; }
        public Color SecondColor { get; set; }
        public int LineWidth { get; set; }
        public int HighlightedLineWidth { get; set; }
    }
}

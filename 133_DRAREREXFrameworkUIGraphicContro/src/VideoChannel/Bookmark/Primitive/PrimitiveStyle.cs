/*
 * Serializable pair of colors and a line width, handed to primitives' Draw calls as their
 * IPrimitiveStyle.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark.Primitive
{
    [Serializable]
    public class PrimitiveStyle : IPrimitiveStyle
    {
        public Color FirstColor { get; set; }
        public Color SecondColor { get; set; }
        public int LineWidth { get; set; }
    }
}

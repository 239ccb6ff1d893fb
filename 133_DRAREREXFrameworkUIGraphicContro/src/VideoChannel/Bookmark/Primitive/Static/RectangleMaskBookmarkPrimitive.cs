/*
 * Rectangle bookmark reported as a mask area, with its own display name. Its drawing, keyframes
 * and serialisation are all inherited from RectangleBookmarkPrimitive, and the privacy mask
 * renderer has no default here.
 */
using Norvivio.Bl.Bookmarks;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.Renderer;
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark.Primitive.Static
{
    public class RectangleMaskBookmarkPrimitive: RectangleBookmarkPrimitive
    {
        public RectangleMaskBookmarkPrimitive(IBookmarkRectanglePrimitiveRenderer renderer, IDictionary<DateTime, RectangleF> rectangles, IVideoFrameDrawingArea drawingArea, IPrivacyMaskRenderer privacyMaskRenderer)
            : base(renderer, rectangles, drawingArea, privacyMaskRenderer)
        {

        }

        /// <summary>
        /// Changing only the area type is what marks this rectangle as a mask rather than an
        /// ordinary area.
        /// </summary>
        public override EAreaType AreaType => EAreaType.Mask;

        public override string AreaName => StringResources.Bookmark_Geometry_RectangleMask;
    }
}

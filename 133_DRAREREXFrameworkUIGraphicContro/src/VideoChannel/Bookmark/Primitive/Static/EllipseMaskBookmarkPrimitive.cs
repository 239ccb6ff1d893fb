/*
 * Ellipse bookmark reported as a mask area, with its own display name. Its keyframes, drawing and
 * serialisation come unchanged from EllipseBookmarkPrimitive. Unlike the base, the privacy mask
 * renderer here is a required argument.
 */
using Norvivio.Bl.Bookmarks;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.Renderer;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark.Primitive.Static
{
    public class EllipseMaskBookmarkPrimitive: EllipseBookmarkPrimitive
    {
        public EllipseMaskBookmarkPrimitive(IEllipseBookmarkPrimitiveRenderer renderer, IDictionary<DateTime, EllipsF> relativeEllipses, IVideoFrameDrawingArea drawingArea, IPrivacyMaskRenderer privacyMaskRenderer)
            : base(renderer, relativeEllipses, drawingArea, privacyMaskRenderer)
        {

        }

        /// <summary>
        /// This single override is what separates a mask from an ordinary ellipse area.
        /// </summary>
        public override EAreaType AreaType => EAreaType.Mask;

        public override string AreaName => StringResources.Bookmark_Geometry_EllipseMask;
    }
}

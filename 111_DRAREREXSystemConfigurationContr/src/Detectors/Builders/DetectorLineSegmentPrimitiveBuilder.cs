/*
 * Supplies the starting vertices for drawing a LineSegment as a line primitive. BuildInitialPoints
 * turns the segment's A and B into PointF values and skips whichever is null. Direction reports
 * the line to the base builder as Cycled.
 */
using System.Collections.Generic;
using System.Drawing;
using Color = System.Drawing.Color;

using Norvivio.Bl.Primitive;

using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.UI.GraphicControls.PrimitiveView.Primitive;

namespace DRAREREX.System.Configuration.Controllers.Detectors.Builders
{
    public class DetectorLineSegmentPrimitiveBuilder : AbstractLinePrimitiveBuilder<LineSegment>
    {
        public DetectorLineSegmentPrimitiveBuilder(LineSegment lineSegment, IGraphicControlsFactory factory, IVideoFrameDrawingArea drawingArea, string displayName, IPrimitiveViewStyle style, bool isReadOnly, Color primaryColor)
            : base(lineSegment, factory, drawingArea, displayName, style, isReadOnly, primaryColor)
        {
        }

        protected override IList<PointF> BuildInitialPoints()
        {
            var initialPoints = new List<PointF>();

            // Each endpoint is optional: a segment with only B set yields one point, and a segment
            // with neither yields an empty list.
            if (BusinessObject.A != null)
                initialPoints.Add((PointF)BusinessObject.A);
            if (BusinessObject.B != null)
                initialPoints.Add((PointF)BusinessObject.B);

            return initialPoints;
        }

        protected override LineDirection Direction => LineDirection.Cycled;
    }
}

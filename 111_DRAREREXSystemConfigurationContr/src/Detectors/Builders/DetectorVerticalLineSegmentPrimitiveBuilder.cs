/*
 * Line builder for a vertical segment. The line is always double-sided, and its two points share
 * the segment's X and span from Y1 to Y2.
 */
using System.Drawing;
using Color = System.Drawing.Color;
using System.Collections.Generic;
using Norvivio.Bl.Primitive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.UI.Contracts.Factories;

namespace DRAREREX.System.Configuration.Controllers.Detectors.Builders
{
    public class DetectorVerticalLineSegmentPrimitiveBuilder : AbstractLinePrimitiveBuilder<VerticalLineSegment>
    {
        public DetectorVerticalLineSegmentPrimitiveBuilder(VerticalLineSegment verticalLineSegment, IGraphicControlsFactory factory,
                                                   Framework.UI.Contracts.IVideoFrameDrawingArea drawingArea, string displayName, IPrimitiveViewStyle style, bool isReadOnly, Color primaryColor)
            : base(verticalLineSegment, factory, drawingArea, displayName, style, isReadOnly, primaryColor)
        {}

        protected override LineDirection Direction => LineDirection.DoubleSide;

        /// <summary>
        /// Returns an empty list for an empty segment, so Build then yields a line with no points
        /// that is still DoubleSide. For example, X=5, Y1=10, Y2=40 gives (5,10) and (5,40).
        /// </summary>
        protected override IList<PointF> BuildInitialPoints() {
            var points = new List<PointF>();
            if (!BusinessObject.IsEmpty)
            {
                points.AddRange(new[]
                {
                    new PointF((float)BusinessObject.X, (float)BusinessObject.Y1), 
                    new PointF((float)BusinessObject.X, (float)BusinessObject.Y2)
                });
            }

            return points;
        }
    }
}

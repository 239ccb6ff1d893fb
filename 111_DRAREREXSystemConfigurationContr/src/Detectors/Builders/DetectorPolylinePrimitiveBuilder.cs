/*
 * Line builder for a business-layer Polyline. Its points, cast to PointF in stored order, become
 * the line's vertices. Its own Direction is mapped through GetLineDirection on every Build.
 */
using System.Collections.Generic;
using System.Drawing;
using Color = System.Drawing.Color;
using System.Linq;
using Norvivio.Bl.Primitive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;

namespace DRAREREX.System.Configuration.Controllers.Detectors.Builders
{
    public class DetectorPolylinePrimitiveBuilder : AbstractLinePrimitiveBuilder<Polyline>
    {
        public DetectorPolylinePrimitiveBuilder(Polyline polyline, IGraphicControlsFactory factory,
                                                   Framework.UI.Contracts.IVideoFrameDrawingArea drawingArea, string displayName, IPrimitiveViewStyle style, bool isReadOnly, Color primaryColor)
            : base(polyline, factory, drawingArea, displayName, style, isReadOnly, primaryColor)
        {}

        /// <summary>
        /// Unlike the line-string-with-normal builder, there is no empty-points check here. The
        /// direction is mapped even when the polyline has no points.
        /// </summary>
        protected override LineDirection Direction => GetLineDirection(BusinessObject.Direction);

        protected override IList<PointF> BuildInitialPoints()
            => BusinessObject.Points.Select(p => (PointF)p).ToList();
    }
}

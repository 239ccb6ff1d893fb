/*
 * Line builder for a simple polygon with a normal. The polygon's points, cast to PointF in stored
 * order, become the line's vertices. Its normal direction, mapped by GetLineDirection, becomes the
 * line direction.
 */
using System.Collections.Generic;
using System.Drawing;
using Color = System.Drawing.Color;
using System.Linq;
using Norvivio.Bl.Primitive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Configuration.Controllers.Detectors.Builders
{
    public class DetectorSimplePolygonWithNormalPrimitiveBuilder : AbstractLinePrimitiveBuilder<SimplePolygonWithNormal>
    {
        public DetectorSimplePolygonWithNormalPrimitiveBuilder(SimplePolygonWithNormal simplePolygonWithNormal, IGraphicControlsFactory factory,
                                               Framework.UI.Contracts.IVideoFrameDrawingArea drawingArea, string displayName, IPrimitiveViewStyle style, bool isReadOnly, Color primaryColor)
            : base(simplePolygonWithNormal, factory, drawingArea, displayName, style, isReadOnly, primaryColor)
        {}

        /// <summary>
        /// There is no empty-points check here, unlike the line-string-with-normal builder. The
        /// normal is mapped even when the polygon has no points.
        /// </summary>
        protected override LineDirection Direction => GetLineDirection(BusinessObject.NormalDirection);

        protected override IList<PointF> BuildInitialPoints() 
            => BusinessObject.Points.Select(p => (PointF)p).ToList();
    }
}

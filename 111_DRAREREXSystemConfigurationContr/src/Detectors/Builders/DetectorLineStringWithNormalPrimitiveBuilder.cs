/*
 * Line builder for a line string that carries a normal. Its points become the line's vertices, and
 * its normal direction, mapped by GetLineDirection, becomes the line direction.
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
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Configuration.Controllers.Detectors.Builders
{
    public class DetectorLineStringWithNormalPrimitiveBuilder :  AbstractLinePrimitiveBuilder<LineStringWithNormal>
    {
        public DetectorLineStringWithNormalPrimitiveBuilder(LineStringWithNormal lineStringWithNormal, IGraphicControlsFactory factory,
                                                   Framework.UI.Contracts.IVideoFrameDrawingArea drawingArea, string displayName, IPrimitiveViewStyle style, bool isReadOnly, Color primaryColor)
            : base(lineStringWithNormal, factory, drawingArea, displayName, style, isReadOnly, primaryColor)
        {}

        /// <summary>
        /// With no points, whether null or empty, the direction is None regardless of the stored
        /// normal. Otherwise the normal is mapped.
        /// </summary>
        protected override LineDirection Direction => BusinessObject.Points.IsNullOrEmpty() ? LineDirection.None : GetLineDirection(BusinessObject.NormalDirection);

        /// <summary>
        /// Each point is cast to PointF, keeping the stored order.
        /// </summary>
        protected override IList<PointF> BuildInitialPoints()
            => BusinessObject.Points.Select(p => (PointF)p).ToList();
    }
}

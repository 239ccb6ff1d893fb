/*
 * Line builder for a line string whose direction is fixed at construction instead of being read
 * from the business object. The line's vertices are the line string's own points, cast to PointF
 * in their stored order.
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
    public class DetectorLineStringPrimitiveBuilder : AbstractLinePrimitiveBuilder<LineString>
    {
        /// <summary>
        /// Returned unchanged by Direction on every Build.
        /// </summary>
        private readonly LineDirection _direction;

        public DetectorLineStringPrimitiveBuilder(LineString lineString, IGraphicControlsFactory factory,
                                                   Framework.UI.Contracts.IVideoFrameDrawingArea drawingArea, string displayName, IPrimitiveViewStyle style, bool isReadOnly, LineDirection direction, Color primaryColor)
            : base(lineString, factory, drawingArea, displayName, style, isReadOnly, primaryColor)
        {
            _direction = direction;
        }

        protected override LineDirection Direction => _direction;

        /// <summary>
        /// Builds a new list on each call. A null BusinessObject or a null Points collection throws
        /// here.
        /// </summary>
        protected override IList<PointF> BuildInitialPoints()
            => BusinessObject.Points.Select(p => (PointF)p).ToList();
    }
}

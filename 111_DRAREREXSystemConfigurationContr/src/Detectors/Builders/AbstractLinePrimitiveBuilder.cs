/*
 * Base for builders that turn a business object into a line primitive. A subclass supplies the
 * starting points and the line direction. Build passes them, with the drawing area, display name,
 * style and primary color, to the factory's line-primitive creator. BuildEmpty makes the same call
 * with no points and no direction.
 */
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.System.Common;
using DRAREREX.System.Contracts;

namespace DRAREREX.System.Configuration.Controllers.Detectors.Builders
{
    public abstract class AbstractLinePrimitiveBuilder<T> : AbstractPrimitiveBuilder<T>, IGraphicPrimitiveBuilder<ILinePrimitive> where T : class
    {
        /// <summary>
        /// Called again on every Build. The returned list becomes the primitive's vertices.
        /// </summary>
        protected abstract IList<PointF> BuildInitialPoints();
        
        /// <summary>
        /// Read on every Build. BuildEmpty ignores it and always passes LineDirection.None.
        /// </summary>
        protected abstract LineDirection Direction { get; }

        protected AbstractLinePrimitiveBuilder(T businessObject, IGraphicControlsFactory factory, Framework.UI.Contracts.IVideoFrameDrawingArea drawingArea, string displayName, 
                                               IPrimitiveViewStyle style, bool isReadOnly, Color primaryColor = new Color()) 
            : base(businessObject, factory, drawingArea, displayName, style, isReadOnly, primaryColor)
        {}

        public ILinePrimitive Build()
        {
            return Factory.PrimitiveFactory.CreateLinePrimitive(DrawingArea, DisplayName, BuildInitialPoints(), Direction, Style, PrimaryColor);
        }

        public ILinePrimitive BuildEmpty()
        {
            return Factory.PrimitiveFactory.CreateLinePrimitive(DrawingArea, DisplayName, new List<PointF>(), LineDirection.None, Style, PrimaryColor);
        }
    }
}

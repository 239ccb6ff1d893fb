/*
 * Line primitive whose Line pairs its point list with a LineDirection value.
 */
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive
{
    public interface ILinePrimitive : IGraphicPrimitive
    {
        Pair<IList<PointF>, LineDirection> Line { get; set; }
    }
}

/*
 * Reports a graphic primitive to UI Automation as a fragment root whose screen rectangle comes
 * from the primitive's own bounds mapped through its drawing area's zoomed coordinates.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.GraphicControls.CustomUIA
{
    public class IGraphicPrimitive_UIAProvider : FragmentRootProvider
    {
        #region Fields and Properties

        /// <summary>
        /// Virtual so a subclass can answer with another primitive, as the decorator provider does;
        /// both members below read it.
        /// </summary>
        protected virtual IGraphicPrimitive Primitive
        {
            get { return _control as IGraphicPrimitive; }
        }

        #endregion

        #region ctor

        public IGraphicPrimitive_UIAProvider(IGraphicPrimitive primitive)
            : base(primitive)
        {
        }

        #endregion

        public override bool IsControlSutableToBePresented
        {
            get
            {
                if (Primitive == null) {
                    throw new global::System.NullReferenceException(string.Format("[UIA]: {0}.Primitive == null", this));
                }
                return true;
            }
        }

        public override Rectangle BoundAbs
        {
            get
            {
                // Both corners are mapped separately, e.g. top-left (100, 50) and bottom-right
                // (180, 90) give a rectangle at (100, 50) sized 80 by 40.
                RectangleF bounds = Primitive.GetPrimitiveBounds();

                bool isValid1;
                Point p1 = Primitive.DrawingArea.GetZoomedAbsoluteCoord(bounds.Location, out isValid1);

                bool isValid2;
                Point p2 = Primitive.DrawingArea.GetZoomedAbsoluteCoord(bounds.Location + bounds.Size, out isValid2);

                if (isValid1 && isValid2)
                {
                    return new Rectangle(p1, new Size(p2.X - p1.X, p2.Y - p1.Y));
                }
                
                // If either corner cannot be mapped, both points are logged and an empty rectangle
                // is reported.
                Log.Error($"BoundAbs: topLeft = {p1}, rightBottom = {p2}");
                return Rectangle.Empty;
            }
        }
    }
}

using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.Drawing;
using Norvivio.Bl.Primitive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.HsvControl;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.Utility;


namespace DRAREREX.Framework.UI.GraphicControls.HSVControl
{
    using Point = global::System.Drawing.Point;
    using Size = global::System.Drawing.Size;

    /// <summary>
    /// Implementation of Hue-Saturation-Color widget control.
    /// </summary>
    public class HsvControl : Widget.Widget, IHsvControl
    {
        #region Private fields

        /// <summary>
        /// Initial point of user selection of hsv range.
        /// </summary>
        private Point _firstSelectingPoint;
        /// <summary>
        /// Covers hue 0..360 and saturation 0..1. Its bitmap size sets the control's size.
        /// </summary>
        private readonly HsvCircleBitmap _etalonImage;
        private readonly IHsvControlRenderer _renderer;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="HsvControl"/> class.
        /// </summary>
        /// <param name="renderer">Control renderer.</param>
        /// <param name="layerFactory">Layer factory.</param>
        public HsvControl(IGraphicControlRenderer renderer, IGraphicControlLayerFactory layerFactory) : base(string.Empty, renderer, layerFactory)
        {
            // The cast yields null for a renderer that is not an IHsvControlRenderer, and OnDraw
            // would then throw.
            _renderer = renderer as IHsvControlRenderer;
            _etalonImage = new HsvCircleBitmap(0, 360, 0, 1);
            Size = new Size(_etalonImage.Bitmap.Width, _etalonImage.Bitmap.Height);
        }

        #endregion

        #region IHsvControl Members

        public event EventHandler SelectedAreaChanged;

        /// <summary>
        /// Gets or sets minimum Hue in the selected area.
        /// </summary>
        public double HueMin
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets maximum Hue in the selected area.
        /// </summary>
        public double HueMax
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets minimal Saturation in the selected area.
        /// </summary>
        public double SatMin
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets maximal Saturation in the selected area.
        /// </summary>
        public double SatMax
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the etalon bitmap used by renderer.
        /// </summary>
        /// <value>The etalon image.</value>
        public Bitmap EtalonImage
        {
            get { return _etalonImage.Bitmap; }
        }

        #endregion

        #region protected Methods

        /// <summary>
        /// Called when [mouse down].
        /// </summary>
        /// <param name="e">The <see cref="ChainedMouseEventArgs" /> instance containing the event data.</param>
        protected override void OnMouseDown(ChainedMouseEventArgs e)
        {
            // Capture makes the drag keep tracking outside the control until the mouse is
            // released.
            Capture = true;
            _firstSelectingPoint = e.Location;
            // Marks the event as handled so the drag is not passed on as a chained event.
            e.Trapped = true;
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Called when the mouse is moved.
        /// <param name="e">Event arguments.</param>
        /// See <see cref="ChainedMouseEventArgs"/>
        /// </summary>
        protected override void OnMouseMove(ChainedMouseEventArgs e)
        {
            if (Capture)
            {
                Point selectedPoint = e.Location;
                setSelectedArea(_firstSelectingPoint, selectedPoint);
            }
            e.Trapped = true;
            base.OnMouseMove(e);
        }

        /// <summary>
        /// Set selected area when mouse releases.
        /// </summary>
        /// <param name="e">The <see cref="ChainedMouseEventArgs" /> instance containing the event data.</param>
        protected override void OnMouseUp(ChainedMouseEventArgs e)
        {
            // Applies the final point once more, then ends the drag.
            if (Capture)
            {
                Point selectedPoint = e.Location;
                setSelectedArea(_firstSelectingPoint, selectedPoint);
                Capture = false;
            }
            e.Trapped = true;
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Draws the control through its renderer.
        /// <param name="graphics">Instance of graphic engine.</param>
        /// <param name="selector">Object which lets take the needed layers from control.</param>
        /// </summary>
        protected override void OnDraw(IGraphics graphics, ILayerSelector selector)
        {
            _renderer.Draw(this);
            base.OnDraw(graphics, selector);
        }

        #endregion

        #region Private Methods

        private void onSelectedAreaChanged()
        {
            CallHelper.Call(SelectedAreaChanged, this);
        }

        /// <summary>
        /// The first point sets the minimum values and the second the maximum. They are not
        /// ordered, so HueMin can end up greater than HueMax when dragging backwards.
        /// </summary>
        private void setSelectedArea(Point firstPoint, Point secondPoint)
        {
            bool isStateChanged = false;

            PointF frstResPoint = convertPointToHSVCoords(firstPoint);
            HsvColor hsv = HsvColor.GetHSVFromCoords(frstResPoint.X, frstResPoint.Y);

            // Compares with a tolerance so that sub-precision jitter does not raise change events.
            if (!MathHelper.DoubleEqual(hsv.Hue, HueMin) || !MathHelper.DoubleEqual(hsv.Saturation, SatMin))
            {
                HueMin = hsv.Hue;
                SatMin = hsv.Saturation;
                isStateChanged = true;
            }
                
            PointF scndResPoint = convertPointToHSVCoords(secondPoint);
            HsvColor hsv1 = HsvColor.GetHSVFromCoords(scndResPoint.X, scndResPoint.Y);

            if (!MathHelper.DoubleEqual(hsv1.Hue, HueMax) || !MathHelper.DoubleEqual(hsv1.Saturation, SatMax))
            {
                HueMax = hsv1.Hue;
                SatMax = hsv1.Saturation;
                isStateChanged = true;
            }

            // Repaints and notifies only once per call, even when both ends changed.
            if (isStateChanged)
            {
                Invalidate();
                onSelectedAreaChanged();
            }
        }        

        /// <summary>
        /// Converts the specified point to HSV coordinates.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <returns></returns>
        private PointF convertPointToHSVCoords(Point point)
        {
            // protection against zero sizes
            if (Width == 0 || Height == 0)
            {
                Log.Error("Trying to get HSV coordinates for zero length control");
                return new PointF(0, 0);
            }

            // Maps pixels to the range 0..2. On a 200×200 control, point (50,150) becomes
            // (0.5,1.5).
            return new PointF(((float)point.X / ((float)Width)) * 2, ((float)point.Y / ((float)Height)) * 2);
        }
        
        #endregion
    }
}

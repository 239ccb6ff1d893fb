/*
 * A primitive that draws nothing itself and exists to carry one hotspot, kept centred over the
 * video frame. The constructor registers that hotspot as a command hotspot and marks the primitive
 * completed. Setting IsVisible on the primitive also sets it on the hotspot, and
 * RecalculateLocationOfHotspots re-centres the hotspot from the current video size.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Hotspot;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.UI.GraphicControls.PrimitiveView.Primitive
{
    public class RedundantPrimitiveWithActiveHotspot<T> : AbstractPrimitive
        where T : class, IHotspot
    {
        #region Protected members

        protected T ActiveHotspot;

        #endregion

        #region Constructor

        public RedundantPrimitiveWithActiveHotspot(IGraphicControlsFactory controlsFactory, IVideoFrameDrawingArea drawingArea, T hotspot)
            : base(controlsFactory, drawingArea, String.Empty, 1, 1)
        {
            ActiveHotspot = Guard.ArgumentNotNull(hotspot, "hotspot");
            AddCommandHotspot(ActiveHotspot);
            IsCompleted = true;
        }

        #endregion

        public override bool IsVisible
        {
            get
            {
                return base.IsVisible;
            }
            set
            {
                base.IsVisible = value;
                // The hotspot is kept in step with the primitive, so hiding the primitive also
                // hides its hotspot.
                ActiveHotspot.IsVisible = value;
            }
        }

        #region Public members

        public override void Draw()
        {
        }

        public override void RecalculateLocationOfHotspots()
        {
            // Returns early while ActiveHotspot is still unset, before the constructor body has
            // assigned it.
            if (ActiveHotspot == null)
            {
                return;
            }

            base.RecalculateLocationOfHotspots();
            ActiveHotspot.IsVisible = IsVisible;
            Size videoSize = DrawingArea.GetVideoSize();
            // Centres the hotspot in the video. For example, a 640x480 video with a 40x20 hotspot
            // gives left = 320 - 20 = 300 and top = 240 - 10 = 230. With an odd width of 41, 299.5
            // rounds to even, giving 300.
            int left = (int)Math.Round(videoSize.Width / 2f - ActiveHotspot.Width / 2f);
            int top = (int)Math.Round(videoSize.Height / 2f - ActiveHotspot.Height / 2f);
            var newLocation = new Point(left, top);
            ActiveHotspot.Location = newLocation;
        }

        #endregion
    }
}

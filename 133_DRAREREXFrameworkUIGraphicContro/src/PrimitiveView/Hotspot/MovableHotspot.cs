/*
 * A Hotspot that also stores a floating-point vertex position and appends it to the help text
 * after the entries that Hotspot and SimpleButton add.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Hotspot;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.GraphicControls.PrimitiveView.Hotspot
{
    public class MovableHotspot : Hotspot, IMovableHotspot
    {
        /// <summary>
        /// Only stored; setting it does not change Location.
        /// </summary>
        public PointF Vertex { get; set; }

        #region HelpText
        public override HelpText HelpText
        {
            get
            {
                var helpText = base.HelpText;
                helpText.AddValue("Vertex", Vertex);
                return helpText;
            }
        }
        #endregion
        
        #region constructor

        /// <summary>
        /// Adds no setup of its own, so Vertex stays at (0,0) until assigned.
        /// </summary>
        public MovableHotspot(
            string skinId,
            IGraphicControlsFactory controlsFactory,
            IGraphicControlRenderer renderer)
            : base(skinId, controlsFactory, renderer)
        {
        }

        #endregion
    } 
}

/*
 * Toggle button that hands drawing to an injected layer renderer and stores separate image names
 * for the on and off states with their pressed and hovered variants.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;

namespace DRAREREX.Framework.UI.GraphicControls.Button.ToggleButton
{
    public class LayerToggleButton : BaseToggleButton, ILayerToggleButton
    {
        private readonly ILayerToggleButtonRenderer _renderer;

        /// <summary>
        /// The renderer goes to the base as the general renderer and is also kept here for the
        /// extra draw pass; a null renderer is rejected by the guard.
        /// </summary>
        public LayerToggleButton(IGraphicControlsFactory factory, string skinId, ILayerToggleButtonRenderer renderer) : base(factory, skinId, renderer)
        {
            _renderer = Guard.ArgumentNotNull(renderer, "renderer");
        }

        public string ToggleOnImage { get; set; }
        public string ToggleOnPressedImage { get; set; }
        public string ToggleOnHoveredImage { get; set; }

        public string ToggleOffImage { get; set; }
        public string ToggleOffPressedImage { get; set; }
        public string ToggleOffHoveredImage { get; set; }


        /// <summary>
        /// The base draws first, so whatever the layer renderer paints lands on top of the standard
        /// button drawing.
        /// </summary>
        protected override void OnDraw(IGraphics graphics, ILayerSelector selector)
        {
            base.OnDraw(graphics, selector);
            _renderer.Draw(this);
        }
    }
}

/*
 * A graphic control whose background is painted by an injected renderer: OnDrawBackground passes
 * the control itself and the graphics to it. BorderColor and BorderWidth are plain settable values
 * kept on the control.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Substrate
{
    public class SubstrateBackground : GraphicControl, ISubstrateBackground
    {
        private readonly ISubstrateBackgroundRenderer _renderer;

        public global::System.Drawing.Color BorderColor { get; set; }

        public int BorderWidth { get; set; }

        public SubstrateBackground(string skinId, ISubstrateBackgroundRenderer renderer, IGraphicControlLayerFactory layerFactory)
            : base(skinId, renderer, layerFactory)
        {
            // The base class also receives this renderer; a null-checked copy is kept here for
            // DrawBackground.
            _renderer = Guard.ArgumentNotNull(renderer, "renderer");
        }

        #region Overridded GraphicControl
        protected override void OnDrawBackground(IGraphics graphics)
        {
            _renderer.DrawBackground(this, graphics);
        }

        #endregion
    }
}

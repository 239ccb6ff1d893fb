/*
 * Provides a substrate for immersion editing that carries no toolbar: it replaces element creation
 * and constraint setup with empty methods, so none of the base buttons or switchers are built. It
 * reports support only for modes flagged as immersion editing.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.LayoutManager;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Substrate.CustomSubstrate
{
    public class ImmersionEditingModeSubstrate : BaseCustomSubstrate
    {
        #region Constructor

        public ImmersionEditingModeSubstrate(string skinId, IGraphicControlRenderer renderer, IGraphicControlsFactory factory) : base(skinId, renderer, factory)
        {
        }

        #endregion

        #region BaseCustomSubstrate Impl

        /// <summary>
        /// The channel is ignored; only the mode's immersion-editing flag decides.
        /// </summary>
        public override bool IsModeSupported(MonitorViewMode mode, IVideoChannel channel)
        {
            return mode.IsImmersionEditing;
        }

        #endregion

        #region Overrides of BaseCustomSubstrate

        /// <summary>
        /// Left empty so no buttons or switchers are created, and every base element reference
        /// stays null.
        /// </summary>
        protected override void CreateToolbarElements()
        {
        }

        protected override void SetElementsConstraints()
        {
        }

        #endregion
    }
}
